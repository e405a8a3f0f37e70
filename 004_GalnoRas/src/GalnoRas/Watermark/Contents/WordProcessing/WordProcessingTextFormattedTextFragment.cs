/*
 * Exposes one slice of a document run's text as a watermark text fragment: the run, a start offset
 * and a character count select the substring. Font attributes are captured once at construction,
 * while colors are read from the run each time. The original length records the run's text length
 * when the fragment was made, so that IsStale can tell whether the run has since been detached or
 * had its text changed.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using ZenbeMex;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Watermarks;
using Font = GalnoRas.Watermark.Watermarks.Font;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    /// <summary>
    /// Encapsulates formatted text fragment of word processing watermarkable content.
    /// </summary>
    [ComVisible(false)]
    public class WordProcessingTextFormattedTextFragment : FormattedTextFragment
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Font font;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Run run;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int startOffset;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int length;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int originalLength;

        internal WordProcessingTextFormattedTextFragment(Run run, int startOffset, int length)
        {
            SetRun(run);
            SetStartOffset(startOffset);
            SetLength(length);
            // Records the whole run's text length, not the fragment's length, because IsStale
            // compares against it later.
            SetOriginalLength(run.Text.Length);
            // The font is built once here, so later formatting changes on the run do not show in
            // Font. Any underline style other than None counts as underlined, and single or double
            // strike-through both map to strikeout.
            font = FontHelper.CreateFont(run.Font.Name, (float)run.Font.Size, run.Font.Bold, run.Font.Italic, run.Font.Underline != Underline.None, run.Font.StrikeThrough || run.Font.DoubleStrikeThrough);
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public override string Text
        {
            get
            {
                // Offset and length must still fit the run's current text, or Substring throws.
                // For example, run text "Hello world" with offset 6 and length 5 gives "world".
                return GetRun().Text.Substring(GetStartOffset(), GetLength());
            }
        }

        /// <summary>
        /// Gets the font.
        /// </summary>
        /// <value>The font.</value>
        public override Font Font
        {
            get
            {
                return font;
            }
        }

        /// <summary>
        /// Gets the color of the foreground.
        /// </summary>
        /// <value>The color of the foreground.</value>
        public override Color ForegroundColor
        {
            get
            {
                return ColorConverter.Convert(GetRun().Font.Color);
            }
        }

        /// <summary>
        /// Gets the color of the background.
        /// </summary>
        /// <value>The color of the background.</value>
        public override Color BackgroundColor
        {
            get
            {
                return ColorConverter.Convert(GetRun().Font.HighlightColor);
            }
        }

        internal Run GetRun()
        {
            return run;
        }

        internal void SetRun(Run value)
        {
            run = value;
        }

        internal int GetStartOffset()
        {
            return startOffset;
        }

        internal void SetStartOffset(int value)
        {
            startOffset = value;
        }

        internal int GetLength()
        {
            return length;
        }

        private void SetLength(int value)
        {
            length = value;
        }

        internal int GetOriginalLength()
        {
            return originalLength;
        }

        internal void SetOriginalLength(int value)
        {
            originalLength = value;
        }

        internal bool IsStale()
        {
            // A fragment is stale when its run has left the tree or its text length differs from
            // the recorded one. For example, a run that grew from 11 to 14 characters is stale
            // even though the offset and length are unchanged.
            if (GetRun().ParentNode == null)
            {
                return true;
            }
            return GetRun().Text.Length != GetOriginalLength();
        }
    }
}
