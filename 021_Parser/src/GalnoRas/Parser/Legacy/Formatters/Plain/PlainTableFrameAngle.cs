using System;

namespace GalnoRas.Parser.Legacy.Formatters.Plain
{
    /// <summary>
    /// Represents angle of plain text table frame
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PlainTableFrameAngle
    {
        /// <summary>
        /// Creates an instance of <see cref="PlainTableFrameAngle" /> class.
        /// </summary>
        /// <param name="topLeft">Top left symbol</param>
        /// <param name="topRight">Top right symbol</param>
        /// <param name="bottomLeft">Bottom left symbol</param>
        /// <param name="bottomRight">Bottom right symbol</param>
        public PlainTableFrameAngle(char topLeft, char topRight, char bottomLeft, char bottomRight)
        {
            this.SetTopLeft(topLeft);
            this.SetTopRight(topRight);
            this.SetBottomLeft(bottomLeft);
            this.SetBottomRight(bottomRight);
        }

        /// <summary>
        /// Gets top left symbol.
        /// </summary>
        /// <value>symbol</value>
        public char TopLeft
        {
            get
            {
                return this.topLeft;
            }
        }

        private void SetTopLeft(char value)
        {
            this.topLeft = value;
        }

        /// <summary>
        /// Gets top right symbol.
        /// </summary>
        /// <value>symbol</value>
        public char TopRight
        {
            get
            {
                return this.topRight;
            }
        }

        private void SetTopRight(char value)
        {
            this.topRight = value;
        }

        /// <summary>
        /// Gets bottom left symbol.
        /// </summary>
        /// <value>symbol</value>
        public char BottomLeft
        {
            get
            {
                return this.bottomLeft;
            }
        }

        private void SetBottomLeft(char value)
        {
            this.bottomLeft = value;
        }

        /// <summary>
        /// Gets bottom right symbol.
        /// </summary>
        /// <value>symbol</value>
        public char BottomRight
        {
            get
            {
                return this.bottomRight;
            }
        }

        private void SetBottomRight(char value)
        {
            this.bottomRight = value;
        }

        /// <summary>
        /// Check angle pattern.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="top">The top.</param>
        /// <param name="right">The right.</param>
        /// <param name="bottom">The bottom.</param>
        public char CheckAngle(bool left, bool top, bool right, bool bottom)
        {
            char toReturn;
            // Only one pattern can match, since each requires exactly two lines set and the other
            // two clear; a zero result lets the caller try the edges.
            if (!this.TryTopLeft(left, top, right, bottom, out toReturn) && !this.TryTopRight(left, top, right, bottom, out toReturn) && !this.TryBottomLeft(left, top, right, bottom, out toReturn) && !this.TryBottomRight(left, top, right, bottom, out toReturn))
            {
                return '\0';
            }
            return toReturn;
        }

        private bool TryTopLeft(bool left, bool top, bool right, bool bottom, out char symbol)
        {
            bool hasLines = right && bottom;
            bool hasNoLines = !left && !top;
            // A zero symbol would be read as "no match", so a corner configured as zero falls
            // through to the next pattern.
            symbol = ((hasLines && hasNoLines) ? this.TopLeft : '\0');
            return symbol != '\0';
        }

        private bool TryTopRight(bool left, bool top, bool right, bool bottom, out char symbol)
        {
            bool hasLines = left && bottom;
            bool hasNoLines = !top && !right;
            symbol = ((hasLines && hasNoLines) ? this.TopRight : '\0');
            return symbol != '\0';
        }

        private bool TryBottomLeft(bool left, bool top, bool right, bool bottom, out char symbol)
        {
            bool hasLines = top && right;
            bool hasNoLines = !left && !bottom;
            symbol = ((hasLines && hasNoLines) ? this.BottomLeft : '\0');
            return symbol != '\0';
        }

        private bool TryBottomRight(bool left, bool top, bool right, bool bottom, out char symbol)
        {
            bool hasLines = left && top;
            bool hasNoLines = !right && !bottom;
            symbol = ((hasLines && hasNoLines) ? this.BottomRight : '\0');
            return symbol != '\0';
        }

        /// <summary>
        /// Represents test texture.
        /// </summary>
        public static readonly PlainTableFrameAngle Simple = new PlainTableFrameAngle('+', '+', '+', '+');

        /// <summary>
        /// Represents ASCII texture.
        /// </summary>
        public static readonly PlainTableFrameAngle ASCII = new PlainTableFrameAngle('┌', '┐', '└', '┘');

        private char topLeft;

        private char topRight;

        private char bottomLeft;

        private char bottomRight;
    }
}
