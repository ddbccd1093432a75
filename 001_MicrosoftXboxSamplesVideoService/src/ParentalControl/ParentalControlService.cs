using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xna.Framework.GamerServices;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.ParentalControl
{
    /// <summary>
    /// Parental Control Service.
    /// </summary>
    public class ParentalControlService : IParentalControlService, IAppService
    {
        /// <summary>
        /// Entries are only added here, never cleared, and duplicates are kept; matching is by
        /// Title and StartDateTime, not by reference.
        /// </summary>
        private readonly List<LiveProgramModel> allowedLivePrograms = new List<LiveProgramModel>();
        public bool ParentalControlsDisabled { get; set; }

        public void AddProgramToLiveAllowedLivePrograms(LiveProgramModel program)
        {
            allowedLivePrograms.Add(program);
        }

        /// <summary>
        /// Gets or sets the SignedInGamersProvider.
        /// </summary>
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        /// <summary>
        /// Gets or sets the ContentRatingProvider.
        /// </summary>
        [Inject]
        public IParentalControlsAccessChecker ContentRatingProvider { get; set; }

        #region IAppService

        /// <summary>
        /// Each start turns parental checks back on, whatever the flag was before.
        /// </summary>
        public void StartService()
        {
            ParentalControlsDisabled = false;
        }

        public void StopService()
        {
        }

        #endregion IAppService

        private bool IsInAllowedProgramsList(ProgramModel programToCheck)
        {
            // Non-live programs and null never match, so they always go through the rating check.
            var liveProgram = programToCheck as LiveProgramModel;
            if (liveProgram == null)
            {
                return false;
            }
            return allowedLivePrograms.Where(program => program.Title == liveProgram.Title && program.StartDateTime == liveProgram.StartDateTime).Any();
        }

        /// <summary>
        /// The callback must not be null. Bypassed programs get true at once, before this method
        /// returns; others get the checker's asynchronous answer for ViewMovie access.
        /// </summary>
        public void CheckPlaybackContentAccessibility(ProgramModel programModel, Action<bool> callback)
        {
            if (ParentalControlsDisabled || IsInAllowedProgramsList(programModel))
            {
                callback.Invoke(true);
                return;
            }

            CheckContentAccessibility(programModel, ContentAccessType.ViewMovie, callback);
        }

        public ContentRatingFilterType CheckContentAccessibility(ProgramModel programModel)
        {
            if (ParentalControlsDisabled || IsInAllowedProgramsList(programModel))
            {
                return ContentRatingFilterType.None;
            }

            ContentRatingFilterType contentFilterType = ContentRatingFilterType.None;
            // A null program counts as refused without calling the checker.
            bool canAccess = programModel != null && ContentRatingProvider.CanAccess(CreateContentRatingForMediaContentModel(programModel));
            if (!canAccess)
            {
                contentFilterType = SignedInGamersProvider.AllowUnsafeProgramming() ? ContentRatingFilterType.Obfuscated : ContentRatingFilterType.Filtered;
            }

            return contentFilterType;
        }

        public IEnumerable<MediaContentModel> FilterRestricted(IEnumerable<MediaContentModel> modelList)
        {
            return modelList
                .Select(itemToCheck => new { itemToCheck, programModel = itemToCheck as ProgramModel })
                .Where(e => e.programModel == null || CheckContentAccessibility(e.programModel) != ContentRatingFilterType.Filtered)
                .Select(e => e.itemToCheck)
                .ToList();
        }

        public List<MediaContentModel> FilterRestricted(List<MediaContentModel> modelList)
        {
            return modelList
                .Select(itemToCheck => new { itemToCheck, programModel = itemToCheck as ProgramModel })
                .Where(e => e.programModel == null || CheckContentAccessibility(e.programModel) != ContentRatingFilterType.Filtered)
                .Select(e => e.itemToCheck)
                .ToList();
        }

        public List<T> FilterRestricted<T>(List<T> modelList) where T : ProgramModel
        {
            return modelList.Where(itemToCheck => CheckContentAccessibility(itemToCheck) != ContentRatingFilterType.Filtered).ToList();
        }

        public IEnumerable<T> FilterRestricted<T>(IEnumerable<T> modelList) where T : ProgramModel
        {
            return modelList.Where(itemToCheck => CheckContentAccessibility(itemToCheck) != ContentRatingFilterType.Filtered).ToList();
        }

        private void CheckContentAccessibility(ProgramModel programModel, ContentAccessType contentAccessType, Action<bool> callback)
        {
            ContentRatingProvider.CanAccessAsync(contentAccessType, CreateContentRatingForMediaContentModel(programModel), callback);
        }

        /// <summary>
        /// A non-program or a negative retrieved rating yields Unrated; otherwise the helper's two
        /// outputs go in as the first and third arguments, with 0 between them.
        /// </summary>
        private static ContentRating CreateContentRatingForMediaContentModel(MediaContentModel mediaContentModel)
        {
            var programModel = mediaContentModel as ProgramModel;
            if (programModel == null)
            {
                return ContentRating.Unrated;
            }

            int mpaaRating;
            int retrievedRating;
            ContentRatingHelper.GetRatingIntegerFromDalradexRatingString(programModel.ParentalRating, out retrievedRating, out mpaaRating);
            if (retrievedRating >= 0)
            {
                return new ContentRating(mpaaRating, 0, retrievedRating);
            }

            return ContentRating.Unrated;
        }
    }
}
