/*
 * Accumulates text characters with a parallel list of per-character formats, plus two position
 * pairs: the range of the collected text and a fallback range bounded by nodes around it. Both
 * builders are created on first use, so an untouched instance reports empty text, the empty run
 * list and length zero. Callers feed tokens and characters, then read the text, runs and ranges;
 * MergeFrom moves another builder's content into this one and clears the source.
 */
using ZenbeMex;
using System.Collections.Generic;
using System.Text;
namespace ZenbeMex
{
    internal sealed class InlineTextBuilder
    {
        private System.Text.StringBuilder text;
        private ZenbeMex.EscapeToken runs;
        private ZenbeMex.CurrentField fallbackStart = ZenbeMex.CurrentField.Empty;
        private ZenbeMex.CurrentField fallbackEnd = ZenbeMex.CurrentField.Empty;
        private ZenbeMex.CurrentField start;
        private ZenbeMex.CurrentField end;
        internal InlineTextBuilder()
        {
            start = ZenbeMex.CurrentField.Empty;
            end = ZenbeMex.CurrentField.Empty;
        }
        internal void AppendToken(ZenbeMex.RunToken token)
        {
            // The first token fixes the start position even when its kind is not 0 and it adds no
            // character; a non-empty position already makes HasContent true.
            if (!HasContent())
            {
                start = token.GetPosition();
            }
            // Only kind 0 tokens contribute a character; text and runs each get one entry so their
            // indexes stay aligned.
            if (token.GetKind() == 0)
            {
                GetTextBuilder().Append(token.GetChar());
                GetRunsBuilder().Add(token.GetChar(), GetFormat(token.GetNode()));
            }
        }
        /// <summary>
        /// Non-Run nodes get a fresh default RunFormat, so every appended character carries a
        /// non-null format.
        /// </summary>
        private static ZenbeMex.RunFormat GetFormat(ZenbeMex.Node node)
        {
            ZenbeMex.Run run = node as ZenbeMex.Run;
            if (run == null)
            {
                return new ZenbeMex.RunFormat();
            }
            return run.GetRunFormat();
        }
        /// <summary>
        /// Records a fallback start only while no real start exists; repeated calls overwrite it,
        /// so the last token seen before content begins wins.
        /// </summary>
        internal void SetFallbackStart(ZenbeMex.RunToken token)
        {
            if (start.IsEmpty())
            {
                fallbackStart = ZenbeMex.CurrentField.Before(token.GetNode());
            }
        }
        /// <summary>
        /// The end follows the latest token once a start exists; the fallback end moves only on
        /// delimiter tokens and only after a fallback start was recorded.
        /// </summary>
        internal void SetEndPosition(ZenbeMex.RunToken token)
        {
            if (!start.IsEmpty())
            {
                end = token.GetPosition();
            }
            if (!fallbackStart.IsEmpty() && token.GetKind() == ZenbeMex.RunKind.Delimiter)
            {
                fallbackEnd = ZenbeMex.CurrentField.After(token.GetNode());
            }
        }
        internal void AppendChar(char c, ZenbeMex.RunFormat format)
        {
            GetTextBuilder().Append(c);
            if (format == null)
            {
                format = new ZenbeMex.RunFormat();
            }
            GetRunsBuilder().Add(c, format);
        }
        /// <summary>
        /// Clears the builders for reuse instead of dropping them; text and runs are created
        /// independently, so either may be null here.
        /// </summary>
        internal void Reset()
        {
            if (text != null)
            {
                text.Length = 0;
            }
            if (runs != null)
            {
                runs.Clear();
            }
            start = ZenbeMex.CurrentField.Empty;
            end = ZenbeMex.CurrentField.Empty;
            fallbackStart = ZenbeMex.CurrentField.Empty;
            fallbackEnd = ZenbeMex.CurrentField.Empty;
        }
        /// <summary>
        /// Start is taken from other only when this builder is empty, while end always becomes
        /// other's end; other is then reset, so its content is moved rather than shared.
        /// </summary>
        internal void MergeFrom(ZenbeMex.InlineTextBuilder other)
        {
            if (!other.HasContent())
            {
                return;
            }
            if (!HasContent())
            {
                start = other.start;
            }
            end = other.end;
            GetTextBuilder().Append(other.GetText());
            for (int i = 0; i < other.GetRuns().GetCount(); i++)
            {
                GetRunsBuilder().Add(other.GetRuns().Get(i));
            }
            other.Reset();
        }
        internal ZenbeMex.BarcodeResult GetRange()
        {
            return new ZenbeMex.BarcodeResult(start, end);
        }
        internal ZenbeMex.BarcodeResult GetFallbackRange()
        {
            return new ZenbeMex.BarcodeResult(fallbackStart, fallbackEnd);
        }
        internal string GetText()
        {
            if (text == null)
            {
                return string.Empty;
            }
            return text.ToString();
        }
        internal ZenbeMex.RunList GetRuns()
        {
            if (runs == null)
            {
                return ZenbeMex.RunList.Empty;
            }
            return runs.ToRunList();
        }
        internal int GetLength()
        {
            if (text == null)
            {
                return 0;
            }
            return text.Length;
        }
        /// <summary>
        /// A builder with a recorded start or end but no characters still counts as having content.
        /// </summary>
        internal bool HasContent()
        {
            if (GetLength() > 0)
            {
                return true;
            }
            return !start.IsEmpty() || !end.IsEmpty();
        }
        /// <summary>
        /// Drops the first character from text and runs together so each remaining character keeps
        /// its own format; for example, a backslash followed by x becomes just x.
        /// </summary>
        internal void RemoveLeadingBackslash()
        {
            if (GetLength() == 0)
            {
                return;
            }
            if (GetText()[0] != '\\')
            {
                return;
            }
            text.Remove(0, 1);
            runs.Remove(0, 1);
        }
        private System.Text.StringBuilder GetTextBuilder()
        {
            return text ?? (text = new System.Text.StringBuilder());
        }
        private ZenbeMex.EscapeToken GetRunsBuilder()
        {
            return runs ?? (runs = new ZenbeMex.EscapeToken());
        }
    }
}
