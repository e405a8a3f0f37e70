/*
 * Exposes parsed Matroska header, segment, track and tag values that are stored by key in the base
 * package, filled through the internal Set methods and read back through matching getters.
 * ContentType and SubtitleTracks are not stored; they are derived from Tracks on each read, so
 * they reflect whatever array SetTracks last stored.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Video
{
    /// <summary>
    /// Represents Matroska package.
    /// </summary>
    [ComVisible(false)]
    public class MatroskaPackage : MatroskaBasePackage
    {
        #region .ctor
        /// <summary>
        /// Fixed at construction; SubtitleTracks throws whenever this is false.
        /// </summary>
        private readonly bool metadataExtractionOverride;
        internal MatroskaPackage(bool metadataExtractionOverride)
        {
            this.metadataExtractionOverride = metadataExtractionOverride;
        }
        #endregion

		#region Properties
        /// <summary>
        /// Gets the header EBML element of the Matroska file.
        /// </summary>
        public MatroskaEbmlHeader EbmlHeader { get { return GetValue("EbmlHeader").ToClass<MatroskaEbmlHeader>(); } }

        /// <summary>
        /// Gets the segments contained in the file.
        /// </summary>
        public MatroskaSegment[] Segments { get { return GetValue("Segments").ToArray<MatroskaSegment>(); } }

        /// <summary>
        /// Gets the all track metadata of the file.
        /// </summary>
        public MatroskaTrack[] Tracks { get { return GetValue("Tracks").ToArray<MatroskaTrack>(); } }

        /// <summary>
        /// Gets the tag packages of the file.
        /// </summary>
        public MatroskaTag[] Tags { get { return GetValue("Tags").ToArray<MatroskaTag>(); } }

        /// <summary>
        /// Gets the content type of the Matroska format.
        /// </summary>
        public MatroskaContentType ContentType
        {
            // Video tracks take precedence over audio tracks: a file with one video track and one
            // audio track reports Video, and audio is checked only when no video track exists.
            get
            {
                var result = MatroskaContentType.Undefined;

                // With no stored track array the result stays Undefined. It also stays Undefined
                // when tracks exist but none is video or audio, for example a file with only
                // subtitle tracks.
                if (Tracks != null)
                {
                    var videoTracks = Array.FindAll(Tracks, ch => ch.TrackType == MatroskaTrackType.VideoTrack);
                    if (videoTracks.Length > 0)
                    {
                        result = MatroskaContentType.Video;
                        // Each video-type track is cast to MatroskaVideoTrack, so this relies on
                        // such tracks having that runtime type. One non-zero FlagStereoMode is
                        // enough to turn Video into Video3D.
                        if (Array.Find(videoTracks, ch => ((MatroskaVideoTrack)ch).Video.FlagStereoMode != 0) != null)
                            result = MatroskaContentType.Video3D;
                    }
                    else if (Array.Find(Tracks, ch => ch.TrackType == MatroskaTrackType.AudioTrack) != null)
                    {
                        result = MatroskaContentType.Audio;
                    }
                }

                return result;
            }
        }


        /// <summary>
        /// Gets the subtitle track metadata of the file.
        /// </summary>
        public MatroskaSubtitleTrack[] SubtitleTracks
        {
            get
            {
                // The flag is checked before any track access, so a package built with the flag
                // off throws even when it holds no tracks.
                if (!metadataExtractionOverride) throw EvaluationMessages.CreateInspectionException();

                var list = new System.Collections.Generic.List<MatroskaSubtitleTrack>();
                // A null Tracks gives an empty array rather than null. Tracks are picked by their
                // runtime type, not by TrackType.
                foreach (var track in Tracks ?? new MatroskaTrack[0])
                {
                    var subTrack = track as MatroskaSubtitleTrack;
                    if (subTrack != null) list.Add(subTrack);
                }
                return list.ToArray();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each setter writes under the same key string that its getter reads, so the two must stay
        /// in step.
        /// </summary>
        internal void SetEbmlHeader(MatroskaEbmlHeader value)
        {
            SetValue("EbmlHeader", value);
        }

        internal void SetSegments(MatroskaSegment[] value)
        {
            SetValue("Segments", value);
        }

        internal void SetTracks(MatroskaTrack[] value)
        {
            SetValue("Tracks", value);
        }

        internal void SetTags(MatroskaTag[] value)
        {
            SetValue("Tags", value);
        }
        #endregion
	}

}
