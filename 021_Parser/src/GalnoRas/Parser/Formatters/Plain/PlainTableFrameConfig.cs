namespace GalnoRas.Parser.Formatters.Plain
{
    /// <summary>
    /// PlainTableFrameConfig: table frame configuration.
    /// </summary>
    public sealed class PlainTableFrameConfig
    {
        /// <summary>
        /// Only cellBordersEnable is read by the shown frame code; the other three are carried for
        /// the formatter.
        /// </summary>
        private bool horizontalLinesEnable;
        private bool verticalLinesEnable;
        private bool crossPointsEnable;
        private bool cellBordersEnable;

        /// <summary>
        /// PlainTableFrameConfig constructor.
        /// </summary>
        /// <param name="horizontalLines">Is horizontal lines mode enabled.</param>
        /// <param name="verticalLines">Is vertical lines mode enabled.</param>
        /// <param name="crossPoints">Is cross points mode enabled.</param>
        /// <param name="cellBorders">Is cell borders mode enabled.</param>
        public PlainTableFrameConfig(bool horizontalLines, bool verticalLines, bool crossPoints, bool cellBorders)
        {
            this.IsHorizontalLinesEnabled = horizontalLines;
            this.IsVerticalLinesEnabled = verticalLines;
            this.IsCrossPointsEnabled = crossPoints;
            this.IsCellBordersEnabled = cellBorders;
        }

        /// <summary>
        /// Simple table frame configuration.
        /// </summary>
        public static readonly PlainTableFrameConfig Simple = new PlainTableFrameConfig(false, true, false, false);

        /// <summary>
        /// Is horizontal lines mode enabled.
        /// </summary>
        public bool IsHorizontalLinesEnabled
        {
            get { return this.horizontalLinesEnable; }
            private set { this.horizontalLinesEnable = value; }
        }
        /// <summary>
        /// Is vertical lines mode enabled.
        /// </summary>
        public bool IsVerticalLinesEnabled
        {
            get { return this.verticalLinesEnable; }
            private set { this.verticalLinesEnable = value; }
        }
        /// <summary>
        /// Is cross points mode enabled.
        /// </summary>
        public bool IsCrossPointsEnabled
        {
            get { return this.crossPointsEnable; }
            private set { this.crossPointsEnable = value; }
        }
        /// <summary>
        /// Is cell borders mode enabled.
        /// </summary>
        public bool IsCellBordersEnabled
        {
            get { return this.cellBordersEnable; }
            private set { this.cellBordersEnable = value; }
        }
    }
}
