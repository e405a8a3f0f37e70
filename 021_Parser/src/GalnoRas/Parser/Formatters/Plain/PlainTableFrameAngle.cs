namespace GalnoRas.Parser.Formatters.Plain
{
    /// <summary>
    /// PlainTableFrameAngle: Angle frame settings.
    /// </summary>
    public sealed class PlainTableFrameAngle
    {
        /// <summary>
        /// Symbols for junctions where exactly two perpendicular lines meet.
        /// </summary>
        private char topLeft;
        private char topRight;
        private char bottomLeft;
        private char bottomRight;

        /// <summary>
        /// PlainTableFrameAngle constructor.
        /// </summary>
        /// <param name="topLeft">Symbol for top left angle.</param>
        /// <param name="topRight">Symbol for top right angle.</param>
        /// <param name="bottomLeft">Symbol for bottom left angle.</param>
        /// <param name="bottomRight">Symbol for bottom right angle.</param>
        public PlainTableFrameAngle(char topLeft, char topRight, char bottomLeft, char bottomRight)
        {
            this.TopLeft = topLeft;
            this.TopRight = topRight;
            this.BottomLeft = bottomLeft;
            this.BottomRight = bottomRight;
        }

        /// <summary>
        /// Simple frame angle settings.
        /// </summary>
        public static readonly PlainTableFrameAngle Simple = new PlainTableFrameAngle('+', '+', '+', '+');
        /// <summary>
        /// ASCII frame angle settings.
        /// </summary>
        public static readonly PlainTableFrameAngle ASCII = new PlainTableFrameAngle('┌', '┐', '└', '┘');

        /// <summary>
        /// Symbol for top left angle.
        /// </summary>
        public char TopLeft
        {
            get { return this.topLeft; }
            private set { this.topLeft = value; }
        }
        /// <summary>
        /// Symbol for top right angle.
        /// </summary>
        public char TopRight
        {
            get { return this.topRight; }
            private set { this.topRight = value; }
        }
        /// <summary>
        /// Symbol for bottom left angle.
        /// </summary>
        public char BottomLeft
        {
            get { return this.bottomLeft; }
            private set { this.bottomLeft = value; }
        }
        /// <summary>
        /// Symbol for bottom right angle.
        /// </summary>
        public char BottomRight
        {
            get { return this.bottomRight; }
            private set { this.bottomRight = value; }
        }

        /// <summary>
        /// Returns symbol for the intersection edges.
        /// </summary>
        /// <param name="left">Left edge.</param>
        /// <param name="top">Top edge.</param>
        /// <param name="right">Right edge.</param>
        /// <param name="bottom">Bottom edge.</param>
        /// <returns>Symbol for the intersection edges.
        /// If edges are not angled - '\0'.</returns>
        public char CheckAngle(bool left, bool top, bool right, bool bottom)
        {
            char result;
            // Short-circuit stops at the first match; the four patterns are mutually exclusive, so
            // the order only affects speed.
            bool isAngle =
                this.CheckTopLeft(left, top, right, bottom, out result)
                || this.CheckTopRight(left, top, right, bottom, out result)
                || this.CheckBottomLeft(left, top, right, bottom, out result)
                || this.CheckBottomRight(left, top, right, bottom, out result);
            // '\0' tells PlainTableFrame.GetCross to fall through to straight edges.
            return !isAngle ? '\0' : result;
        }

        //┌
        private bool CheckTopLeft(bool left, bool top, bool right, bool bottom, out char result)
        {
            // A corner requires exactly two directions set; a '\0' symbol configured here would
            // read as no match.
            result = right && bottom && !left && !top ? TopLeft : '\0';
            return result != '\0';
        }

        //┐
        private bool CheckTopRight(bool left, bool top, bool right, bool bottom, out char result)
        {
            result = left && bottom && !right && !top ? TopRight : '\0';
            return result != '\0';
        }

        //└
        private bool CheckBottomLeft(bool left, bool top, bool right, bool bottom, out char result)
        {
            result = top && right && !left && !bottom ? BottomLeft : '\0';
            return result != '\0';
        }

        //┘
        private bool CheckBottomRight(bool left, bool top, bool right, bool bottom, out char result)
        {
            result = left && top && !right && !bottom ? BottomRight : '\0';
            return result != '\0';
        }
    }
}
