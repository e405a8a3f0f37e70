/*
 * Adds a text or image watermark to an SVG document as one conversion step. Process acts only when
 * the document is an SvgDocumentLoader and the options implement the watermark interface; text
 * options are checked before image options, and anything else comes back unchanged. Both paths
 * build a g group holding one rotated element and place it first in the root for a background or
 * last for a foreground. They then measure the group's bounding box and append a translation to
 * the group to position it. The loader's document is changed in place and the same loader is
 * returned.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading;

internal sealed partial class ConverterStepFour : IConvertProcessor
{
	private sealed partial class Offset2
	{
		private readonly float top;

		private readonly float left;

		public Offset2(float left, float top)
		{
			this.top = top;
			this.left = left;
		}
	}

	private const string Namespace = "http://www.w3.org/2000/svg";

	/// <summary>
	/// Falls back to Font.CreateDefault when the options carry no font.
	/// </summary>
	private static GalnoRas.Conversion.Options.Convert.Font GetFont(GalnoRas.Conversion.Options.Convert.WatermarkTextOptions options)
	{
		GalnoRas.Conversion.Options.Convert.WatermarkTextOptions obj = options;
		GalnoRas.Conversion.Options.Convert.Font font = obj.WatermarkFont;
		if (font == null)
		{
			return GalnoRas.Conversion.Options.Convert.Font.CreateDefault();
		}
		return font;
	}

	private static IConvertibleDocument ApplyTextWatermark(SvgDocumentLoader loader, GalnoRas.Conversion.Options.Convert.WatermarkTextOptions options)
	{
		GalnoRas.Conversion.Options.Convert.Font font = ConverterStepFour.GetFont(options);
		// Builds a #RRGGBB fill from the colour using two upper-case hex digits per channel; alpha
		// is not used. For example, R=255, G=128, B=0 gives "#FF8000".
		string prefix = "#";
		System.Drawing.Color color = options.Color;
		byte component = color.R;
		string red = component.ToString("X2");
		color = options.Color;
		string redPart = red;
		component = color.G;
		string redGreen = redPart + component.ToString("X2");
		color = options.Color;
		string redGreenPart = redGreen;
		component = color.B;
		string fillColor = prefix + (redGreenPart + component.ToString("X2"));
		Aspose.Svg.SVGDocument document = loader.brsy();
		Aspose.Svg.SVGSVGElement rootElement = document.RootElement;
		// The page size comes from the root element's width and height; it drives the fitted font
		// size and the centring below.
		System.Drawing.SizeF size = new System.Drawing.SizeF(((Aspose.Svg.DataTypes.SVGAnimatedValue<Aspose.Svg.DataTypes.SVGLength>)(rootElement).Width).BaseVal.Value, ((Aspose.Svg.DataTypes.SVGAnimatedValue<Aspose.Svg.DataTypes.SVGLength>)(rootElement).Height).BaseVal.Value);
		// With AutoAlign the size is fitted to the page for the single text line; otherwise the
		// font's own size is used.
		double fontSize = options.AutoAlign ? ((double)TextImageTools.FitFontSize(size, new string[]
		{
			options.Text
		}, font)) : font.Size;
		Aspose.Svg.SVGGElement group = (Aspose.Svg.SVGGElement)document.CreateElementNS("http://www.w3.org/2000/svg", "g");
		Aspose.Svg.SVGTextElement textElement = (Aspose.Svg.SVGTextElement)document.CreateElementNS("http://www.w3.org/2000/svg", "text");
		textElement.TextContent = options.Text;
		((Aspose.Svg.SVGElement)textElement).Style.SetProperty("dominant-baseline", "central", string.Empty);
		((Aspose.Svg.SVGElement)textElement).Style.SetProperty("text-anchor", "middle", string.Empty);
		// Builds CSS font shorthand with invariant culture so the size uses a dot: bold, not
		// italic, 24 and Arial give "bold  24px Arial". The opacity set below is 1 minus
		// Transparency rounded to two places, so 0.3 gives 0.7, and any comma in the number is
		// turned into a dot.
		string fontValue = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}px {3}", new object[]
		{
			font.Bold ? "bold" : "",
			font.Italic ? "italic" : "",
			fontSize,
			font.FamilyName
		});
		((Aspose.Svg.SVGElement)textElement).Style.SetProperty("font", fontValue);
		((Aspose.Svg.SVGElement)textElement).Style.SetProperty("fill", fillColor, string.Empty);
		((Aspose.Svg.SVGElement)textElement).Style.SetProperty("opacity", Math.Round(1.0 - (double)options.Transparency, 2).ToString(CultureInfo.CurrentCulture).Replace(',', '.'));
		if (font.Underline)
		{
			((Aspose.Svg.SVGElement)textElement).Style.SetProperty("text-decoration", "underline", string.Empty);
		}
		// The text is centred on the origin by text-anchor middle and dominant-baseline central.
		// The rotation about (0,0) is placed on the text itself, so it turns around its own centre
		// before the group's translation moves it.
		Aspose.Svg.DataTypes.SVGTransform rotation = rootElement.CreateSVGTransform();
		rotation.SetRotate((float)options.RotationAngle, 0f, 0f);
		((Aspose.Svg.SVGGraphicsElement)textElement).Transform.BaseVal.AppendItem(rotation);
		((Aspose.Svg.Dom.Node)group).AppendChild((Aspose.Svg.Dom.Node)textElement);
		// SVG paints in document order, so inserting before the first child puts the watermark
		// behind existing content, while appending puts it on top.
		if (options.Background)
		{
			((Aspose.Svg.Dom.Node)document.RootElement).InsertBefore((Aspose.Svg.Dom.Node)group, ((Aspose.Svg.Dom.Node)document.RootElement).FirstChild);
		}
		else
		{
			((Aspose.Svg.Dom.Node)document.RootElement).AppendChild((Aspose.Svg.Dom.Node)group);
		}
		// The box is read before the translation is added, so it gives the size of the rotated
		// text alone.
		Aspose.Svg.DataTypes.SVGRect bounds = ((Aspose.Svg.SVGGraphicsElement)group).GetBBox();
		Aspose.Svg.DataTypes.SVGTransform translation = rootElement.CreateSVGTransform();
		// AutoAlign puts the text centre at the page middle, for example (400,300) on an 800x600
		// page. Otherwise Left and Top mark the box's corner, so half the box is added: Left 10
		// with a box width of 200 gives x 110.
		if (options.AutoAlign)
		{
			translation.SetTranslate(size.Width / 2f, size.Height / 2f);
		}
		else
		{
			translation.SetTranslate(options.Left + bounds.Width / 2f, options.Top + bounds.Height / 2f);
		}
		((Aspose.Svg.SVGGraphicsElement)group).Transform.BaseVal.AppendItem(translation);
		return loader;
	}

	private static IConvertibleDocument ApplyImageWatermark(SvgDocumentLoader loader, GalnoRas.Conversion.Options.Convert.WatermarkImageOptions options)
	{
		Aspose.Svg.SVGDocument document = loader.brsy();
		Aspose.Svg.SVGSVGElement rootElement = document.RootElement;
		System.Drawing.SizeF size = new System.Drawing.SizeF(((Aspose.Svg.DataTypes.SVGAnimatedValue<Aspose.Svg.DataTypes.SVGLength>)(rootElement).Width).BaseVal.Value, ((Aspose.Svg.DataTypes.SVGAnimatedValue<Aspose.Svg.DataTypes.SVGLength>)(rootElement).Height).BaseVal.Value);
		Aspose.Svg.SVGGElement group = (Aspose.Svg.SVGGElement)document.CreateElementNS("http://www.w3.org/2000/svg", "g");
		Aspose.Svg.SVGImageElement imageElement = (Aspose.Svg.SVGImageElement)document.CreateElementNS("http://www.w3.org/2000/svg", "image");
		((Aspose.Svg.DataTypes.SVGAnimatedValue<string>)(imageElement).Href).BaseVal = "data:image;base64," + Convert.ToBase64String(options.Image);
		ConverterStepFour.SetImageSize(imageElement, size, options);
		((Aspose.Svg.Dom.Node)rootElement).AppendChild((Aspose.Svg.Dom.Node)imageElement);
		// The image is first appended to the root. Appending it to the group afterwards moves it,
		// because a DOM node has one parent, so it ends up only inside the group.
		Aspose.Svg.DataTypes.SVGTransform rotation = rootElement.CreateSVGTransform();
		rotation.SetRotate((float)options.RotationAngle, 0f, 0f);
		((Aspose.Svg.SVGGraphicsElement)imageElement).Transform.BaseVal.AppendItem(rotation);
		((Aspose.Svg.Dom.Node)group).AppendChild((Aspose.Svg.Dom.Node)imageElement);
		if (options.Background)
		{
			((Aspose.Svg.Dom.Node)document.RootElement).InsertBefore((Aspose.Svg.Dom.Node)group, ((Aspose.Svg.Dom.Node)document.RootElement).FirstChild);
		}
		else
		{
			((Aspose.Svg.Dom.Node)document.RootElement).AppendChild((Aspose.Svg.Dom.Node)group);
		}
		Aspose.Svg.DataTypes.SVGRect bounds = ((Aspose.Svg.SVGGraphicsElement)group).GetBBox();
		Aspose.Svg.DataTypes.SVGTransform translation = rootElement.CreateSVGTransform();
		// Unlike the text path, the image position comes from ComputeOffset, which uses the
		// measured box and the page size.
		ConverterStepFour.Offset2 offset = ConverterStepFour.ComputeOffset(bounds, size, options);
		translation.SetTranslate(offset.allv(), offset.allu());
		((Aspose.Svg.SVGGraphicsElement)group).Transform.BaseVal.AppendItem(translation);
		return loader;
	}

	private static ConverterStepFour.Offset2 ComputeOffset(Aspose.Svg.DataTypes.SVGRect bounds, System.Drawing.SizeF size, GalnoRas.Conversion.Options.Convert.WatermarkImageOptions options)
	{
		// Example for AutoAlign with an 800x600 page and a 200x100 box: angle 0 centres the image
		// at (300,250). A positive angle centres it vertically at top 250 and sets left to
		// 800-200=600. A negative angle centres it horizontally at left 300, and top works out to
		// bounds.Height, here 100.
		if (options.AutoAlign)
		{
			float top;
			float left;
			if (options.RotationAngle == 0)
			{
				top = size.Height / 2f - bounds.Height / 2f;
				left = size.Width / 2f - bounds.Width / 2f;
			}
			else if (options.RotationAngle > 0)
			{
				top = (size.Height - bounds.Height) / 2f;
				left = size.Width - bounds.Width;
			}
			else
			{
				left = (size.Width - bounds.Width) / 2f;
				top = size.Height - (size.Height - bounds.Height);
			}
			return new ConverterStepFour.Offset2(left, top);
		}
		float manualLeft;
		float manualTop;
		// When the box is larger than the requested Width or Height, the offset shifts by half the
		// excess: Left 10, box width 300 and Width 200 give 10+150-100=60. In manual mode the
		// image's own x and y were already set to Left and Top, so this translation adds to them.
		if (bounds.Width > options.Width || bounds.Height > options.Height)
		{
			manualLeft = options.Left + bounds.Width / 2f - options.Width / 2f;
			manualTop = options.Top + bounds.Height / 2f - options.Height / 2f;
		}
		else
		{
			manualLeft = options.Left;
			manualTop = options.Top;
		}
		return new ConverterStepFour.Offset2(manualLeft, manualTop);
	}

	private static void SetImageSize(Aspose.Svg.SVGImageElement imageElement, System.Drawing.SizeF size, GalnoRas.Conversion.Options.Convert.WatermarkImageOptions options)
	{
		// Manual mode applies the requested size and position directly to the image element.
		if (!options.AutoAlign)
		{
			((Aspose.Svg.DataTypes.SVGAnimatedValue<Aspose.Svg.DataTypes.SVGLength>)(imageElement).Height).BaseVal.Value = (float)options.Height;
			((Aspose.Svg.DataTypes.SVGAnimatedValue<Aspose.Svg.DataTypes.SVGLength>)(imageElement).Width).BaseVal.Value = (float)options.Width;
			((Aspose.Svg.DataTypes.SVGAnimatedValue<Aspose.Svg.DataTypes.SVGLength>)(imageElement).X).BaseVal.Value = (float)options.Left;
			((Aspose.Svg.DataTypes.SVGAnimatedValue<Aspose.Svg.DataTypes.SVGLength>)(imageElement).Y).BaseVal.Value = (float)options.Top;
			return;
		}
		// The bytes are decoded only to read the native pixel size. An image wider than the page
		// is scaled to page width with its aspect ratio kept, so 1600x900 on an 800-wide page
		// becomes 800x450; the height is not capped.
		using (MemoryStream memoryStream = new MemoryStream(options.Image))
		{
			SelneNo.Image image = LoaderFactory2.LoadImage(memoryStream);
			float width = (float)image.Width;
			float height = (float)image.Height;
			if ((float)image.Width > size.Width)
			{
				width = size.Width;
				height = (float)image.Height / (float)image.Width * width;
			}
			((Aspose.Svg.DataTypes.SVGAnimatedValue<Aspose.Svg.DataTypes.SVGLength>)(imageElement).Width).BaseVal.Value = width;
			((Aspose.Svg.DataTypes.SVGAnimatedValue<Aspose.Svg.DataTypes.SVGLength>)(imageElement).Height).BaseVal.Value = height;
		}
	}

	public IConvertibleDocument Process(IConvertibleDocument document, GalnoRas.Conversion.Options.Convert.QuavaLioptions options, CancellationToken cancellationToken = default)
	{
		SvgDocumentLoader svgDocument = document as SvgDocumentLoader;
		GalnoRas.Conversion.Options.Convert.IWatermarkedQuavaLioptions watermarkedQuavaLioptions = options as GalnoRas.Conversion.Options.Convert.IWatermarkedQuavaLioptions;
		if (svgDocument == null || watermarkedQuavaLioptions == null)
		{
			return document;
		}
		GalnoRas.Conversion.Options.Convert.WatermarkTextOptions watermarkTextOptions = watermarkedQuavaLioptions.Watermark as GalnoRas.Conversion.Options.Convert.WatermarkTextOptions;
		if (watermarkTextOptions != null)
		{
			return ConverterStepFour.ApplyTextWatermark(svgDocument, watermarkTextOptions);
		}
		GalnoRas.Conversion.Options.Convert.WatermarkImageOptions watermarkImageOptions = watermarkedQuavaLioptions.Watermark as GalnoRas.Conversion.Options.Convert.WatermarkImageOptions;
		if (watermarkImageOptions != null)
		{
			return ConverterStepFour.ApplyImageWatermark(svgDocument, watermarkImageOptions);
		}
		return document;
	}
}
