/*
 * Walks the UTF-16 units of a TextSource and yields one CodePoint2 per character. A non-surrogate
 * unit passes through as its own value. A high surrogate followed by a low surrogate is combined
 * into one supplementary scalar. Any other surrogate unit yields 0. Each item gets its scalar
 * through d and its starting unit index through v. Each GetEnumerator call creates a fresh
 * Enumerator, so separate loops never share a position.
 */
using System.Collections;
using System.Collections.Generic;

namespace Aspose.Drawing.Internal.Msf;
internal sealed class CodePointCollection : System.Collections.Generic.IEnumerable<CodePoint2>, System.Collections.IEnumerable
{
    private readonly TextSource source;
    public CodePointCollection(TextSource source)
    {
        this.source = source;
    }
    public System.Collections.Generic.IEnumerator<CodePoint2> GetEnumerator()
    {
        return new CodePointCollection.Enumerator(source);
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    private sealed class Enumerator : System.Collections.Generic.IEnumerator<CodePoint2>, System.Collections.IEnumerator, System.IDisposable
    {
        private readonly TextSource source;
        /// <summary>
        /// Index of the next unread unit in source; MoveNext advances it by one or two.
        /// </summary>
        private int position;
        private CodePoint2 current;
        /// <summary>
        /// Running count of units consumed. It starts at 0 from the constructor, but Reset sets it
        /// and elementIndex to -1.
        /// </summary>
        private int consumedUnits;
        private int elementIndex;
        public Enumerator(TextSource source)
        {
            this.source = source;
        }
        public CodePoint2 Current
        {
            get
            {
                return this.current;
            }
        }
        private void SetCurrent(CodePoint2 value)
        {
            this.current = value;
        }
        public int GetConsumedUnits()
        {
            return this.consumedUnits;
        }
        private void SetConsumedUnits(int value)
        {
            this.consumedUnits = value;
        }
        public int GetElementIndex()
        {
            return this.elementIndex;
        }
        private void SetElementIndex(int value)
        {
            this.elementIndex = value;
        }
        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }
        public void Dispose()
        {
        }
        public bool MoveNext()
        {
            // Clearing first means Current is null once the end is reached.
            SetCurrent(null);
            if (position >= source.v())
            {
                return false;
            }
            char h = source[position];
            int br;
            // A plain unit such as 'A' at index 0 yields value 65 with start 0, and position
            // becomes 1.
            if (!char.IsHighSurrogate(h) && !char.IsLowSurrogate(h))
            {
                position++;
                br = GetConsumedUnits();
                SetConsumedUnits(br + 1);
                br = this.GetElementIndex();
                this.SetElementIndex(br + 1);
                CodePoint2 gr = new CodePoint2();
                gr.d((int)h);
                gr.v(position - 1);
                SetCurrent(gr);
                return true;
            }
            // A high surrogate counts only with a low surrogate inside the source. For example,
            // D83D and DE00 at indices 1 and 2 give 0x1F600 with start 1, and position moves to 3.
            if (position + 1 < source.v() && char.IsHighSurrogate(h) && char.IsLowSurrogate(source[position + 1]))
            {
                char dr = source[position + 1];
                position += 2;
                CodePoint2 jr = new CodePoint2();
                jr.d(char.ConvertToUtf32(h, dr));
                jr.v(position - 2);
                SetCurrent(jr);
                SetConsumedUnits(GetConsumedUnits() + 2);
                br = this.GetElementIndex();
                this.SetElementIndex(br + 1);
                return true;
            }
            // A lone low surrogate, or a high surrogate without a following low one, consumes one
            // unit and yields 0, so enumeration continues.
            position++;
            br = GetConsumedUnits();
            SetConsumedUnits(br + 1);
            br = this.GetElementIndex();
            this.SetElementIndex(br + 1);
            CodePoint2 pr = new CodePoint2();
            pr.d(0);
            pr.v(position - 1);
            SetCurrent(pr);
            return true;
        }
        public void Reset()
        {
            // Rewinds to the first unit so the enumerator can run again.
            position = 0;
            SetCurrent(null);
            SetConsumedUnits(-1);
            this.SetElementIndex(-1);
        }
    }
}
