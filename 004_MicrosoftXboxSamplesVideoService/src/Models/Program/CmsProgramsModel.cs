/*
 * Deserializes a channel element that holds episode, movie and series children in the service
 * namespace into three typed lists. Callers read combined views of these lists. Content joins all
 * three in the order episode, movie, series, while Programs joins only episodes and movies. Both
 * views are rebuilt on every read, so adding to them does not change the underlying lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program
{
    [XmlRoot(ElementName = "channel")]
    public class CmsProgramsModel
    {
        #region Variables

        /// <summary>
        /// The lists start empty, so a reply that lacks one kind of element still lets Content and
        /// Programs enumerate it.
        /// </summary>
        private List<CmsEpisodeModel> episodes = new List<CmsEpisodeModel>();
        private List<CmsMovieModel> movies = new List<CmsMovieModel>();
        private List<CmsSeriesContentModel> series = new List<CmsSeriesContentModel>();

        #endregion

        [XmlIgnore]
        public List<MediaContentModel> Content
        {
            get
            {
                var returnList = Episodes.Cast<MediaContentModel>().ToList();
                returnList.AddRange(Movies.Cast<MediaContentModel>());
                // Series go last, after all episodes and movies.
                returnList.AddRange(Series.Cast<MediaContentModel>());
                return returnList;
            }
        }

        [XmlIgnore]
        public List<ProgramModel> Programs
        {
            get
            {
                // Series are not included in this view; only episodes and movies are cast to
                // ProgramModel.
                var returnList = new List<ProgramModel>();
                returnList.AddRange(Episodes.Cast<ProgramModel>().ToList());
                returnList.AddRange(Movies.Cast<ProgramModel>().ToList());
                return returnList;
            }
        }

        /// <summary>
        /// XmlElement on a list maps each repeated episode element to one item, with no wrapper
        /// element around them.
        /// </summary>
        [XmlElement(ElementName = "episode", Namespace = "http://xboxservices.evsazo.com/")]
        public List<CmsEpisodeModel> Episodes
        {
            get { return episodes; }
            set { episodes = value; }
        }

        [XmlElement(ElementName = "movie", Namespace = "http://xboxservices.evsazo.com/")]
        public List<CmsMovieModel> Movies
        {
            get { return movies; }
            set { movies = value; }
        }

        [XmlElement(ElementName = "series", Namespace = "http://xboxservices.evsazo.com/")]
        public List<CmsSeriesContentModel> Series
        {
            get { return series; }
            set { series = value; }
        }
    }
}
