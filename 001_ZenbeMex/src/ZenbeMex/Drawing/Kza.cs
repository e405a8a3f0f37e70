/*
 * Holds a rectangle as left, top, width and height, and reads or writes it as four 32-bit integers
 * in the order left, top, right, bottom, turning edges into extents on read and back into edges on
 * write.
 */
using System.IO;

namespace ZenbeMex.Drawing
{
    internal sealed class Kza : tza
    {
        private int left;
        private int top;
        private int width;
        private int height;

        internal Kza() : base(tAa.ChildAnchor, 0)
        {
        }

        /// <summary>
        /// Right and bottom become extents, so right 50 with left 10 stores width 40; a right below
        /// left gives a negative width, which is kept as is.
        /// </summary>
        protected override void tza1RIi(BinaryReader reader)
        {
            this.left = reader.ReadInt32();
            this.top = reader.ReadInt32();
            int right = reader.ReadInt32();
            this.SetWidth(right - this.left);
            int bottom = reader.ReadInt32();
            this.SetHeight(bottom - this.top);
        }

        /// <summary>
        /// Edges are rebuilt from the extents, so the four values read come back unchanged.
        /// </summary>
        protected override void tza1RIj(UAa writer)
        {
            writer.d(this.left);
            writer.d(this.top);
            writer.d(this.left + this.width);
            writer.d(this.top + this.height);
        }

        internal int GetLeft()
        {
            return this.left;
        }

        internal void SetLeft(int value)
        {
            this.left = value;
        }

        internal int GetTop()
        {
            return this.top;
        }

        internal void SetTop(int value)
        {
            this.top = value;
        }

        internal int GetWidth()
        {
            return this.width;
        }

        internal void SetWidth(int value)
        {
            this.width = value;
        }

        internal int GetHeight()
        {
            return this.height;
        }

        internal void SetHeight(int value)
        {
            this.height = value;
        }
    }
}
