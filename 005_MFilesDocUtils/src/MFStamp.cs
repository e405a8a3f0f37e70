/*
 * Turns one stamp description (text, page number or image, with anchors, offsets, rotation, font
 * and opacity) into library Stamp objects for a PDF. ToStamps parses the Pages string, walks it
 * against the document's runs of same-sized pages and, through GetStampForPages, builds one Stamp
 * per run of selected pages, or one per page for page numbers. Each Stamp gets its content bound
 * first, which yields its unrotated size; that size and the run's page size then give the origin
 * through the anchor rules. The static Parse methods turn configuration text into anchors for
 * callers that fill the properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DraneZo.Facades;
using MFiles.ComplianceKit.Resources;
using FontStyle = DraneZo.Facades.FontStyle;

namespace MFiles.DocUtils
{
	internal class MFStamp
	{
		/// <summary>
		/// A stamp is fully opaque unless told otherwise; GetStampForPages maps 100 to 1.0.
		/// </summary>
		public MFStamp()
		{
			Opacity = 100;
		}

		public enum StampType
		{
			Unspecified,
			Text,
			PageNumber,
			Image
		}

		/// <summary>
		/// Extensions, lower case and without the dot, that BindImageToStamp accepts; any other
		/// extension throws.
		/// </summary>
		public static readonly string[] ImageDocuments = new[] { "png", "jpg", "jpeg", "tif", "tiff", "bmp", "gif" };

		public enum HorizonalAnchor
		{
			Unspecified,
			Left,
			Center,
			Right
		}

		/// <summary>
		/// Blank text means Left; other values are trimmed and matched case-insensitively, so "
		/// Right " gives Right, and unknown words throw.
		/// </summary>
		public static HorizonalAnchor ParseHorizontalAnchor(string anchorText)
		{
			if (string.IsNullOrEmpty(anchorText)) return HorizonalAnchor.Left;

			HorizonalAnchor horizontalAnchor = HorizonalAnchor.Unspecified;
			switch (anchorText.Trim().ToLowerInvariant())
			{
				case "left": horizontalAnchor = HorizonalAnchor.Left; break;
				case "center": horizontalAnchor = HorizonalAnchor.Center; break;
				case "right": horizontalAnchor = HorizonalAnchor.Right; break;
				default: throw new ArgumentException(string.Format("Unexpected horizontal anchor {0}. Expected left, center or right.", anchorText));
			}

			return horizontalAnchor;
		}
		public enum VerticalAnchor
		{
			Unspecified,
			Top,
			Center,
			Bottom
		}

		/// <summary>
		/// Same rules as the horizontal parser, except that blank text defaults to Bottom.
		/// </summary>
		public static VerticalAnchor ParseVerticalAnchor(string anchorText)
		{
			if (string.IsNullOrEmpty(anchorText)) return VerticalAnchor.Bottom;

			VerticalAnchor verticalAnchor = VerticalAnchor.Unspecified;
			switch (anchorText.Trim().ToLowerInvariant())
			{
				case "top": verticalAnchor = VerticalAnchor.Top; break;
				case "center": verticalAnchor = VerticalAnchor.Center; break;
				case "bottom": verticalAnchor = VerticalAnchor.Bottom; break;
				default: throw new ArgumentException(string.Format("Unexpected vertical anchor {0}. Expected top, center or bottom.", anchorText));
			}

			return verticalAnchor;
		}

		public StampType Type { get; set; }
		public string Text { get; set; }
		public string Format { get; set; }
		public string ImagePath { get; set; }
		public HorizonalAnchor XAnchor { get; set; }
		public float X { get; set; }
		public VerticalAnchor YAnchor { get; set; }
		public float Y { get; set; }
		public float Rotation { get; set; }
		public string FontName { get; set; }
		public int FontSize { get; set; }
		public Color FontColor { get; set; }
		public string Pages { get; set; }
		public int Opacity { get; set; }
		public bool OnBackground { get; set; }

		/// <summary>
		/// Page numbers differ on every page, so each page needs its own Stamp instead of one
		/// shared across a run.
		/// </summary>
		private bool PageSpecificStampRequired
		{
			get { return Type == StampType.PageNumber; }
		}

		/// <summary>
		/// Expects a non-empty pageRanges in ascending order; the enumerator only moves forward, so
		/// Pages should list pages ascending. Example: pages 1-4 with runs 1-2 and 3-4 give a Text
		/// stamp for [1,2] and one for [3,4], while a PageNumber stamp gives four, one per page.
		/// </summary>
		internal List<Stamp> ToStamps(IEnumerable<MFStamps.PageRangeDimensions> pageRanges)
		{
			List<MFStamps.PageRangeDimensions> pageRangeDimensions = pageRanges.ToList();
			int[] pages = ParsePagesString(this.Pages, pageRangeDimensions);
			// The last run's LastPage is the total page count handed to page-number formats.
			int totPages = pageRangeDimensions.Last().LastPage;

			var stamps = new List<Stamp>();
			using (IEnumerator<MFStamps.PageRangeDimensions> enumerator = pageRangeDimensions.GetEnumerator())
			{
				var currentRangePages = new List<int>();
				// A sentinel run ending at -1 forces the first page to advance the enumerator to
				// the first real run.
				var currentStampDimensions = new MFStamps.PageRangeDimensions {
					FirstPage = -1,
					LastPage = -1,
					Height = -1,
					Width = -1
				};
				foreach (int pageNumber in pages)
				{
					// Generate a stamp if ...
					// .. we've accumulated any pages in this batch yet ...
					if (currentRangePages.Count > 0)
					{
						// ... and the page number exceeds the current page range
						if (pageNumber > currentStampDimensions.LastPage || PageSpecificStampRequired)
						{
							// ... there may be a new page size.
							Stamp stamp = GetStampForPages(currentStampDimensions, currentRangePages, totPages);
							stamps.Add(stamp);
							currentRangePages.Clear();
						}
					}

					// Find the dimension group which houses this page number.
					bool loopContinue = true;
					// Advance through runs until one ends at or after this page; a run that starts
					// after the page means the page falls in a gap, which throws.
					while (pageNumber > currentStampDimensions.LastPage)
					{
						loopContinue = enumerator.MoveNext();
						if (!loopContinue)
						{
							break;
						}
						else
						{
							currentStampDimensions = enumerator.Current;
							if (currentStampDimensions == null) throw new ApplicationException();
							if (pageNumber < currentStampDimensions.FirstPage)
								throw new ArgumentException(string.Format("Missing dimensions for page {0}.", pageNumber));
						}
					}
					// A page past the last run ends the loop; later pages are ignored, but pages
					// already collected are still stamped below.
					if (!loopContinue) break;

					// Nominally add the page number to the current set of pages which share dimensions and have this stamp applied.
					if (pageNumber <= currentStampDimensions.LastPage)
						currentRangePages.Add(pageNumber);
				}

				// Make a stamp for whatever page set remained after the last sample.
				if (currentRangePages.Count > 0)
				{
					Stamp stamp = GetStampForPages(currentStampDimensions, currentRangePages, totPages);
					stamps.Add(stamp);
					currentRangePages.Clear();
				}
			}

			return stamps;
		}

		/// <summary>
		/// The origin depends on the size returned when the content is bound, so binding comes
		/// before ApplyOriginToStamp.
		/// </summary>
		private Stamp GetStampForPages(MFStamps.PageRangeDimensions dimensions, IEnumerable<int> pages, int totalPageCount)
		{
			Stamp stamp = new Stamp();
			StampSize stampSize;
			int[] page_array = pages.ToArray();
			switch (this.Type)
			{
				case StampType.Text:
					stampSize = BindTextToStamp(Text, stamp);
					break;
				case StampType.PageNumber:
					// ToStamps guarantees this through PageSpecificStampRequired, which flushes
					// the batch after every page.
					if (page_array.Length != 1)
						throw new ArgumentException("Page numbering must be applied separately to each page.");
					string stampNumber = string.Format("{0}", page_array[0]);
					if (!string.IsNullOrEmpty(this.Format))
						stampNumber = string.Format(this.Format, page_array[0], totalPageCount);
					stampSize = BindTextToStamp(stampNumber, stamp);
					break;
				case StampType.Image:
					stampSize = BindImageToStamp(stamp);
					break;
				default:
					throw new ArgumentException("Unspecified stamp type.");
			}
			stamp.Rotation = Rotation;
			ApplyOriginToStamp(dimensions, stampSize, stamp);
			stamp.Pages = page_array;
			stamp.IsBackground = this.OnBackground;
			// Opacity is clamped to 0..100 and scaled to 0..1, so 150 gives 1.0 and 40 gives 0.4.
			stamp.Opacity = (float)((Opacity < 0 ? 0 : (Opacity > 100 ? 100 : Opacity)))/100;

			return stamp;
		}

		/// <summary>
		/// The returned size is the whole text block: the widest line by the summed line heights.
		/// </summary>
		private StampSize BindTextToStamp(string stampText, Stamp stamp)
		{
			FormattedText formattedText;
			float formattedTextWidth;
			float formattedTextHeight;
			GetAsFormattedText(stampText, out formattedText, out formattedTextWidth, out formattedTextHeight);
			stamp.BindLogo(formattedText);

			return new StampSize { Height = formattedTextHeight, Width = formattedTextWidth };
		}

		/// <summary>
		/// Getting formatted text from the stamp value, if there are defied CRLF's in the field value
		/// then there needs to have new line created instead of just placing the CR LF characters.
		/// </summary>
		/// <param name="stampText"></param>
		/// <param name="formattedText"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		private void GetAsFormattedText(string stampText, out FormattedText formattedText, out float width, out float height)
		{
			FontStyle fontStyle = FontStyle.Unknown;

			// Only CRLF splits lines; a lone LF stays inside its line.
			string[] lines = stampText.Split(new[] { "\r\n" }, StringSplitOptions.None);
			width = 0;
			height = 0;

			// The three built-in font names use the FontStyle overload; any other name is passed
			// through as a font name.
			bool coreFont = TryGetDorroNixFont(FontName, out fontStyle);
			if (coreFont)
			{
				formattedText = new FormattedText(lines[0], FontColor, fontStyle, EncodingType.Winansi, false, FontSize);
				width = formattedText.TextWidth;
				height = formattedText.TextHeight;
				for (int i = 1; i < lines.Count(); i++)
				{
					FormattedText textLine = new FormattedText(lines[i], FontColor, fontStyle, EncodingType.Winansi, false, FontSize);
					if (textLine.TextWidth > width)
						width = textLine.TextWidth;
					height = height + textLine.TextHeight;
				}
			}
			else
			{
				formattedText = new FormattedText(lines[0], FontColor, FontName, EncodingType.Winansi, false, FontSize);
				width = formattedText.TextWidth;
				height = formattedText.TextHeight;
				for (int i = 1; i < lines.Count(); i++)
				{
					FormattedText textLine = new FormattedText(lines[i], FontColor, FontName, EncodingType.Winansi, false, FontSize);
					if (textLine.TextWidth > width)
						width = textLine.TextWidth;
					height = height + textLine.TextHeight;
				}
			}

			// lines[0] is already the bound text's first line; the rest are appended as new lines.
			for (int i = 1; i < lines.Count(); i++)
			{
				formattedText.AddNewLineText(lines[i]);
			}
		}

		private StampSize BindImageToStamp(Stamp stamp)
		{
			// Calculate the sizing for the stamp.
			string ext = Path.GetExtension(ImagePath)
				.TrimStart('.')
				.ToLower();

			StampSize stampSize;
			if (ImageDocuments.Contains(ext))
			{
				// The input is convertible to an Image.
				using (Image imgStamp = Image.FromFile(ImagePath))
				{
					stamp.BindImage(this.ImagePath);
					// Pixels become points at 72 per inch: a 300-pixel-wide image at 150 dpi is
					// 300*72/150 = 144 points wide.
					stamp.SetImageSize(imgStamp.Width * 72 / imgStamp.HorizontalResolution, imgStamp.Height * 72 / imgStamp.VerticalResolution);
					stampSize = new StampSize
					{
						Height = imgStamp.Height * 72 / imgStamp.VerticalResolution,
						Width = imgStamp.Width * 72 / imgStamp.HorizontalResolution
					};
				}
			}
			else
			{
				// The input is not convertible to an Image.
				throw new Exception(string.Format(TextResources.UnsupportedFileType, ext));
			}

			return stampSize;
		}

		private void ApplyOriginToStamp(MFStamps.PageRangeDimensions dimensions, StampSize stampSize, Stamp stamp)
		{
			float xOrigin = GetXOriginForStamp(dimensions, stampSize);
			float yOrigin = GetYOriginForStamp(dimensions, stampSize);
			stamp.SetOrigin(xOrigin, yOrigin);
		}

		/// <summary>
		/// With rotation, the width used is that of the rotated box's bounding rectangle, cos(a)*w
		/// + sin(a)*h, written with the sine of the complement. Rotation 30 on a 100 by 20 stamp
		/// gives 0.866*100 + 0.5*20 = 96.6.
		/// </summary>
		private float GetXOriginForStamp(MFStamps.PageRangeDimensions dimensions, StampSize stampSize)
		{
			double width = stampSize.Width;
			if (this.Rotation != 0)
			{
				// Folding the angle into 0..90 makes 150 and -30 both act as 30, since they give
				// the same bounding box.
				double angle = Math.Abs(Rotation) % 180;
				if (angle > 90)
				{
					angle = 180 - angle;
				}
				double complementRadians = (90 - angle) / 360 * 2 * Math.PI;
				double angleRadians = Math.Abs(angle) / 360 * 2 * Math.PI;
				width = (Math.Sin(complementRadians) * stampSize.Width + Math.Sin(angleRadians) * stampSize.Height);
			}

			float x;
			switch (XAnchor)
			{
				// Left measures X from the left edge; Center offsets the box centre by X from the
				// page centre; Right measures X from the right edge to the box's right side. Page
				// 612 wide, box 100, X 10: Left 10, Center 266, Right 502.
				case HorizonalAnchor.Left:
					x = X;
					break;
				case HorizonalAnchor.Center:
					x = (float)(dimensions.Width / 2.0);
					x += X;
					x -= (float)(width / 2.0);
					break;
				case HorizonalAnchor.Right:
					x = (float)(dimensions.Width - X);
					x -= (float)width;
					break;
				default: throw new ArgumentException("Unspecified horizonal anchor.");
			}
			return x;
		}

		/// <summary>
		/// Mirrors the X calculation, with height and width swapped in the rotated bounding box.
		/// </summary>
		private float GetYOriginForStamp(MFStamps.PageRangeDimensions dimensions, StampSize stampSize)
		{
			double height = stampSize.Height;
			if (this.Rotation != 0)
			{
				double angle = Math.Abs(Rotation) % 180;
				if (angle > 90)
				{
					angle = 180 - angle;
				}
				double complementRadians = (90 - angle) / 360 * 2 * Math.PI;
				double angleRadians = Math.Abs(angle) / 360 * 2 * Math.PI;
				height = (Math.Sin(complementRadians) * stampSize.Height + Math.Sin(angleRadians) * stampSize.Width);
			}

			float y;
			switch (YAnchor)
			{
				// Y grows upward from the bottom edge: Top puts the box's top Y below the page
				// top, Bottom uses Y as given. Page 792 high, box 20, Y 36: Top gives 736.
				case VerticalAnchor.Top:
					y = (float)(dimensions.Height - Y);
					y -= (float)height;
					break;
				case VerticalAnchor.Center:
					y = (float)(dimensions.Height / 2.0);
					y += Y;
					y -= (float)(height / 2.0);
					break;
				case VerticalAnchor.Bottom:
					y = Y;
					break;
				default: throw new ArgumentException("Unspecified vertical anchor.");
			}
			return y;
		}

		private struct StampSize
		{
			public float Height;
			public float Width;
		}

		/// <summary>
		/// Matches trimmed, case-insensitive names; "times roman" and "timesroman" both map to
		/// TimesRoman.
		/// </summary>
		private bool TryGetDorroNixFont(string fontName, out FontStyle coreFont)
		{
			switch (fontName.Trim().ToLowerInvariant())
			{
				case "courier":
					coreFont = FontStyle.Courier;
					return true;
				case "times roman":
				case "timesroman":
					coreFont = FontStyle.TimesRoman;
					return true;
				case "helvetica":
					coreFont = FontStyle.Helvetica;
					return true;
			}

			coreFont = FontStyle.Unknown;
			return false;
		}

		/// <summary>
		/// Empty text or "all" selects a range starting at the first run's FirstPage with LastPage
		/// entries, which is pages 1..N when the first page is 1. Otherwise a comma list of single
		/// pages and inclusive ranges: "1,3-5" gives [1,3,4,5], with order and duplicates kept as
		/// written.
		/// </summary>
		private static int[] ParsePagesString(string pages, List<MFStamps.PageRangeDimensions> pageRangeDimensions)
		{
			if (string.IsNullOrEmpty(pages))
			{
				// No super special text specified. Assume ALL.
				return Enumerable.Range(pageRangeDimensions.First().FirstPage, pageRangeDimensions.Last().LastPage).ToArray();
			}

			if (pages.Trim().Equals("all", StringComparison.InvariantCultureIgnoreCase))
			{
				return Enumerable.Range(pageRangeDimensions.First().FirstPage, pageRangeDimensions.Last().LastPage).ToArray();
			}

			var pagesList = new List<int>();
			foreach (string pagesRangeText in pages.Split(new char[] { ',' }))
			{
				try
				{
					if (pagesRangeText.Contains("-"))
					{
						Console.WriteLine();
						var rangeSplit = pagesRangeText.Split('-').Select(i => Convert.ToInt32(i)).ToArray();
						var range = Enumerable.Range(rangeSplit[0], rangeSplit[1] - rangeSplit[0] + 1);
						pagesList.AddRange(range);
					}
					else
						pagesList.Add(Convert.ToInt32(pagesRangeText));
				}
				catch (InvalidCastException e)
				{
					// Both parse failures become an InvalidCastException that names the bad piece
					// and the whole string.
					throw new InvalidCastException(
						string.Format("Failed to parse page definition string.\nValue '{0}' in '{1}'", pagesRangeText, pages), e);
				}
				catch (FormatException e)
				{
					throw new InvalidCastException(
						string.Format("Failed to parse page definition string.\nValue '{0}' in '{1}'", pagesRangeText, pages), e);
				}
			}

			return pagesList.ToArray();
		}
	}
}
