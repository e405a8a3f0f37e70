namespace GalnoRas.Parser.Formatters.Plain
{
    /// <summary>
    /// PlainTableFrameIntersection: intersection frame settings.
    /// </summary>
    public sealed class PlainTableFrameIntersection
    {
        /// <summary>
        /// Symbols for three-way tees and the four-way cross. Each field is named after the side
        /// the tee opens to.
        /// </summary>
        private char left;
        private char top;
        private char right;
        private char bottom;
        private char cross;

        /// <summary>
        /// PlainTableFrameIntersection constructor.
        /// </summary>
        /// <param name="left">Symbol for the left topology.</param>
        /// <param name="top">Symbol for the top topology.</param>
        /// <param name="right">Symbol for the right topology.</param>
        /// <param name="bottom">Symbol for the bottom topology.</param>
        /// <param name="cross">Symbol for cross point topology.</param>
        public PlainTableFrameIntersection(char left, char top, char right, char bottom, char cross)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
            this.Cross = cross;
        }

        /// <summary>
        /// Simple frame intersection settings.
        /// </summary>
        public static readonly PlainTableFrameIntersection Simple = new PlainTableFrameIntersection('+', '+', '+', '+', '+');
        /// <summary>
        /// ASCII frame intersection settings.
        /// </summary>
        public static readonly PlainTableFrameIntersection ASCII = new PlainTableFrameIntersection('├', '┬', '┤', '┴', '┼');

        /// <summary>
        /// Symbol for the left topology.
        /// </summary>
        public char Left
        {
            get { return this.left; }
            private set { this.left = value; }
        }
        /// <summary>
        /// Symbol for the top topology.
        /// </summary>
        public char Top
        {
            get { return this.top; }
            private set { this.top = value; }
        }
        /// <summary>
        /// Symbol for the right topology.
        /// </summary>
        public char Right
        {
            get { return this.right; }
            private set { this.right = value; }
        }
        /// <summary>
        /// Symbol for the bottom topology.
        /// </summary>
        public char Bottom
        {
            get { return this.bottom; }
            private set { this.bottom = value; }
        }
        /// <summary>
        /// Symbol for cross point topology.
        /// </summary>
        public char Cross
        {
            get { return this.cross; }
            private set { this.cross = value; }
        }

        /// <summary>
        /// Returns symbol for the intersection edges.
        /// </summary>
        /// <param name="left">Left edge.</param>
        /// <param name="top">Top edge.</param>
        /// <param name="right">Right edge.</param>
        /// <param name="bottom">Bottom edge.</param>
        /// <returns>Symbol for the intersection edges.
        /// If edges are not intersections - '\0'.</returns>
        public char CheckIntersection(bool left, bool top, bool right, bool bottom)
        {
            char result;
            // Cross is checked first because all four flags true would otherwise fail every tee
            // check anyway; each tee requires exactly three directions.
            bool isIntersection =
                this.CheckCrossIntersection(left, top, right, bottom, out result)
                || this.CheckIntersectionLeft(left, top, right, bottom, out result)
                || this.CheckIntersectionBottom(left, top, right, bottom, out result)
                || this.CheckIntersectionRight(left, top, right, bottom, out result)
                || this.CheckIntersectionTop(left, top, right, bottom, out result);
            return !isIntersection ? '\0' : result;
        }

        //┼
        private bool CheckCrossIntersection(bool left, bool top, bool right, bool bottom, out char result)
        {
            result = left && top && right && bottom ? Cross : '\0';
            return result != '\0';
        }

        //├
        private bool CheckIntersectionLeft(bool left, bool top, bool right, bool bottom, out char result)
        {
            // Tee with no left arm, that is top, right and bottom set, returns Left (├).
            result = !top || !bottom || !right || left ? '\0' : Left;
            return result != '\0';
        }

        //┬
        private bool CheckIntersectionBottom(bool left, bool top, bool right, bool bottom, out char result)
        {
            // Method named Bottom but returns Top (┬): left, right and bottom set, top clear.
            result = !left || !bottom || !right || top ? '\0' : Top;
            return result != '\0';
        }

        //┤
        private bool CheckIntersectionRight(bool left, bool top, bool right, bool bottom, out char result)
        {
            result = !left || !top || !bottom || right ? '\0' : Right;
            return result != '\0';
        }

        //┴
        private bool CheckIntersectionTop(bool left, bool top, bool right, bool bottom, out char result)
        {
            // Method named Top but returns Bottom (┴): left, top and right set, bottom clear.
            result = !left || !top || !right || bottom ? '\0' : Bottom;
            return result != '\0';
        }
    }
}
