using System;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents a comment from text presentations.
    /// </summary>
    [ComVisible(false)]
    public sealed class PresentationComment : CustomPackage
    {
        /// <summary>
        /// The name of the person who added the comment.
        /// </summary>
        public string Author
        {
            // Setters are internal, so public callers can only read comments. The "Comment..."
            // keys must match between each getter and its setter.
            get { return GetValue("CommentAuthor").ToClass<string>(); }
        }

        internal void SetAuthor(string value)
        {
            SetValue("CommentAuthor", value);
        }

        /// <summary>
        /// The time when the comment was added.
        /// </summary>
        public DateTime CreatedTime
        {
            // The property is not nullable, so a missing time reads as DateTime.MinValue.
            get { return GetValue("CommentCreatedTime").ToStruct<DateTime>(DateTime.MinValue); }
        }

        internal void SetCreatedTime(DateTime value)
        {
            SetValue("CommentCreatedTime", value);
        }

        /// <summary>
        /// The presentation slide number is associated with the comment.
        /// </summary>
        public int SlideNumber
        {
            // A missing slide number reads as 0, so callers cannot tell it apart from an explicit
            // 0.
            get { return GetValue("CommentSlideNumber").ToStruct<int>(0); }
        }

        internal void SetSlideNumber(int value)
        {
            SetValue("CommentSlideNumber", value);
        }

        /// <summary>
        /// The text message of the comment.
        /// </summary>
        public string Text
        {
            get { return GetValue("CommentText").ToClass<string>(); }
        }

        internal void SetText(string value)
        {
            SetValue("CommentText", value);
        }
    }
}
