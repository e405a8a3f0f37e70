/*
 * Matches, moves and recreates PDF stamps and annotations by signature position. Signature and
 * metadata boxes are measured from the page top, with y growing down, while PDF rectangles use
 * lower and upper y with y growing up. The position checks therefore convert through the
 * ToDrawingRectangle and ToDrawingRectangleOnPage overloads, which flip y against the page height.
 * The Is...At predicates compare top, left, height and width within a tolerance and back
 * RemoveSignaturesOfType; the Clone and Create methods build new objects at a given rectangle.
 */
using DraneZo;
using DraneZo.Annotations;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using System.Drawing;
using System.IO;
using Rectangle = DraneZo.Rectangle;
using TextSignatureMetaInfo = GalnoRas.Signature.Domain.Signatures.MetaInfo.TextSignatureMetaInfo;

internal static class StampPlacement
{
	/// <summary>
	/// For each metadata entry of the given type on an existing page, this deletes at most one
	/// stamp: the first whose box lies within 1 unit of the entry. The break keeps a second nearby
	/// stamp. The return value is the number of stamps deleted.
	/// </summary>
	internal static int RemoveSignaturesOfType(PdfPageSource2 pdfDocument, SignatureType signatureType)
	{
		int num = 0;
		int pageNumber;
		DraneZo.Facades.PdfContentEditor contentEditor = pdfDocument.GetOrCreateContentEditor();
		foreach (SignatureMetaInfo allSignaturesMetaInfo in pdfDocument.GetMetaInfos())
		{
			if (allSignaturesMetaInfo.SignatureType != signatureType)
			{
				continue;
			}
			pageNumber = allSignaturesMetaInfo.PageNumber;
			Page page = pdfDocument.GetPage(pageNumber);
			if (page == null)
			{
				continue;
			}
			foreach (DraneZo.Facades.StampInfo stamp in contentEditor.GetStamps(pageNumber))
			{
				if (IsStampAtMetaInfo(stamp, allSignaturesMetaInfo, page, 1))
				{
					contentEditor.DeleteStamp(pageNumber, new int[] { stamp.IndexOnPage });
					num++;
					break;
				}
			}
		}
		return num;
	}

	internal static bool IsSignatureAt(BaseSignature signature, Page page, Rectangle annotRect, int maxDelta)
	{
		// Take page height 800 and a PDF rectangle with LLX 50, LLY 600 and Height 100. It
		// converts to Left 50 and Top 800 - (600 + 100) = 100. Top, left, height and width must
		// then each be within maxDelta of the signature's original values.
		System.Drawing.Rectangle rectangle = ToDrawingRectangleOnPage(annotRect, page);
		if (SignatureMatching.IsWithinTolerance(rectangle.Top, signature.GetOriginalTop(), maxDelta))
		{
			int delta = rectangle.Left;
			if (SignatureMatching.IsWithinTolerance(delta, signature.GetOriginalLeft(), maxDelta) && SignatureMatching.IsWithinTolerance(rectangle.Height, signature.GetOriginalHeight(), maxDelta))
			{
				return SignatureMatching.IsWithinTolerance(rectangle.Width, signature.GetOriginalWidth(), maxDelta);
			}
		}
		return false;
	}

	internal static bool IsMetaInfoAt(SignatureMetaInfo signatureMetaInfo, Page page, Rectangle annotRect, int maxDelta)
	{
		// Same four-part test as IsSignatureAt, but against the stored metadata position.
		System.Drawing.Rectangle rectangle = ToDrawingRectangleOnPage(annotRect, page);
		if (SignatureMatching.IsWithinTolerance(rectangle.Top, signatureMetaInfo.Top, maxDelta))
		{
			int delta = rectangle.Left;
			if (SignatureMatching.IsWithinTolerance(delta, signatureMetaInfo.Left, maxDelta) && SignatureMatching.IsWithinTolerance(rectangle.Height, signatureMetaInfo.Height, maxDelta))
			{
				return SignatureMatching.IsWithinTolerance(rectangle.Width, signatureMetaInfo.Width, maxDelta);
			}
		}
		return false;
	}

	internal static bool IsTextMetaInfoAt(TextSignatureMetaInfo textAnnotationMetaInfo, string text, Page page, Rectangle annotRect, int maxDelta)
	{
		// Position is tested only when the stored text equals text exactly (ordinal string
		// equality).
		bool flag = textAnnotationMetaInfo.Text == text;
		if (flag)
		{
			flag = IsMetaInfoAt(textAnnotationMetaInfo, page, annotRect, maxDelta);
		}
		return flag;
	}

	internal static bool IsStampAtSignature(DraneZo.Facades.StampInfo stampInfo, BaseSignature signature, Page page, int maxDelta)
	{
		BaseSignature signature2 = signature;
		Page page2 = page;
		DraneZo.Facades.StampInfo stampInfo2 = stampInfo;
		return IsSignatureAt(signature2, page2, stampInfo2.Rectangle, maxDelta);
	}

	internal static bool IsStampAtMetaInfo(DraneZo.Facades.StampInfo stampInfo, SignatureMetaInfo signatureMetaInfo, Page page, int maxDelta)
	{
		SignatureMetaInfo signatureMetaInfo2 = signatureMetaInfo;
		Page page2 = page;
		DraneZo.Facades.StampInfo stampInfo2 = stampInfo;
		return IsMetaInfoAt(signatureMetaInfo2, page2, stampInfo2.Rectangle, maxDelta);
	}

	/// <summary>
	/// The position test runs only when the SignatureMatching.MatchText call succeeds.
	/// </summary>
	internal static bool IsTextSignatureAt(TextSignature signature, string text, Rectangle annotRect, Page page, int maxDelta)
	{
		bool num = SignatureMatching.MatchText(text, signature.GetFontName(), TextMatchType.Exact);
		if (num)
		{
			num = IsSignatureAt(signature, page, annotRect, maxDelta);
		}
		return num;
	}

	internal static Rectangle GetSignatureRectangle(Page page, BaseSignature signature)
	{
		// Converts the signature's top-down box to PDF coordinates using the page height. For
		// example, height 800, Left 20, Top 100, Width 60 and Height 50 give lower-left (20, 650)
		// and upper-right (80, 700).
		int height = (int)page.PageInfo.Height;
		return new Rectangle(signature.Left, height - signature.Top - signature.Height, signature.Left + signature.Width, height - signature.Top, true);
	}

	internal static Rectangle AdjustRectangleToSignature(Rectangle annotRect, BaseSignature signature)
	{
		int num;
		int num2;
		// Works on a clone so the caller's rectangle stays unchanged. The clone is shifted by how
		// far the signature has moved and resized since its original placement.
		Rectangle rectangle = (Rectangle)annotRect.Clone();
		int num3 = signature.Left - signature.GetOriginalLeft();
		int num4 = signature.Top - signature.GetOriginalTop();
		// Because PDF y grows upward, moving down lowers both edges and growing taller lowers only
		// the bottom edge. A signature moved 10 right and 20 down, 5 wider and 8 taller gives
		// LLX+10, URX+15, LLY-28 and URY-20.
		rectangle.LLX = rectangle.LLX + (num = num3);
		rectangle.URX = rectangle.URX + (num3 + signature.Width - signature.GetOriginalWidth());
		rectangle.LLY = rectangle.LLY - (num2 = num4 + signature.Height - signature.GetOriginalHeight());
		rectangle.URY = rectangle.URY - num4;
		return rectangle;
	}

	internal static Rectangle ToDrawingRectangle(System.Drawing.Rectangle drawingRect)
	{
		// Builds a PDF rectangle without a page flip. Top becomes the upper y and Top minus Height
		// becomes the lower y.
		return new Rectangle(drawingRect.Left, drawingRect.Top - drawingRect.Height, drawingRect.Left + drawingRect.Width, drawingRect.Top, true);
	}

	internal static Rectangle ToDrawingRectangleOnPage(System.Drawing.Rectangle drawingRect, Page page)
	{
		// Inverse of the page-aware overload below. Top 100 and Height 50 on an 800-high page give
		// LLY 650 and URY 700.
		return new Rectangle(drawingRect.Left, (int)page.Rect.Height - drawingRect.Top - drawingRect.Height, drawingRect.Left + drawingRect.Width, (int)page.Rect.Height - drawingRect.Top, true);
	}

	internal static System.Drawing.Rectangle ToDrawingRectangle(Rectangle pdfRect)
	{
		// Y is set to the upper PDF edge (LLY plus Height) so the page-aware overload can subtract
		// it from the page height to get a top-down Top.
		return new System.Drawing.Rectangle((int)pdfRect.LLX, (int)pdfRect.LLY + (int)pdfRect.Height, (int)pdfRect.Width, (int)pdfRect.Height);
	}

	internal static System.Drawing.Rectangle ToDrawingRectangleOnPage(Rectangle pdfRect, Page page)
	{
		System.Drawing.Rectangle result = ToDrawingRectangle(pdfRect);
		result.Y = (int)page.Rect.Height - result.Y;
		return result;
	}

	internal static FreeTextAnnotation CloneFreeTextAnnotation(FreeTextAnnotation annotationToCopy, Page page, Rectangle rectangle)
	{
		DefaultAppearance defaultAppearance = null;
		// The default appearance is rebuilt from the source's font, size and text colour only when
		// the source has one; otherwise null is passed.
		if (annotationToCopy.DefaultAppearance != null)
		{
			defaultAppearance = new DefaultAppearance(annotationToCopy.DefaultAppearanceObject.Font, annotationToCopy.DefaultAppearanceObject.FontSize, annotationToCopy.DefaultAppearanceObject.TextColor);
		}
		FreeTextAnnotation obj = new FreeTextAnnotation(page, rectangle, defaultAppearance)
		{
			Title = annotationToCopy.Title,
			Subject = annotationToCopy.Subject,
			Contents = annotationToCopy.Contents,
			Opacity = annotationToCopy.Opacity
		};
		// Colour is copied only when both colours are non-null and differ, so a new annotation
		// with a null colour keeps null.
		if (annotationToCopy.Color != null && obj.Color != null && !annotationToCopy.Color.Equals(obj.Color))
		{
			obj.Color = annotationToCopy.Color;
		}
		if (annotationToCopy.Border != null)
		{
			// A missing border is created before the source's settings are copied onto it. The
			// dash is likewise created and then given the source's on and off lengths.
			if (obj.Border == null)
			{
				obj.Border = new DraneZo.Annotations.Border(obj);
			}
			if (annotationToCopy.Border.Dash != null)
			{
				obj.Border.Dash = new Dash(1, 1);
				obj.Border.Dash.On = annotationToCopy.Border.Dash.On;
				obj.Border.Dash.Off = annotationToCopy.Border.Dash.Off;
			}
			obj.Border.Effect = annotationToCopy.Border.Effect;
			obj.Border.EffectIntensity = annotationToCopy.Border.EffectIntensity;
			obj.Border.Style = annotationToCopy.Border.Style;
			obj.Border.Width = annotationToCopy.Border.Width;
		}
		obj.Rotate = annotationToCopy.Rotate;
		obj.ZIndex = annotationToCopy.ZIndex;
		// Characteristics and text style are copied only when both annotations have them.
		if (annotationToCopy.Characteristics != null && obj.Characteristics != null)
		{
			obj.Characteristics.Border = annotationToCopy.Characteristics.Border;
		}
		if (annotationToCopy.TextStyle != null && obj.TextStyle != null)
		{
			obj.TextStyle.HorizontalAlignment = annotationToCopy.TextStyle.HorizontalAlignment;
		}
		return obj;
	}

	internal static TextAnnotation CloneTextAnnotation(TextAnnotation annotationToCopy, Page page, Rectangle rectangle)
	{
		TextAnnotation textAnnotation = new TextAnnotation(page, rectangle)
		{
			Title = annotationToCopy.Title,
			Subject = annotationToCopy.Subject,
			Contents = annotationToCopy.Contents,
			Open = annotationToCopy.Open,
			Icon = annotationToCopy.Icon,
			Opacity = annotationToCopy.Opacity
		};
		if (annotationToCopy.Color != null && textAnnotation.Color != null && !annotationToCopy.Color.Equals(textAnnotation.Color))
		{
			textAnnotation.Color = annotationToCopy.Color;
		}
		textAnnotation.ZIndex = annotationToCopy.ZIndex;
		return textAnnotation;
	}

	internal static TextStamp CreateTextStamp(string text, Page page, Rectangle rectangle)
	{
		string formattedText = text;
		// YIndent is the page height minus the rectangle's upper y. For example, URY 700 on an
		// 800-high page gives 100.
		TextStamp textStamp = new TextStamp(new DraneZo.Facades.FormattedText(formattedText))
		{
			XIndent = rectangle.LLX,
			YIndent = page.Rect.Height - rectangle.URY,
			Width = rectangle.Width,
			Height = rectangle.Height,
			Scale = true
		};
		return textStamp;
	}

	internal static ImageStamp CreateImageStamp(Stream image, Page page, Rectangle rectangle)
	{
		// The stream is handed to the stamp and not disposed here. Placement follows
		// CreateTextStamp.
		Stream file = image;
		ImageStamp imageStamp = new ImageStamp(file)
		{
			Background = false,
			XIndent = rectangle.LLX,
			YIndent = page.Rect.Height - rectangle.URY,
			Width = rectangle.Width,
			Height = rectangle.Height
		};
		return imageStamp;
	}
}
