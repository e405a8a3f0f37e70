using System;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Padding
    /// </summary>
    public class Padding : ICloneable
    {
        #region fields
        /// <summary>
        /// Gets the Padding structure that represents a padding of zero.
        /// </summary>
        public static readonly Padding Empty;
        /// <summary>
        /// All
        /// </summary>
        private int _all;
        /// <summary>
        /// Left
        /// </summary>
        private int _left;
        /// <summary>
        /// Right
        /// </summary>
        private int _right;
        /// <summary>
        /// Top
        /// </summary>
        private int _top;
        /// <summary>
        /// Bottom
        /// </summary>
        private int _bottom;
        #endregion
        #region constructors
        /// <summary>
        /// Empty is built once for the whole process; setting All writes all four sides, so it
        /// starts at zero on every side.
        /// </summary>
        static Padding()
        {
            Empty = new Padding();
            Empty.All = 0;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Padding"/> class.
        /// </summary>
        public Padding()
        {
            // Only _all is set here because the side fields already default to zero, so a new
            // Padding is zero on every side.
            _all = 0;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Padding"/> class.
        /// </summary>
        /// <param name="all">The padding for all.</param>
        public Padding(int all)
        {
            // Goes through the All setter so that all four sides get the same value.
            this.All = all;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Padding"/> class.
        /// </summary>
        /// <param name="left">The padding for left.</param>
        /// <param name="right">The padding for right.</param>
        /// <param name="top">The padding for top.</param>
        /// <param name="bottom">The padding for bottom.</param>
        public Padding(int left, int right, int top, int bottom)
        {
            // Each side setter clears All to 0, so All reads 0 after this constructor even when
            // the sides are equal. For example, new Padding(5, 5, 5, 5).All is 0, while new
            // Padding(5).All is 5.
            this.Left = left;
            this.Right = right;
            this.Top = top;
            this.Bottom = bottom;
        }
        #endregion
        #region props
        /// <summary>
        /// Gets or sets the padding for all.
        /// </summary>
        /// <value>
        /// All.
        /// </value>
        public int All
        {
            get { return _all; }
            // All keeps its value only until a single side is changed afterwards.
            set
            {
                _all = value;
                _left = value;
                _right = value;
                _top = value;
                _bottom = value;

            }
        }
        /// <summary>
        /// Gets or sets the padding for left.
        /// </summary>
        /// <value>
        /// Left.
        /// </value>
        public int Left
        {
            get
            {
                return _left;
            }
            set
            {
                // Changing one side clears All to 0 because the sides may no longer be equal. The
                // other sides keep their values.
                _left = value;
                _all = 0;
            }
        }
        /// <summary>
        /// Gets or sets the padding for right.
        /// </summary>
        /// <value>
        /// Right.
        /// </value>
        public int Right
        {
            get
            {
                return _right;
            }
            set
            {
                _right = value;
                _all = 0;
            }
        }
        /// <summary>
        /// Gets or sets the padding for top.
        /// </summary>
        /// <value>
        /// Top.
        /// </value>
        public int Top
        {
            get
            {
                return _top;
            }
            set
            {
                _top = value;
                _all = 0;
            }
        }
        /// <summary>
        /// Gets or sets the padding for bottom.
        /// </summary>
        /// <value>
        /// Bottom.
        /// </value>
        public int Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                _bottom = value;
                _all = 0;
            }
        }
        /// <summary>
        /// Gets the sum of left and right paddings.
        /// </summary>
        /// <value>
        /// Horizontal.
        /// </value>
        public int Horizontal
        {
            get
            {
                // For example, Left 3 and Right 4 give 7.
                return this.Right + this.Left;
            }
        }
        /// <summary>
        /// Gets the sum of top and bottom paddings.
        /// </summary>
        /// <value>
        /// Vertical.
        /// </value>
        public int Vertical
        {
            get
            {
                return this.Top + this.Bottom;
            }
        }
        #endregion
        #region methods
        /// <summary>
        /// Makes a truly distinct copy of this Padding object.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // All five fields are ints, so the memberwise copy shares no state with the original.
            return this.MemberwiseClone();
        }
        #endregion
    }
}
