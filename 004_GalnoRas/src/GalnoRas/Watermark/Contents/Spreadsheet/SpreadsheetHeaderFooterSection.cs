/*
 * Reads and writes one section of a worksheet header or footer, its script text and its picture,
 * directly on the native Aspose.Cells PageSetup. The parent's OfficeHeaderFooterType chooses the
 * PageSetup method pair, while the integer value of SectionType is the section index passed to
 * each call. The Image property wraps the stored picture lazily and keeps a two-way link: a new
 * image is registered with this section after the old one is released. The Script and Image
 * setters call EvaluationLimits.ValidatePartChange before changing anything.
 */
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
    /// Header/footer section.
    /// </summary>
    [ComVisible(false)]
    public class SpreadsheetHeaderFooterSection
    {
        /// <summary>
        /// Cached at construction from the parent's native worksheet, so the parent must already
        /// hold its worksheet when the section is created.
        /// </summary>
        private readonly PageSetup setup;
        /// <summary>
        /// Wrapper for the picture; null until a read finds picture data or until one is assigned.
        /// </summary>
        private SpreadsheetWatermarkableImage image;
        private SpreadsheetHeaderFooterSectionType sectionType;
        private SpreadsheetHeaderFooter headerFooter;
        internal SpreadsheetHeaderFooterSection(SpreadsheetHeaderFooter headerFooter,
                                                SpreadsheetHeaderFooterSectionType type)
        {
            // Both fields are set before setup is read, because that read goes through
            // HeaderFooter.Worksheet.
            this.SetSectionType(type);
            this.SetHeaderFooter(headerFooter);
            this.setup = this.HeaderFooter.Worksheet.GetNativeWorksheet().PageSetup;
        }

        /// <summary>
        /// Retrieves type of this object.
        /// </summary>
        /// <value>section type.</value>
        public SpreadsheetHeaderFooterSectionType SectionType
		{
			get { return this.sectionType; }
		}

        private void SetSectionType(SpreadsheetHeaderFooterSectionType value)
        {
            this.sectionType = value;
        }

        /// <summary>
        /// Retrieves parent header/footer.
        /// </summary>
        /// <value>parent header/footer.</value>
		public SpreadsheetHeaderFooter HeaderFooter
		{
			get { return this.headerFooter; }
		}

        private void SetHeaderFooter(SpreadsheetHeaderFooter value)
        {
            this.headerFooter = value;
        }

		/// <summary>
		/// Gets or sets the script.
		/// </summary>
		/// <value>script.</value>
		public string Script
        {
            get
            {
                // For example a FooterEven parent with a SectionType value of 1 returns
                // setup.GetEvenFooter(1).
                switch (this.HeaderFooter.HeaderFooterType)
                {
                    case OfficeHeaderFooterType.HeaderPrimary:
                        return this.setup.GetHeader(this.GetIndex());
                    case OfficeHeaderFooterType.HeaderEven:
                        return this.setup.GetEvenHeader(this.GetIndex());
                    case OfficeHeaderFooterType.HeaderFirst:
                        return this.setup.GetFirstPageHeader(this.GetIndex());
                    case OfficeHeaderFooterType.FooterPrimary:
                        return this.setup.GetFooter(this.GetIndex());
                    case OfficeHeaderFooterType.FooterEven:
                        return this.setup.GetEvenFooter(this.GetIndex());
                    case OfficeHeaderFooterType.FooterFirst:
                        return this.setup.GetFirstPageFooter(this.GetIndex());
                    default:
                        // Any type outside the six handled values throws.
                        throw new InvalidOperationException();
                }
            }

            set
            {

                // The limit check runs before the switch, so if it throws the page setup is left
                // unchanged.
                EvaluationLimits.ValidatePartChange();
                switch (this.HeaderFooter.HeaderFooterType)
                {
                    case OfficeHeaderFooterType.HeaderPrimary:
                        this.setup.SetHeader(this.GetIndex(), value);
                        break;
                    case OfficeHeaderFooterType.HeaderEven:
                        this.setup.SetEvenHeader(this.GetIndex(), value);
                        break;
                    case OfficeHeaderFooterType.HeaderFirst:
                        this.setup.SetFirstPageHeader(this.GetIndex(), value);
                        break;
                    case OfficeHeaderFooterType.FooterPrimary:
                        this.setup.SetFooter(this.GetIndex(), value);
                        break;
                    case OfficeHeaderFooterType.FooterEven:
                        this.setup.SetEvenFooter(this.GetIndex(), value);
                        break;
                    case OfficeHeaderFooterType.FooterFirst:
                        this.setup.SetFirstPageFooter(this.GetIndex(), value);
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

		/// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>The image.</value>
		public SpreadsheetWatermarkableImage Image
		{
			get
			{
				// The wrapper is built only when picture data exists, so with no picture the
				// getter returns null and checks again on later reads.
				if (this.image == null && this.GetPictureData() != null)
				{
                    this.image = new SpreadsheetWatermarkableImage(this, this.HeaderFooter.Worksheet.GetContent5());
				}

				return this.image;
			}
			set
			{
				// The current image is detached from this section first, so the old wrapper no
				// longer refers to it.
				EvaluationLimits.ValidatePartChange();
				this.ReleaseImage();

				if (value == null)
				{
					// Null clears the stored picture in the page setup.
					this.SetPictureData(null);
				}
				else
				{
					// A non-null image is bound to the worksheet's content and registered with
					// this section; this setter does not write picture bytes itself.
					value.AttachContent(HeaderFooter.Worksheet.GetContent5());
					value.AddHeaderFooterSection(this);
				}

				this.image = value;
			}
		}

        internal byte[] GetPictureData()
        {
            // The three position flags come from the parent type and the index from SectionType; a
            // missing picture gives null.
            var pic = setup.GetPicture(this.IsLeft(), this.IsCenter(), this.IsRight(), this.GetIndex());
            return pic == null ? null : pic.Data;
        }

        internal void SetPictureData(byte[] value)
        {
            this.setup.SetPicture(this.IsLeft(), this.IsCenter(), this.IsRight(), this.GetIndex(), value);
        }

        private int GetIndex() { return (int)this.SectionType; }

        internal void ReleaseImage()
        {
            if (image != null)
            {
                // Unregisters this section from the wrapper before dropping it; with no image only
                // the field is cleared.
                image.RemoveHeaderFooterSection(this);
            }
            image = null;
        }

        /// <summary>
        /// The position flags follow the parent type, not SectionType: FooterFirst gives left only,
        /// HeaderFirst gives left and right, HeaderEven gives center and right, HeaderPrimary gives
        /// right only, and FooterPrimary gives none.
        /// </summary>
        private bool IsLeft()
        {
            return this.HeaderFooter.HeaderFooterType == OfficeHeaderFooterType.HeaderFirst
                || this.HeaderFooter.HeaderFooterType == OfficeHeaderFooterType.FooterFirst;
        }

        private bool IsCenter()
        {
            return this.HeaderFooter.HeaderFooterType == OfficeHeaderFooterType.HeaderEven
                || this.HeaderFooter.HeaderFooterType == OfficeHeaderFooterType.FooterEven;
        }

        private bool IsRight()
        {
            return this.HeaderFooter.HeaderFooterType == OfficeHeaderFooterType.HeaderPrimary
                || this.HeaderFooter.HeaderFooterType == OfficeHeaderFooterType.HeaderEven
                || this.HeaderFooter.HeaderFooterType == OfficeHeaderFooterType.HeaderFirst;
        }
    }
}
