/*
 * Groups the header/footer sections of one worksheet under one OfficeHeaderFooterType and links
 * back to that worksheet. The worksheet and type are stored first and the sections collection is
 * created last with this instance, so whatever that collection builds from it can already read
 * Worksheet and HeaderFooterType. All three values are fixed by the constructor and only read
 * afterwards.
 */
using System.Runtime.InteropServices;
using Aspose.Cells.Drawing;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Watermarks;
using Aspose.Cells;
using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
    /// <summary>
    /// Page header/footer abstraction.
    /// </summary>
    [ComVisible(false)]
    public class SpreadsheetHeaderFooter
    {
        /// <summary>
        /// Selects which PageSetup header or footer methods the sections call; for example
        /// HeaderEven reaches GetEvenHeader and SetEvenHeader.
        /// </summary>
        private OfficeHeaderFooterType headerFooterType;
        private SpreadsheetHeaderFooterSectionCollection sections;
        private SpreadsheetWorksheet worksheet;

        internal SpreadsheetHeaderFooter(SpreadsheetWorksheet worksheet, OfficeHeaderFooterType type)
        {
            this.SetWorksheet(worksheet);
            this.SetHeaderFooterType(type);
            this.SetSections(new SpreadsheetHeaderFooterSectionCollection(this));
        }

        /// <summary>
        /// Retrieves type of this object.
        /// </summary>
        /// <value>headers and footers types.</value>
        public OfficeHeaderFooterType HeaderFooterType
		{
			get { return this.headerFooterType; }
		}

        private void SetHeaderFooterType(OfficeHeaderFooterType value)
        {
            this.headerFooterType = value;
        }

        /// <summary>
        /// Retrieves collection of sections.
        /// </summary>
        /// <value>sections.</value>
		public SpreadsheetHeaderFooterSectionCollection Sections
		{
			get { return this.sections; }
		}

        private void SetSections(SpreadsheetHeaderFooterSectionCollection value)
        {
            this.sections = value;
        }

        /// <summary>
        ///  Retrieves parent worksheet.
        /// </summary>
        /// <value>parent worksheet.</value>
		public SpreadsheetWorksheet Worksheet
		{
			get { return this.worksheet; }
		}

        private void SetWorksheet(SpreadsheetWorksheet value)
        {
            this.worksheet = value;
        }
    }
}
