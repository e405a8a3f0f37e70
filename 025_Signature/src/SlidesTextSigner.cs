/*
 * Stamps text onto a slides presentation. For each selected slide it adds an auto shape holding
 * the text, placed by PlacementLayout against the slide size, then styles its fill, border, font,
 * alignment and any text shadow from the options. ApplySignature walks the pages and raises one
 * progress step per slide, while AddTextShape does the per-slide work.
 */
using System;
using System.Drawing;
using System.Linq;
using Aspose.Slides;
using Aspose.Slides.Effects;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;

internal sealed class SlidesTextSigner : SingletonBase<SlidesTextSigner>, ISignHandler2
{
	public void ApplySignature(SigningContext signHandlingInfo, SignOptions signOptions)
	{
		SlidesSignTextOptions options = signOptions as SlidesSignTextOptions;
		Presentation doc = signHandlingInfo.GetDocument() as Presentation;
		// If the options are not slides text options, or the document is not a Presentation,
		// nothing is added and no progress is raised.
		if (options != null && doc != null)
		{
			foreach (int index in options.GetPageNumbers(doc.Slides.Count))
			{
				AddTextShape(doc, index, options);
				signHandlingInfo.RaiseProgress();
			}
		}
	}
	
	protected static void AddTextShape(Presentation doc, int pageNumber, SlidesSignTextOptions options)
	{
		// Page numbers are 1-based, so page 1 maps to Slides[0].
		ISlide slide = doc.Slides[pageNumber - 1];
		PlacementLayout proxy = new PlacementLayout(options, SlidesImageHelper.GetDefaultHeight(), SlidesImageHelper.GetDefaultWidth());
		IAutoShape shape;
		IPortionFormat portion;
		TextShadow textShadow;
		ShapeType shapeType;
		SizeF slideSize = doc.SlideSize.Size;
		SizeF size = new SizeF(slideSize.Width, slideSize.Height);
		// The rectangle comes from the options, the slide size and the helper's default height and
		// width.
		RectangleF slideRect = proxy.ComputeBounds(size);
		shapeType = SignFillHelper.ToSlidesShapeType(options.ShapeType);
		shape = slide.Shapes.AddAutoShape(shapeType, slideRect.Left, slideRect.Top, slideRect.Width, slideRect.Height);
		shape.AddTextFrame(options.Text);

		SignFillHelper.ApplySlidesFill(doc, shape.FillFormat, options);
		
		// Set border parameters
		shape.LineFormat.DashStyle = Aspose.Slides.LineDashStyle.Solid;
		shape.LineFormat.Width = options.BorderWeight;
		shape.LineFormat.FillFormat.FillType = Aspose.Slides.FillType.Solid;
		shape.LineFormat.FillFormat.SolidFillColor.Color = DrawingHelpers2.ScaleColor(options.BorderColor, options.BorderTransparency);

		// Set shape parameters
		shape.ShapeStyle.FillColor.Color = options.BorderColor;
		shape.ShapeStyle.LineColor.Color = Color.Transparent;
		// A zero angle leaves the shape's rotation untouched.
		if (options.RotationAngle != 0)
		{
			shape.Rotation = options.RotationAngle;
		}

		// Set font of paragraph and portion
		IParagraph paragraph = shape.TextFrame.Paragraphs[0];
		portion = paragraph.Portions[0].PortionFormat;

		// Set Font parameters
		portion.FillFormat.FillType = Aspose.Slides.FillType.Solid;
		portion.FillFormat.SolidFillColor.Color = DrawingHelpers2.ScaleColor(options.ForeColor, options.BackgroundTransparency);

		portion.FontBold = options.Font.Bold ? NullableBool.True : NullableBool.False;
		portion.FontItalic = options.Font.Italic ? NullableBool.True : NullableBool.False;
		portion.FontUnderline = options.Font.Underline ? TextUnderlineType.Single : TextUnderlineType.None;
		portion.StrikethroughType = options.Font.Strikeout ? TextStrikethroughType.Single : TextStrikethroughType.None;

		portion.AsIBasePortionFormat.LatinFont = string.IsNullOrEmpty(options.Font.FontFamily) ? new FontData(SignatureFont.DefaultFontFamily) : new FontData(options.Font.FontFamily);
		// A negative size falls back to the default. Other sizes are truncated by the int cast, so
		// 10.7 becomes 10.
		portion.FontHeight = options.Font.FontSize < 0 ? SignatureFont.DefaultFontSize : (int)options.Font.FontSize;

		// Set alignment
		paragraph.ParagraphFormat.Alignment = AlignmentMapper.ToSlidesHorizontalAlignment(options.TextHorizontalAlignment);
		shape.TextFrame.TextFrameFormat.AnchoringType = AlignmentMapper.ToSlidesVerticalAnchor(options.TextVerticalAlignment);

		// Set extensions
		foreach (SignatureExtension extension in options.Extensions)
		{
			// Every TextShadow extension writes to the same outer shadow, so when there are
			// several, the last one's values remain.
			textShadow = extension as TextShadow;
			if (textShadow != null)
			{
				portion.EffectFormat.EnableOuterShadowEffect();
				IOuterShadow outerShadow = portion.EffectFormat.OuterShadowEffect;
				outerShadow.BlurRadius = textShadow.Blur;
				outerShadow.Distance = textShadow.Distance;
				outerShadow.Direction = (float)textShadow.Angle;
				outerShadow.ShadowColor.Color = DrawingHelpers2.ScaleColor(textShadow.Color, textShadow.Transparency);
			}
		}
	}
}
