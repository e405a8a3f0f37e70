/*
 * Collects stamp definitions and applies them all to a PDF stream. The Add methods parse anchor
 * and colour text straight away, so bad input throws when a stamp is added rather than when it is
 * applied. ApplyToPdf first groups the document's pages into runs of equal trim-box size, then
 * expands every stored MFStamp into library stamps for those runs and saves the stamped document
 * back into the same stream.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DraneZo;
using DraneZo.Facades;
using MFiles.ComplianceKit.Resources;
using Color = System.Drawing.Color;
using Rectangle = DraneZo.Rectangle;

namespace MFiles.DocUtils
{
	internal class MFStamps
	{
		/// <summary>
		/// Comparing floating point values is not straightforward. This value determines how close
		/// a compared number needs to be to another number in order to be regarded as equal.
		/// </summary>
		private const double SizeComparisonDelta = 0.0000001;

		/// <summary>
		/// Kept in insertion order; stamps reach the PDF in this order.
		/// </summary>
		private readonly List<MFStamp> m_stamps = new List<MFStamp>(); 

		internal bool HasStamps
		{
			get { return this.m_stamps.Count > 0; }
		}

		internal void AddStampEx(string text, string horizontalAnchor, float x, string verticalAnchor, float y, float rotation, string fontName, int fontSize, string fontColor, string pages, bool onBackground, int opacity = 100)
		{
			this.m_stamps.Add(new MFStamp()
			{
				Type = MFStamp.StampType.Text,
				Text = text,
				XAnchor = MFStamp.ParseHorizontalAnchor(horizontalAnchor),
				X = x,
				YAnchor = MFStamp.ParseVerticalAnchor(verticalAnchor),
				Y = y,
				Rotation = rotation,
				FontName = fontName,
				FontSize = fontSize,
				FontColor = ParseColor(fontColor),
				Pages = pages,
				OnBackground = onBackground,
				Opacity = opacity
			});
		}

		internal void AddPageNumber(string format, string horizontalAnchor, float x, string verticalAnchor, float y, float rotation, string fontName, int fontSize, string fontColor, string pages, bool onBackground, int opacity = 100)
		{
			this.m_stamps.Add(new MFStamp()
			{
				Type = MFStamp.StampType.PageNumber,
				Format = format,
				XAnchor = MFStamp.ParseHorizontalAnchor(horizontalAnchor),
				X = x,
				YAnchor = MFStamp.ParseVerticalAnchor(verticalAnchor),
				Y = y,
				Rotation = rotation,
				FontName = fontName,
				FontSize = fontSize,
				FontColor = ParseColor(fontColor),
				Pages = pages,
				OnBackground = onBackground,
				Opacity = opacity
			});
		}

		public void AddImageStampEx(string imgPath, string horizontalAnchor, float x, string verticalAnchor, float y, float rotation, string pages, bool onBackground, int opacity = 100)
		{
			m_stamps.Add(new MFStamp()
			{
				Type = MFStamp.StampType.Image,
				ImagePath = imgPath,
				XAnchor = MFStamp.ParseHorizontalAnchor(horizontalAnchor),
				X = x,
				YAnchor = MFStamp.ParseVerticalAnchor(verticalAnchor),
				Y = y,
				Rotation = rotation,
				Pages = pages,
				OnBackground = onBackground,
				Opacity = opacity
			});
		}

		/// <summary>
		/// CollectPageRangeDimensions opens the stream for measuring before BindPdf binds it; Save
		/// writes the stamped result to the same stream.
		/// </summary>
		internal void ApplyToPdf(Stream pdfStream)
		{
			List<PageRangeDimensions> pageRangeDimensions = CollectPageRangeDimensions(pdfStream);

			using (PdfFileStamp fileStamp = new PdfFileStamp())
			{
				fileStamp.BindPdf(pdfStream);

				// Get a stamp for each page range.
				// Each stamp should be new, as the MFStamp builds each stamp using the current page dimensions.
				var stamps = from mfstamp in m_stamps
							 from stamp in mfstamp.ToStamps(pageRangeDimensions)
							 select stamp;

				// The query is lazy, so each MFStamp's ToStamps runs here as the loop pulls
				// stamps.
				foreach (var stamp in stamps)
				{
					fileStamp.AddStamp(stamp);
				}

				fileStamp.KeepSecurity = true;
				fileStamp.Save(pdfStream);
			}
		}

		/// <summary>
		/// Consecutive pages with the same trim-box size share one run: sizes A, A, B, A give runs
		/// 1-2, 3 and 4. The 0-by-0 starting run makes a first page of nonzero size open a new run.
		/// </summary>
		private List<PageRangeDimensions> CollectPageRangeDimensions(Stream pdfStream)
		{
			var pageRangeDimensions = new List<PageRangeDimensions>();
			using(Document pdfDoc = new Document(pdfStream))
			{
				var currentDimensions = new PageRangeDimensions {
					FirstPage = -1,
					LastPage = -1,
					Height = 0,
					Width = 0
				};
				foreach (Page page in pdfDoc.Pages)
				{
					Rectangle pageRect = page.GetPageRect(true); // Trimbox
					if (!AreEqual(pageRect.Width, currentDimensions.Width) || !AreEqual(pageRect.Height, currentDimensions.Height))
					{
						currentDimensions = new PageRangeDimensions {
							FirstPage = page.Number,
							LastPage = page.Number,
							Height = pageRect.Height,
							Width = pageRect.Width
						};
						pageRangeDimensions.Add(currentDimensions);
					}
					else
					{
						// currentDimensions is the object already stored in the list, so raising
						// LastPage extends the stored run.
						currentDimensions.LastPage = page.Number;
					}
				}
			}
			return pageRangeDimensions;
		}

		/// <summary>
		/// Values count as equal when they differ by less than SizeComparisonDelta, so 595.0 and
		/// 595.00000001 are the same size.
		/// </summary>
		private static bool AreEqual(double left, double right)
		{
			var difference = Math.Abs(left - right);
			if (difference < SizeComparisonDelta)
				return true;
			return false;
		}

		/// <summary>
		/// ColorTranslator.FromHtml takes "#RRGGBB" and HTML colour names; any failure is rethrown
		/// with the offending text.
		/// </summary>
		private Color ParseColor(string fontColor)
		{
			try
			{
				return ColorTranslator.FromHtml(fontColor);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("The color definition '{0}' is not properly formatted. Use the format '#XXXXXX' instead.", fontColor), e);
			}
		}

		/// <summary>
		/// One run of consecutive pages sharing a size; FirstPage and LastPage are inclusive page
		/// numbers.
		/// </summary>
		internal class PageRangeDimensions
		{
			public int FirstPage;
			public int LastPage;
			public double Height;
			public double Width;
		}
	}
}
