namespace SelneNo
{
    using System;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Character data builder
    /// </summary>
    internal sealed class CharBufferWriter : ArrayCursor<CharBufferWriter, char[]>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CharBufferWriter"/> class.
        /// </summary>
        /// <param name="cultureInfo">The culture information.</param>
        public CharBufferWriter(CultureInfo cultureInfo)
            : base(new char[128], cultureInfo)
        {
        }

        /// <summary>
        /// Determines whether buffer's last symbol is white space.
        /// </summary>
        /// <returns><c>true</c> if last symbol is white space; otherwise, <c>false</c>.</returns>
        public bool EndsWithWhitespace()
        {
            return this.GetPosition() > 0 && char.IsWhiteSpace(this.GetItems()[this.GetPosition() - 1]);
        }

        /// <summary>
        /// Replaces the contents: the builder is copied to index 0 and the position is set to len,
        /// which is meant to match b.Length; no capacity check is made here.
        /// </summary>
        public CharBufferWriter AppendBuilder(int len, StringBuilder b)
        {
            this.SetPosition(len);
            b.CopyTo(0, this.GetItems(), 0, b.Length);
            return this;
        }

        /// <summary>
        /// Capacity is ensured before copying, so the buffer grows instead of overflowing past its
        /// initial 128 chars.
        /// </summary>
        public override CharBufferWriter AppendObject(object o)
        {
            string s = o.ToString();
            int ls = s.Length;
            this.EnsureCapacity(ls);
            s.CopyTo(0, this.GetItems(), this.GetPosition(), ls);
            this.SetPosition(this.GetPosition() + ls);
            return this;
        }

        public CharBufferWriter AppendChar(char byt)
        {
            this.EnsureCapacity(1);
            var tgt = this.GetItems();
            var idx = this.GetPosition();
            // The position is advanced before the write, and the write uses the saved index.
            this.SetPosition(idx + 1);
            tgt[idx] = byt;
            return this;
        }
    }
}
