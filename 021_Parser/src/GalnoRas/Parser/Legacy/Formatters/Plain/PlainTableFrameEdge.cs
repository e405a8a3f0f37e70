using System;

namespace GalnoRas.Parser.Legacy.Formatters.Plain
{
    /// <summary>
    /// Represents edges of plain text table frame.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PlainTableFrameEdge
    {
        /// <summary>
        /// Creates an instance of <see cref="PlainTableFrameEdge" /> class.
        /// </summary>
        /// <param name="vertical">Vertical symbol</param>
        /// <param name="horizontal">Horizontal symbol</param>
        public PlainTableFrameEdge(char vertical, char horizontal)
        {
            this.SetVertical(vertical);
            this.SetHorizontal(horizontal);
        }

        /// <summary>
        /// Gets vertical symbol.
        /// </summary>
        /// <value>symbol</value>
        public char Vertical
        {
            get
            {
                return this.vertical;
            }
        }

        private void SetVertical(char value)
        {
            this.vertical = value;
        }

        /// <summary>
        /// Gets horizontal symbol.
        /// </summary>
        /// <value>symbol</value>
        public char Horizontal
        {
            get
            {
                return this.horizontal;
            }
        }

        private void SetHorizontal(char value)
        {
            this.horizontal = value;
        }

        /// <summary>
        /// Checks edge pattern.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="top">The top.</param>
        /// <param name="right">The right.</param>
        /// <param name="bottom">The bottom.</param>
        /// <returns>symbol</returns>
        public char CheckEdge(bool left, bool top, bool right, bool bottom)
        {
            char toReturn;
            // Straight edges are tried only after intersections and corners have failed to match.
            if (!this.TryVertical(left, top, right, bottom, out toReturn) && !this.TryHorizontal(left, top, right, bottom, out toReturn))
            {
                return '\0';
            }
            return toReturn;
        }

        private bool TryVertical(bool left, bool top, bool right, bool bottom, out char symbol)
        {
            // A vertical requires lines above and below and none to either side, so it never takes
            // the place of a crossing.
            bool hasLines = top && bottom;
            bool hasNoLines = !left && !right;
            symbol = ((hasLines && hasNoLines) ? this.Vertical : '\0');
            return symbol != '\0';
        }

        private bool TryHorizontal(bool left, bool top, bool right, bool bottom, out char symbol)
        {
            bool hasLines = left && right;
            bool hasNoLines = !top && !bottom;
            // As with the other patterns, a zero symbol counts as no match.
            symbol = ((hasLines && hasNoLines) ? this.Horizontal : '\0');
            return symbol != '\0';
        }

        /// <summary>
        /// Represents test edges.
        /// </summary>
        public static readonly PlainTableFrameEdge Simple = new PlainTableFrameEdge('|', '-');

        /// <summary>
        /// Represents ASCII edges.
        /// </summary>
        public static readonly PlainTableFrameEdge ASCII = new PlainTableFrameEdge('│', '─');

        private char vertical;

        private char horizontal;
    }
}
