using System;

namespace GalnoRas.Parser.Legacy.Formatters.Plain
{
    /// <summary>
    /// Represents configuration of plain text table frame
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PlainTableFrameConfig
    {
        /// <summary>
        /// Creates an instance of <see cref="PlainTableFrameConfig" /> class.
        /// </summary>
        /// <param name="horizontalLines">is horizontal lines enabled</param>
        /// <param name="verticalLines">is vertical lines enabled</param>
        /// <param name="crossPoints">is cross points enabled</param>
        /// <param name="cellBorders">is cell borders enabled</param>
        public PlainTableFrameConfig(bool horizontalLines, bool verticalLines, bool crossPoints, bool cellBorders)
        {
            // The order in which the flags are set has no effect; each setter only stores its
            // value.
            this.SetHorizontalLines(horizontalLines);
            this.SetVerticalLines(verticalLines);
            this.SetCrossPoints(crossPoints);
            this.SetCellBorders(cellBorders);
        }

        /// <summary>
        /// Gets a value indicating whether is horizontal lines enabled.
        /// </summary>
        /// <value>true if is horizontal lines enabled</value>
        public bool IsHorizontalLinesEnabled
        {
            get
            {
                // When this is false, no separator lines are drawn between rows, including the
                // closing line.
                return this.horizontalLines;
            }
        }

        private void SetHorizontalLines(bool value)
        {
            this.horizontalLines = value;
        }

        /// <summary>
        /// Gets a value indicating whether is vertical lines enabled.
        /// </summary>
        /// <value>true if is vertical lines enabled</value>
        public bool IsVerticalLinesEnabled
        {
            get
            {
                return this.verticalLines;
            }
        }

        private void SetVerticalLines(bool value)
        {
            this.verticalLines = value;
        }

        /// <summary>
        /// Gets a value indicating whether is cross points enabled.
        /// </summary>
        /// <value>true if is cross points enabled</value>
        public bool IsCrossPointsEnabled
        {
            get
            {
                // Turning this on adds outer verticals, crossing symbols and padding on both sides
                // of the outer cells.
                return this.crossPoints;
            }
        }

        private void SetCrossPoints(bool value)
        {
            this.crossPoints = value;
        }

        /// <summary>
        /// Gets a value indicating whether is cell borders enabled.
        /// </summary>
        /// <value>true if is cell borders enabled</value>
        public bool IsCellBordersEnabled
        {
            get
            {
                // When this is false, border presence comes only from whether neighbouring cells
                // exist, and the cells' own border flags are ignored.
                return this.cellBorders;
            }
        }

        private void SetCellBorders(bool value)
        {
            this.cellBorders = value;
        }

        /// <summary>
        /// Represents test texture.
        /// </summary>
        public static readonly PlainTableFrameConfig Simple = new PlainTableFrameConfig(false, true, false, false);

        private bool horizontalLines;

        private bool verticalLines;

        private bool crossPoints;

        private bool cellBorders;
    }
}
