namespace Microsoft.Xbox.Samples.Video.Services.SocialNetwork
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Microsoft.Xbox.Samples.Video.Common;
    using Microsoft.Xbox.Samples.Video.Common.Helpers;
    using Microsoft.Xbox.Samples.Video.Common.Network;
    using Microsoft.Xbox.Samples.Video.Common.Resources;
    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
    using Microsoft.Xna.Framework.GamerServices;
    using Ninject;
    using Kinect = Microsoft.Xbox.Input.Kinect;
    using KinectUserIdentificationUpdateEventArgs = Microsoft.Xbox.Input.KinectUserIdentificationUpdateEventArgs;

    /// <summary>
    /// SocialOperationsProvider that supports the Legacy APi
    /// </summary>        
    public class SocialNetworkPostInvoker : IAppService, ISocialNetworkPostInvoker
    {
        private const int PreviewImageWidth = 64;
        private const int PreviewImageHeight = 64;
        private const int SignedOutPlayerIndex = 254;

        /// <summary>
        /// Gets or sets the signed in gamers provider.
        /// </summary>
        /// <value>The signed in gamers provider.</value>
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        /// <summary>
        /// Gets or sets the link provider.
        /// </summary>
        /// <value>The link provider.</value>
        [Inject]
        public ISocialLinkProvider SocialLinkProvider { get; set; }

        /// <summary>
        /// Gets or sets the network web request maker.
        /// </summary>
        /// <value>The network web request maker.</value>
        [Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

        /// <summary>
        /// Gets or sets the social UserInformation.
        /// </summary>
        /// <value>The social UserInformation.</value>
        private UserInformation SocialUserInformation { get; set; }

        /// <summary>
        /// Gets or sets the current input modality.
        /// </summary>
        /// <value>The current input modality.</value>
        private InputModality CurrentInputModality { get; set; }

        /// <summary>
        /// Posts to facebook the mediaContent links.
        /// </summary>
        /// <returns>SocialError data.</returns>
        /// <param name="model">Categorie Item </param>
        /// <param name="eventArgs">The arguments of the event that triggered the post request</param>
        public void PostToFacebook(MediaContentModel model, EventArgs eventArgs)
        {
            // This must run before the null check below: it either refreshes the user or throws
            // when no user has ever been known.
            this.SetUserInformationFromEventArgs(eventArgs);

            if (model != null && this.SocialUserInformation != null)
            {
                Uri shareLink = null;
                string captionTitle = string.Empty;
                string captionDescription = string.Empty;

                // Episodes and live programmes are programmes too, so the plain programme link and
                // captions are used only for the other programmes.
                SeriesModel series = model as SeriesModel;
                if (series != null)
                {
                    shareLink = this.SocialLinkProvider.GetSeriesUri(series);
                    captionTitle = Localization.Format("SocialDefaultTitleFormat", series.Title);
                    captionDescription = Localization.Format("SocialSeriesCaptionFormat", series.Title);
                }

                EpisodeModel episode = model as EpisodeModel;
                if (episode != null)
                {
                    shareLink = this.SocialLinkProvider.GetEpisodeUri(episode);
                    captionTitle = Localization.Format("SocialDefaultTitleFormat", episode.Title);
                    captionDescription = Localization.Format("SocialEpisodeCaptionFormat", episode.Title);
                }

                LiveProgramModel liveProgram = model as LiveProgramModel;
                if (liveProgram != null)
                {
                    shareLink = this.SocialLinkProvider.GetLiveProgramUri(liveProgram);
                    captionTitle = Localization.Format("SocialDefaultTitleFormat", liveProgram.Title);
                    captionDescription = Localization.Format("SocialEpisodeCaptionFormat", liveProgram.Title);
                }

                ProgramModel program = model as ProgramModel;
                if (program != null && episode == null && liveProgram == null)
                {
                    shareLink = this.SocialLinkProvider.GetProgramUri(program);
                    captionTitle = Localization.Format("SocialDefaultTitleFormat", program.Title);
                    captionDescription = Localization.Format("SocialProgramCaptionFormat", program.Title);
                }

                // When no type matched, the link is null and both captions are empty strings, but
                // the post still goes ahead.
                this.GetLinkAndPost(shareLink, captionTitle, captionDescription, model.Description, model.Thumbnail, this.PostToFacebook);
            }
        }

        /// <summary>
        /// Posts to facebook the castAndCrewmemberModel links.
        /// </summary>
        /// <returns>SocialError data.</returns>
        /// <param name="castAndCrewmemberModel">castAndCrewmemberModel Item </param>
        /// <param name="eventArgs">The arguments of the event that triggered the post request</param>
        public void PostToFacebook(CastAndCrewmemberModel castAndCrewmemberModel, EventArgs eventArgs)
        {
            this.SetUserInformationFromEventArgs(eventArgs);

            if (castAndCrewmemberModel != null && this.SocialUserInformation != null)
            {
                // Constructs caption description
                string captionDescription = string.Empty;
                // The character part is left out when empty, e.g. "Name, Role" instead of "Name,
                // Character, Role".
                if (!string.IsNullOrEmpty(castAndCrewmemberModel.Character))
                {
                    captionDescription = string.Format(CultureInfo.CurrentCulture, "{0}, {1}, {2}", castAndCrewmemberModel.Name, castAndCrewmemberModel.Character, castAndCrewmemberModel.Role);
                }
                else
                {
                    captionDescription = string.Format(CultureInfo.CurrentCulture, "{0}, {1}", castAndCrewmemberModel.Name, castAndCrewmemberModel.Role);
                }

                Uri shareLink = this.SocialLinkProvider.GetCastUri(castAndCrewmemberModel);
                // Here the name is used as the picture caption and the role line as the
                // description, the reverse of the media content post.
                this.GetLinkAndPost(
                    shareLink,
                    Localization.Format("SocialCastTitleFormat", castAndCrewmemberModel.Name),
                    castAndCrewmemberModel.Name,
                    captionDescription,
                    castAndCrewmemberModel.Thumbnail,
                    this.PostToFacebook);
            }
        }

        /// <summary>
        /// Gets the social link and posts it facebook.
        /// </summary>
        /// <returns>SocialError data.</returns>
        /// <param name="linkUri">The linkUri.</param>
        /// <param name="title">The title.</param>
        /// <param name="pictureCaption">The pictureCaption.</param>
        /// <param name="pictureDescription">The pictureDescription.</param>
        /// <param name="thumbnailUri">The thumbnailUri.</param>
        /// <param name="onLinkPostCreated">The onLinkPostCreated.</param>
        private void GetLinkAndPost(Uri linkUri, string title, string pictureCaption, string pictureDescription, Uri thumbnailUri, Action<SocialNetworkLinkPost> onLinkPostCreated)
        {
            SocialNetworkLinkPost linkPost = new SocialNetworkLinkPost()
            {
                PictureCaption = pictureCaption,
                PictureDescription = pictureDescription,
                Title = title,
                TitleUri = linkUri,
                PictureUri = thumbnailUri
            };

            // Posting waits until the thumbnail has loaded and been drawn at 64x64; if the image
            // never opens, nothing is posted.
            this.CreateWriteableBitmap(thumbnailUri, PreviewImageWidth, PreviewImageHeight, writeableBitmap =>
            {
                linkPost.SetPreviewImageData(writeableBitmap.PixelWidth, writeableBitmap.PixelHeight, writeableBitmap.Pixels);
                // The post is started through the dispatcher so it runs on the UI thread after
                // rendering.
                DispatcherHelper.BeginInvoke(() =>
                {
                    onLinkPostCreated(linkPost);
                });
            });
        }

        /// <summary>
        /// Sets the user information from event arguments.
        /// </summary>
        /// <param name="eventArgs">The arguments of the event that triggered the post request</param>
        private void SetUserInformationFromEventArgs(EventArgs eventArgs)
        {
            InputModalityRoutedEventArgs inputModalityRoutedEventArgs = eventArgs as InputModalityRoutedEventArgs;

            if (inputModalityRoutedEventArgs != null)
            {
                this.CurrentInputModality = inputModalityRoutedEventArgs.InputModality;

                // Get the UserInformation from the event arguments. If the modality is KINECT then we're not certain that the SignedInGamersProvider and the UserInformation will match
                this.SocialUserInformation = inputModalityRoutedEventArgs.UserInformation;
            }
            else if (this.SocialUserInformation == null)
            {
                throw new InvalidOperationException("Unexpected event arguments type.");
            }
        }

        /// <summary>
        /// Posts to facebook.
        /// </summary>
        /// <returns>SocialError data.</returns>
        /// <param name="linkPost">The linkPost.</param>
        private void PostToFacebook(SocialNetworkLinkPost linkPost)
        {
            ISignedInGamer gamer = this.SignedInGamersProvider.ApplicationOwnerUser;
            // In KinectWithoutFallback mode the app owner is always used; in other modes the
            // player index has to map to a signed-in gamer.
            if (this.CurrentInputModality != InputModality.KinectWithoutFallback)
            {
                // An index of 254 stands for a signed-out player; that case, or an index past the
                // list, shows sign-in instead of posting.
                if (this.SocialUserInformation.PlayerIndex != SignedOutPlayerIndex && this.SocialUserInformation.PlayerIndex < this.SignedInGamersProvider.SignedInGamers.Count)
                {
                    gamer = this.SignedInGamersProvider.SignedInGamers[this.SocialUserInformation.PlayerIndex];
                }
                else
                {
                    this.SignedInGamersProvider.ShowSignIn();
                    return;
                }
            }

            // A gamer without the social network privilege gets a message box and nothing is
            // posted.
            if (!gamer.AllowSocialNetworkAccess)
            {
                // No Privilege
                this.ShowInsuffientPrivilegesMessageBox();
                return;
            }

            // Under Kinect input, the engaged user's tracking id goes along with the post.
            if (Kinect.CurrentInputModality == Input.InputModality.Kinect)
            {
                linkPost.PostAsync(gamer.RealSubject, Kinect.EngagedUserInformation.TrackingId);
            }
            else
            {
                linkPost.PostAsync(gamer.RealSubject);
            }
        }

        /// <summary>
        /// Shows the insuffient privileges message box.
        /// </summary>
        private void ShowInsuffientPrivilegesMessageBox()
        {
            MessageBoxHelper box = new MessageBoxHelper()
            {
                Title = Localization.GetByLocalizationKey("SocialPrivilegesDisabledTitle"),
                Text = Localization.GetByLocalizationKey("SocialPrivilegesDisabledMessage")
            };

            box.ButtonStrings.Add(Localization.GetByLocalizationKey("DefaultMessageBoxConfirmation"));
            // The box is shown to the player at the index of the last known user.
            box.Show(this.SocialUserInformation.PlayerIndex);
        }

        /// <summary>
        /// Determines whether the current gamers all have social network access.
        /// Returns true or false Asynchronously.
        /// </summary>
        /// <returns><c>true</c> if the current gamers all have social network access; otherwise, <c>false</c>.</returns>
        public bool AllowSocialNetworkAccess()
        {
            return this.SignedInGamersProvider.SignedInGamersHaveSocialNetworkAccess();
        }

        /// <summary>
        /// Creates the writeable bitmap.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="callback">The callback.</param>
        private void CreateWriteableBitmap(Uri uri, int width, int height, Action<WriteableBitmap> callback)
        {
            var bitmapImage = new BitmapImage();
            // None turns off delayed creation, so ImageOpened fires and the image is decoded
            // before it is rendered.
            bitmapImage.CreateOptions = BitmapCreateOptions.None;
            // The handler is attached before UriSource is set so an open event from a cached image
            // is not missed.
            bitmapImage.ImageOpened += (o, args) =>
            {
                var image = new Image()
                {
                    Source = bitmapImage,
                    Stretch = Stretch.Uniform,
                    Width = width,
                    Height = height,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                    VerticalAlignment = System.Windows.VerticalAlignment.Stretch
                };

                var host = new Grid()
                {
                    Width = width,
                    Height = height,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                };

                host.Children.Add(image);

                // The grid is never put into the visual tree, so layout is forced here before it
                // is rendered into the bitmap.
                host.InvalidateMeasure();
                host.InvalidateArrange();
                host.UpdateLayout();

                var writableBitmap = new WriteableBitmap(host, null);
                callback.Invoke(writableBitmap);
            };

            bitmapImage.UriSource = uri;
        }

        /// <summary>
        /// Starts the service.
        /// </summary>
        public void StartService()
        {
            // Each Kinect identification update replaces the user the next post falls back to;
            // StopService removes this handler.
            Kinect.UserIdentificationUpdate += this.KinectUserIdentificationUpdate;
        }

        /// <summary>
        /// Raised when the kinect frame with engaged user has been tracked.
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">KinectUserIdentificationUpdateEventArgs.</param>
        private void KinectUserIdentificationUpdate(object sender, KinectUserIdentificationUpdateEventArgs e)
        {
            this.SocialUserInformation = e.UserInformation;
        }

        /// <summary>
        /// Stops the service.
        /// </summary>
        public void StopService()
        {
            Kinect.UserIdentificationUpdate -= this.KinectUserIdentificationUpdate;
        }
    }
}
