/*
 * Stamps a text signature onto the slides of a presentation as a styled auto shape. Sign runs only
 * when it gets TextSignOptions and a document whose native object is a Presentation. It then walks
 * the requested page numbers, adding and logging one shape per page, and stops early when progress
 * reporting returns false. AddTextSignatureShape sizes the signature area from the slide
 * dimensions and creates the shape with its text. It then applies fill, border, rotation, font,
 * alignment and shadow settings, and finally hands the rectangle to SlideSignatureWriter.
 */
using Aspose.Slides;
using Aspose.Slides.Effects;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;
using System.Drawing;

internal sealed class PresentationTextSigner : TypeCache<PresentationTextSigner>, ISignatureHandler4
{
	public void Sign(SignedDocumentProcessor processor, SignOptions signOptions)
	{
		TextSignOptions options = signOptions as TextSignOptions;
		Presentation presentation = processor.GetDocument().GetNativeDocument() as Presentation;
		// Options of any other type, or a document that is not a Presentation, make the call
		// return without changing anything.
		if (options != null && presentation != null)
		{
			// The page numbers are computed against the slide count; they are one-based, because
			// AddTextSignatureShape subtracts one.
			foreach (int item in options.GetPageNumbers(presentation.Slides.Count))
			{
				AddTextSignatureShape(presentation, item, options);
				processor.LogSignatureAdded(options, item);
				// A false result stops the remaining pages; the current page's shape has already
				// been added and logged.
				if (!processor.RaiseProcessProgress())
				{
					break;
				}
			}
		}
	}

	protected static void AddTextSignatureShape(Presentation presentation, int pageNumber, TextSignOptions options)
	{
		ISlide slide = presentation.Slides[pageNumber - 1];
		// The slide size is passed to the renderer before the signature area is requested from it.
		options.GetOrCreateRenderer().SetPageSize(presentation.SlideSize.Size);
		RectangleF rect = (RectangleF)options.GetOrCreateRenderer().GetSignatureArea(SlideSignatureWriter.GetDefaultHeight(), SlideSignatureWriter.GetDefaultWidth());
		IAutoShape autoShape = slide.Shapes.AddAutoShape(SignFillApplier.GetSlidesShapeType(options), rect.Left, rect.Top, rect.Width, rect.Height);
		// Creates the text frame holding options.Text; the paragraph and portion styled below come
		// from this frame.
		autoShape.AddTextFrame(options.Text);
		SignFillApplier.ApplySlidesFill(presentation, ((IShape)autoShape).FillFormat, options);
		GalnoRas.Signature.Domain.Border border = options.GetBorder();
		if (border != null)
		{
			((IShape)autoShape).LineFormat.DashStyle = DashStyleConverter.ToSlidesDashStyle(border.DashStyle);
			((IShape)autoShape).LineFormat.Width = border.Weight;
			((IShape)autoShape).LineFormat.FillFormat.FillType = FillType.Solid;
			((IShape)autoShape).LineFormat.FillFormat.SolidFillColor.Color = StampLayout2.FadeColor(options.Border.Color, border.Transparency);
		}
		((IGeometryShape)autoShape).ShapeStyle.FillColor.Color = options.Border.Color;
		((IGeometryShape)autoShape).ShapeStyle.LineColor.Color = System.Drawing.Color.Transparent;
		// An angle of zero leaves the shape's rotation at its default.
		if (options.RotationAngle != 0)
		{
			((IShape)autoShape).Rotation = (float)options.RotationAngle;
		}
		// Only the first portion of the first paragraph receives the font, colour and shadow
		// settings.
		IParagraph paragraph = autoShape.TextFrame.Paragraphs[0];
		IPortionFormat portionFormat = paragraph.Portions[0].PortionFormat;
		((IBasePortionFormat)portionFormat).FillFormat.FillType = FillType.Solid;
		((IBasePortionFormat)portionFormat).FillFormat.SolidFillColor.Color = StampLayout2.FadeColor(options.ForeColor, options.GetBackgroundTransparency());
		// A negative font size falls back to SignatureFont.DefaultSize; any other size is
		// truncated, so 10.7 becomes 10.
		SignatureFont signatureFont = options.GetFont();
		((IBasePortionFormat)portionFormat).FontBold = (signatureFont.Bold ? NullableBool.True : NullableBool.False);
		((IBasePortionFormat)portionFormat).FontItalic = (signatureFont.Italic ? NullableBool.True : NullableBool.False);
		((IBasePortionFormat)portionFormat).FontUnderline = (signatureFont.Underline ? TextUnderlineType.Single : TextUnderlineType.None);
		((IBasePortionFormat)portionFormat).StrikethroughType = (signatureFont.Strikeout ? TextStrikethroughType.Single : TextStrikethroughType.None);
		FontFamilyApplier.SetLatinFont(portionFormat, signatureFont.FamilyName);
		((IBasePortionFormat)portionFormat).FontHeight = ((signatureFont.Size < 0f) ? SignatureFont.DefaultSize : ((int)signatureFont.Size));
		paragraph.ParagraphFormat.Alignment = AlignmentMapper.ToSlidesTextAlignment(options.TextHorizontalAlignment);
		autoShape.TextFrame.TextFrameFormat.AnchoringType = AlignmentMapper.ToSlidesTextAnchor(options.TextVerticalAlignment);
		// Only TextShadow extensions are handled. Each one rewrites the same outer shadow effect,
		// so when several are present the last one wins.
		foreach (SignatureExtension extension in options.Extensions)
		{
			TextShadow textShadow = extension as TextShadow;
			if (textShadow != null)
			{
				((IBasePortionFormat)portionFormat).EffectFormat.EnableOuterShadowEffect();
				IOuterShadow outerShadowEffect = ((IBasePortionFormat)portionFormat).EffectFormat.OuterShadowEffect;
				outerShadowEffect.BlurRadius = textShadow.Blur;
				outerShadowEffect.Distance = textShadow.Distance;
				outerShadowEffect.Direction = (float)textShadow.Angle;
				outerShadowEffect.ShadowColor.Color = StampLayout2.FadeColor(textShadow.Color, textShadow.Transparency);
			}
		}
		// Called last, with the same rectangle used to place the shape and with the page number
		// and angle.
		SlideSignatureWriter.ApplyRectangleSignature(rect, options, pageNumber, options.RotationAngle);
	}
}
