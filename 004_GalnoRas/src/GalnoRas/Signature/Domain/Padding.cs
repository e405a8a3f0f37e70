/*
 * Holds spacing for the four sides of a box and keeps an extra uniform value, All, that stays
 * meaningful only while every side was last set to the same number through All. Setting All writes
 * all four sides, and setting any single side resets All to 0. Horizontal and Vertical are
 * computed from the sides on each read, so they always match the current sides.
 */
namespace GalnoRas.Signature.Domain
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class Padding : ICloneable
    {
        /// <summary>
        /// Shared instance built once in the static constructor with all sides 0; its properties
        /// have public setters, so a change made through this reference is seen by every user of
        /// Empty.
        /// </summary>
        public static readonly Padding Empty;

        /// <summary>
        /// Uniform value, valid only after All was set; for example new Padding(5) then Left = 2
        /// leaves Left 2, Right 5 and All 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int all;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int left;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int right;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int top;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int bottom;

        static Padding()
        {
            Empty = new Padding();
            Empty.All = 0;
        }

        public Padding()
        {
            this.all = 0;
        }

        public Padding(int all)
        {
            All = all;
        }

        /// <summary>
        /// Goes through the side setters, so All reads 0 even when the four values are equal, as in
        /// (3, 3, 3, 3).
        /// </summary>
        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int All
        {
            get { return this.all; }

            set
            {
                this.all = value;
                this.left = value;
                this.right = value;
                this.top = value;
                this.bottom = value;
            }
        }

        public int Left
        {
            get { return this.left; }

            set
            {
                this.left = value;
                this.all = 0;
            }
        }

        public int Right
        {
            get { return this.right; }

            set
            {
                this.right = value;
                this.all = 0;
            }
        }

        public int Top
        {
            get { return this.top; }

            set
            {
                this.top = value;
                this.all = 0;
            }
        }

        public int Bottom
        {
            get { return this.bottom; }

            set
            {
                this.bottom = value;
                this.all = 0;
            }
        }

        /// <summary>Gets the total horizontal padding.</summary>
        /// <returns>The sum of the <see cref="Left"/> and <see cref="Right"/> property values.</returns>
        public int Horizontal
        {
            get { return Right + Left; }
        }

        /// <summary>Gets the total vertical padding.</summary>
        /// <returns>The sum of the <see cref="Top"/> and <see cref="Bottom"/> property values.</returns>
        public int Vertical
        {
            get { return Top + Bottom; }
        }

        /// <summary>
        /// MemberwiseClone copies the five int fields, so the copy and the original can be changed
        /// independently.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
