/*
 * Pairs a fixed string with a movable offset; the offset is never checked against the text, so it
 * can run past its length or go negative.
 */
using System;

namespace ZenviNor
{
    internal sealed class TextCursor : ICloneable
    {
        private readonly string text;
        private int offset;

        internal TextCursor(string name, int layoutID)
        {
            text = name;
            offset = layoutID;
        }

        public string GetText()
        {
            return text;
        }

        public int GetOffset()
        {
            return offset;
        }

        object ICloneable.Clone()
        {
            return Duplicate();
        }

        internal void ResetOffset()
        {
            SetOffset(0);
        }

        internal void SetOffset(int layoutID)
        {
            offset = layoutID;
        }

        internal void Advance()
        {
            AdvanceBy(1);
        }

        internal void AdvanceBy(int value)
        {
            offset += value;
        }

        /// <summary>
        /// The copy starts at the same offset but moves on its own, so advancing it leaves this
        /// cursor where it was.
        /// </summary>
        internal TextCursor Duplicate()
        {
            return new TextCursor(text, offset);
        }
    }
}
