/*
 * Adds a subtitle array to a track, stored under the "Subtitles" key that SetSubtitles writes.
 * MatroskaPackage.SubtitleTracks selects tracks of this type.
 */
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Video
{
    /// <summary>
    /// Represents Matroska subtitle track.
    /// </summary>
    [ComVisible(false)]
    public class MatroskaSubtitleTrack : MatroskaTrack
    {
        #region Properties
        /// <summary>
        /// Gets subtitles.
        /// </summary>
        public MatroskaSubtitle[] Subtitles { get { return GetValue("Subtitles").ToArray<MatroskaSubtitle>(); } }
        #endregion

        #region Methods
        /// <summary>
        /// Replaces the stored array; Subtitles returns whatever was last set.
        /// </summary>
        internal void SetSubtitles(MatroskaSubtitle[] value)
        {
            SetValue("Subtitles", value);
        }
        #endregion
    }
}
