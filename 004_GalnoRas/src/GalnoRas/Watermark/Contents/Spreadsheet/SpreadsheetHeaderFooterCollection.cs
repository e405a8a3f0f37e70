using System;

using System.Runtime.InteropServices;
using Aspose.Cells.Drawing;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Watermarks;
using Aspose.Cells;
using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
	/// <summary>
    /// Represents the collection of the Header/Footer elements.
    /// </summary>
	[ComVisible(false)]
    public class SpreadsheetHeaderFooterCollection : ReadOnlyListBase<SpreadsheetHeaderFooter>
	{
        internal SpreadsheetHeaderFooterCollection(SpreadsheetWorksheet sheet)
		{
            // One entry is inserted per type, from HeaderPrimary to FooterFirst, at the type's
            // integer value. This relies on those enum values starting at 0 and being consecutive;
            // otherwise Insert throws or the indexer returns the wrong entry.
            for (var type = OfficeHeaderFooterType.HeaderPrimary; type <= OfficeHeaderFooterType.FooterFirst; type++)
            {
                this.GetItems().Insert((int)type, new SpreadsheetHeaderFooter(sheet, type));
            }
		}

		/// <summary>
        /// Gets header/footer with the row specified.
        /// </summary>
        /// <param name="headerFooterType">Type of header/footer.</param>
		public SpreadsheetHeaderFooter this[OfficeHeaderFooterType headerFooterType]
		{
			get { return base[(int) headerFooterType]; }
		}
	}
}
