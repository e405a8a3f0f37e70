using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Integration.Video;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Video load options
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class VideoLoadOptions : LoadOptions
    {
        /// <summary>
        /// Source video format.
        /// </summary>
        new public VideoFileType Format
        {
            get
            {
                return (VideoFileType)base.Format;
            }
            set
            {
                base.Format = value;
            }
        }

        /// <summary>
        /// The connector is not yielded in GetEqualityComponents, so options that differ only in
        /// connector compare equal.
        /// </summary>
        IVideoConnector VideoConnector { get; set; }

        /// <summary>
        /// Returns null until SetVideoConnector receives a non-null value.
        /// </summary>
        internal IVideoConnector GetVideoConnector()
        {
            return VideoConnector;
        }

        /// <summary>
        /// Sets specified video connector taken from extension package and desired to load a source file.
        /// </summary>
        /// <param name="videoConnector"></param>
        public void SetVideoConnector(IVideoConnector videoConnector)
        {
            // A null argument is ignored, so a connector set earlier stays in place and cannot be
            // cleared back to null.
            if (videoConnector == null)
                return;
            VideoConnector = videoConnector;
        }

        /// <inheritdoc />
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
        }
    }
}
