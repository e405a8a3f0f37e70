namespace GalnoRas.Parser.Formatters.Plain
{
    /// <summary>
    /// PlainTableFrameEdge: Edge frame settings.
    /// </summary>
    public sealed class PlainTableFrameEdge
    {
        /// <summary>
        /// Symbols for straight-through junctions and for runs of horizontal edges.
        /// </summary>
        private char vertical;
        private char horizontal;

        /// <summary>
        /// PlainTableFrameEdge constructor.
        /// </summary>
        /// <param name="vertical">Symbol for vertical edges.</param>
        /// <param name="horizontal">Symbol for horizontal edges.</param>
        public PlainTableFrameEdge(char vertical, char horizontal)
        {
            this.Vertical = vertical;
            this.Horizontal = horizontal;
        }
        /// <summary>
        /// Simple frame edge settings.
        /// </summary>
        public static readonly PlainTableFrameEdge Simple = new PlainTableFrameEdge('|', '-');
        /// <summary>
        /// ASCII frame edge settings.
        /// </summary>
        public static readonly PlainTableFrameEdge ASCII = new PlainTableFrameEdge('│', '─');

        /// <summary>
        /// Symbol for vertical edges.
        /// </summary>
        public char Vertical
        {
            get { return this.vertical; }
            private set { this.vertical = value; }
        }
        /// <summary>
        /// Symbol for horizontal edges.
        /// </summary>
        public char Horizontal
        {
            get { return this.horizontal; }
            private set { this.horizontal = value; }
        }

        /// <summary>
        /// Returns symbol for the intersection of edges.
        /// </summary>
        /// <param name="left">Left edge.</param>
        /// <param name="top">Top edge.</param>
        /// <param name="right">Right edge.</param>
        /// <param name="bottom">Bottom edge.</param>
        /// <returns>Symbol for the intersection edges.
        /// If edges are not exists - '\0'.</returns>
        public char CheckEdge(bool left, bool top, bool right, bool bottom)
        {
            char result;
            // Matches only a pure straight line (two opposite directions); anything else returns
            // '\0' so the caller substitutes a space.
            bool isEdge =
                CheckVerticalEdge(left, top, right, bottom, out result)
                || CheckHorizontalEdge(left, top, right, bottom, out result);
            return !isEdge ? '\0' : result;
        }

        //│
        private bool CheckVerticalEdge(bool left, bool top, bool right, bool bottom, out char result)
        {
            // Example: top and bottom set, left and right clear, gives Vertical.
            result = top && bottom && !left && !right ? Vertical : '\0';
            return result != '\0';
        }

        //─
        private bool CheckHorizontalEdge(bool left, bool top, bool right, bool bottom, out char result)
        {
            result = left && right && !top && !bottom ? Horizontal : '\0';
            return result != '\0';
        }
    }
}
