using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Video
{
    /// <summary>
    /// Represents the subtitle item of track subtitle.
    /// </summary>
    [ComVisible(false)]
    public class MatroskaSubtitle : MatroskaBasePackage
    {
        #region .ctor
        /// <summary>
        /// Values go through the private setters into the package store, so the getters read back
        /// exactly what is passed here.
        /// </summary>
        internal MatroskaSubtitle(TimeSpan timecode, TimeSpan duration, string text)
        {
            // The getters return TimeSpan.MinValue only when nothing is stored. This constructor
            // always stores both values.
            Timecode = timecode;
            Duration = duration;
            Text = text;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the timecode relative to the beginning of the cluster.
        /// </summary>
        public TimeSpan Timecode { get { return GetValue("Timecode").ToStruct(TimeSpan.MinValue); } private set { SetValue("Timecode", value); } }

        /// <summary>
        /// Gets the duration of subtitle.
        /// </summary>
        public TimeSpan Duration { get { return GetValue("Duration").ToStruct(TimeSpan.MinValue); } private set { SetValue("Duration", value); } }

        /// <summary>
        /// Gets the text of subtitle item.
        /// </summary>
        public string Text { get { return GetValue("Text").ToString(); } private set { SetValue("Text", value); } }
        #endregion
    }
}
