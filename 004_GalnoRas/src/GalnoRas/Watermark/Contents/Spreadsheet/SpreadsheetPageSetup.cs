/*
 * Reports a worksheet's page size and margins in points. The size is fixed once in the
 * constructor: standard paper sizes come from PaperSizeMapper, and custom paper takes PaperWidth
 * and PaperHeight from the page setup. The margins are read from the live page setup on every call
 * and converted from inches to points.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

using Aspose.Cells;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
    [ComVisible(false)]
    public class SpreadsheetPageSetup
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DoublePoint _size;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PageSetup _pageSetup;

        internal SpreadsheetPageSetup(PageSetup pageSetupArg)
        {
            SetPageSetup(pageSetupArg);

            // Because the size is computed here only once, later changes to paper size or
            // orientation do not reach Width and Height, while the margins still do.
            if (pageSetupArg.PaperSize != PaperSizeType.Custom)
            {
                _size = PaperSizeMapper.GetSize(pageSetupArg.PaperSize);

                if (pageSetupArg.Orientation == PageOrientationType.Landscape)
                {
                    _size = new DoublePoint(_size.GetX(), _size.GetY());
                }
            }
            else
            {
                _size = new DoublePoint(pageSetupArg.PaperWidth, pageSetupArg.PaperHeight);
            }
        }

        public double Width
        {
            // Width is the stored point's second component and Height its first.
            get { return _size.GetY(); }
        }

        public double Height
        {
            get { return _size.GetX(); }
        }

        public double LeftMargin
        {
            // Each margin getter converts the page setup's current inch value to points at call
            // time.
            get { return UnitConverter6.InchesToPoints(GetPageSetup().LeftMarginInch); }
        }

        public double RightMargin
        {
            get { return UnitConverter6.InchesToPoints(GetPageSetup().RightMarginInch); }
        }

        public double TopMargin
        {
            get { return UnitConverter6.InchesToPoints(GetPageSetup().TopMarginInch); }
        }

        public double BottomMargin
        {
            get { return UnitConverter6.InchesToPoints(GetPageSetup().BottomMarginInch); }
        }

        /// <summary>
        /// Gives internal callers the native page setup object that the margins are read from.
        /// </summary>
        internal PageSetup GetPageSetup()
        {
            return _pageSetup;
        }

        private void SetPageSetup(PageSetup pageSetup)
        {
            _pageSetup = pageSetup;
        }
    }
}
