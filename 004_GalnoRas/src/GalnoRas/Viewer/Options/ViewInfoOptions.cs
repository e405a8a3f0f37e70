using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Viewer.Interfaces;

namespace GalnoRas.Viewer.Options
{
	//
	// 요약:
	//     Contains options for retrieving view information about a document.
	[ComVisible(false)]
	public class ViewInfoOptions : BaseViewOptions, IMaxSizeOptions
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool extractText;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int maxWidth;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int maxHeight;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int width;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int height;

		//
		// 요약:
		//     Gets or sets the page extract text.
		public bool ExtractText
		{
			get
			{
				return extractText;
			}
			set
			{
				extractText = value;
			}
		}

		//
		// 요약:
		//     Gets or sets the maximum width of the image.
		public int MaxWidth
		{
			get
			{
				return maxWidth;
			}
			set
			{
				maxWidth = value;
			}
		}

		//
		// 요약:
		//     Gets or sets the maximum height of the image.
		public int MaxHeight
		{
			get
			{
				return maxHeight;
			}
			set
			{
				maxHeight = value;
			}
		}

		public int Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		public int Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		/// <summary>
		/// renderInfoHtml goes to flag one and renderSinglePage to flag four. Callers reach this
		/// constructor only through the static factories.
		/// </summary>
		private ViewInfoOptions(bool renderInfoHtml, bool renderSinglePage)
		{
			SetCustomFlagOne(renderInfoHtml);
			SetCustomFlagFour(renderSinglePage);
		}

		/// <summary>
		/// Steps run in order and later assignments win. Base settings are copied first, then the
		/// IMaxSizeOptions limits, then the sizes of the specific format. Width and Height stay 0
		/// when options matches none of the four types.
		/// </summary>
		private ViewInfoOptions(BaseViewOptions options)
		{
			// The default of an interface type is null, so the limits below are skipped when
			// options does not implement IMaxSizeOptions.
			IMaxSizeOptions iMaxSizeOptions = default(IMaxSizeOptions);
			OptionsCopier.CopyOptions(this, options);
			if (options is IMaxSizeOptions)
			{
				iMaxSizeOptions = options as IMaxSizeOptions;
			}
			if (iMaxSizeOptions != null)
			{
				MaxWidth = iMaxSizeOptions.MaxWidth;
				MaxHeight = iMaxSizeOptions.MaxHeight;
			}
			// JPG and PNG options give their size through Width and Height, while HTML and PDF
			// options use the Image-prefixed properties.
			if (options is JpgViewOptions)
			{
				Width = (options as JpgViewOptions).Width;
				Height = (options as JpgViewOptions).Height;
			}
			if (options is PngViewOptions)
			{
				Width = (options as PngViewOptions).Width;
				Height = (options as PngViewOptions).Height;
			}
			// For HTML and PDF options, these image limits replace any MaxWidth and MaxHeight
			// already taken from IMaxSizeOptions above.
			if (options is HtmlViewOptions)
			{
				MaxHeight = (options as HtmlViewOptions).ImageMaxHeight;
				MaxWidth = (options as HtmlViewOptions).ImageMaxWidth;
				Width = (options as HtmlViewOptions).ImageWidth;
				Height = (options as HtmlViewOptions).ImageHeight;
			}
			if (options is PdfViewOptions)
			{
				MaxHeight = (options as PdfViewOptions).ImageMaxHeight;
				MaxWidth = (options as PdfViewOptions).ImageMaxWidth;
				Width = (options as PdfViewOptions).ImageWidth;
				Height = (options as PdfViewOptions).ImageHeight;
			}
		}

		//
		// 요약:
		//     Generate options for HTML representation.
		//
		//
		// 반환 값:
		//     New ViewInfoOptions instance for view info as HTML.
		public static ViewInfoOptions ForHtmlView()
		{
			return new ViewInfoOptions(renderInfoHtml: true, renderSinglePage: false);
		}

		//
		// 요약:
		//     Generate options for HTML representation.
		//
		// 매개 변수:
		//   renderSinglePage:
		//     Set true to extract the view info for each page separately.
		//
		//
		// 반환 값:
		//     New ViewInfoOptions instance for view info as HTML.
		public static ViewInfoOptions ForHtmlView(bool renderSinglePage)
		{
			bool renderInfoHtml = true;
			bool renderSinglePage2 = renderSinglePage;
			return new ViewInfoOptions(renderInfoHtml, renderSinglePage2);
		}

		//
		// 요약:
		//     Generate options for JPG representation.
		//
		//
		// 반환 값:
		//     New ViewInfoOptions instance for view info as JPG.
		public static ViewInfoOptions ForJpgView()
		{
			// The JPG factories always set flag three and the PNG factories flag two. ForPdfView
			// sets neither and passes false for flags one and four.
			ViewInfoOptions viewInfoOptions = new ViewInfoOptions(renderInfoHtml: false, renderSinglePage: false);
			viewInfoOptions.SetCustomFlagThree(true);
			return viewInfoOptions;
		}

		//
		// 요약:
		//     Generate options for JPG representation.
		//
		//
		// 매개 변수:
		//   extractText:
		//     Set true to extract the text for each page.
		//
		//
		// 반환 값:
		//     New ViewInfoOptions instance for view info as JPG.
		public static ViewInfoOptions ForJpgView(bool extractText)
		{
			ViewInfoOptions viewInfoOptions = new ViewInfoOptions(renderInfoHtml: false, renderSinglePage: false);
			viewInfoOptions.ExtractText = extractText;
			viewInfoOptions.SetCustomFlagThree(true);
			return viewInfoOptions;
		}

		//
		// 요약:
		//     Generate options for PNG representation.
		//
		//
		// 반환 값:
		//     New ViewInfoOptions instance for view info as PNG.
		public static ViewInfoOptions ForPngView()
		{
			ViewInfoOptions viewInfoOptions = new ViewInfoOptions(renderInfoHtml: false, renderSinglePage: false);
			viewInfoOptions.SetCustomFlagTwo(true);
			return viewInfoOptions;
		}

		//
		// 요약:
		//     Generate options for PNG representation.
		//
		//
		// 매개 변수:
		//   extractText:
		//     Set true to extract the text for each page.
		//
		//
		// 반환 값:
		//     New ViewInfoOptions instance for view info as PNG.
		public static ViewInfoOptions ForPngView(bool extractText)
		{
			ViewInfoOptions viewInfoOptions = new ViewInfoOptions(renderInfoHtml: false, renderSinglePage: false);
			viewInfoOptions.ExtractText = extractText;
			viewInfoOptions.SetCustomFlagTwo(true);
			return viewInfoOptions;
		}

		//
		// 요약:
		//     Generate options for PDF representation.
		//
		//
		// 반환 값:
		//     New ViewInfoOptions instance for view info as PDF.
		public static ViewInfoOptions ForPdfView()
		{
			return new ViewInfoOptions(renderInfoHtml: false, renderSinglePage: false);
		}

		//
		// 요약:
		//     Generates options from HtmlViewOptions.
		//
		// 매개 변수:
		//   options:
		//     HtmlViewOptions options.
		//
		// 반환 값:
		//     ViewInfoOptions.
		public static ViewInfoOptions FromHtmlViewOptions(HtmlViewOptions options)
		{
			// A null argument is rejected here, before the private constructor is called.
			if (options == null)
			{
				throw new ArgumentNullException("options");
			}
			return new ViewInfoOptions(options);
		}

		//
		// 요약:
		//     Generates options from PngViewOptions.
		//
		// 매개 변수:
		//   options:
		//     PngViewOptions options.
		//
		// 반환 값:
		//     ViewInfoOptions.
		public static ViewInfoOptions FromPngViewOptions(PngViewOptions options)
		{
			// This check must come before options.ExtractText is read below.
			if (options == null)
			{
				throw new ArgumentNullException("options");
			}
			// ExtractText and flag two are set after the constructor has run, so they replace
			// whatever it left in them.
			ViewInfoOptions viewInfoOptions = new ViewInfoOptions(options);
			viewInfoOptions.ExtractText = options.ExtractText;
			viewInfoOptions.SetCustomFlagTwo(true);
			return viewInfoOptions;
		}

		//
		// 요약:
		//     Generates options from JpgViewOptions.
		//
		// 매개 변수:
		//   options:
		//     JpgViewOptions options.
		//
		// 반환 값:
		//     ViewInfoOptions.
		public static ViewInfoOptions FromJpgViewOptions(JpgViewOptions options)
		{
			if (options == null)
			{
				throw new ArgumentNullException("options");
			}
			ViewInfoOptions viewInfoOptions = new ViewInfoOptions(options);
			viewInfoOptions.ExtractText = options.ExtractText;
			viewInfoOptions.SetCustomFlagThree(true);
			return viewInfoOptions;
		}

		//
		// 요약:
		//     Generates options from PdfViewOptions.
		//
		// 매개 변수:
		//   options:
		//     PdfViewOptions options.
		//
		// 반환 값:
		//     ViewInfoOptions.
		public static ViewInfoOptions FromPdfViewOptions(PdfViewOptions options)
		{
			if (options == null)
			{
				throw new ArgumentNullException("options");
			}
			return new ViewInfoOptions(options);
		}
	}
}
