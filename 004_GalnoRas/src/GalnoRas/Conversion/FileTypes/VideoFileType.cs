using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.FileTypes
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// File types for Video files
    /// </summary>
    /// <seealso cref="GalnoRas.Conversion.FileTypes.FileType" />
    [Serializable]
    [ComVisible(false)]
    public sealed partial class VideoFileType : FileType
    {
        /// <summary>
        /// MPEG-4 Video File
        /// </summary>
        public static readonly VideoFileType Mp4 = new VideoFileType("mp4", "MPEG-4 Video File");

        /// <summary>
        /// Audio Video Interleave File
        /// </summary>
        /// <remarks>https://www.w3schools.com/html/html_mediaformats.asp</remarks>
        public static readonly VideoFileType Avi = new VideoFileType("avi", "Audio Video Interleave File");

        /// <summary>
        /// Flash Video File
        /// </summary>
        public static readonly VideoFileType Flv = new VideoFileType("flv", "Flash Video File");

        /// <summary>
        /// Matroska Video File
        /// </summary>
        public static readonly VideoFileType Mkv = new VideoFileType("mkv", "Matroska Video File");

        /// <summary>
        /// Apple QuickTime Movie
        /// </summary>
        public static readonly VideoFileType Mov = new VideoFileType("mov", "Apple QuickTime Movie");

        /// <summary>
        /// WebM Video File
        /// </summary>
        public static readonly VideoFileType Webm = new VideoFileType("webm", "WebM Video File");

        /// <summary>
        /// Windows Media Video
        /// </summary>
        public static readonly VideoFileType Wmv = new VideoFileType("wmv", "Windows Media Video");

        /// <summary>
        /// All video formats share one load options type. Format identifies the container being
        /// read, for example Mp4 or Mkv.
        /// </summary>
        internal override LoadOptions CreateLoadOptions()
        {
            return new VideoLoadOptions { Format = this };
        }

        /// <summary>
        /// Every video target uses the same convert options, and Format selects the output
        /// container.
        /// </summary>
        internal override GalnoRas.Conversion.Options.Convert.QuavaLioptions ToQuavaLioptions()
        {
            return new GalnoRas.Conversion.Options.Convert.VideoQuavaLioptions { Format = this };
        }
    }
}
