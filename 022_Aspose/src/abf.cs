/*
 * Collects independent internal helpers for PSD loading, rendering and export. The main path is
 * the renderer: Rasterize scales the document size, then either captures the flattened image as
 * one raster node or, when a text layer exists at any depth, adds a background raster followed by
 * per-layer raster and glyph nodes. The pixel helpers implement the partial loader callbacks,
 * either forwarding chunks onward or filling buffers in place. The remaining types hold parsed
 * values, build SVG gradient markup, read a font header record, mirror settings into named values
 * or feed layout elements into blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers;
using Aspose.PSD.FileFormats.Psd.Resources;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;
using Aspose.Rendering;

/// <summary>
/// Immutable copy of a layer's bounds, opacities, clipping flag and blend mode, plus the owning
/// document's global angle and bounds, taken once at construction so later edits to the layer do
/// not show here.
/// </summary>
internal struct LayerSnapshot
{
	internal readonly Rectangle LayerBounds;

	internal readonly int GlobalAngle;

	internal readonly Rectangle DocumentBounds;

	internal readonly byte Opacity;

	internal readonly int FillOpacity;

	internal readonly bool BlendClipped;

	internal readonly Aspose.PSD.FileFormats.Core.Blending.BlendMode BlendMode;

	private LayerSnapshot(Layer layer)
	{
		// The container is cast directly, so a layer whose container is not a PsdImage makes this
		// throw InvalidCastException.
		PsdImage image = (PsdImage)layer.Container;
		LayerBounds = layer.ammo();
		GlobalAngle = image.GlobalAngle;
		DocumentBounds = image.Bounds;
		Opacity = layer.Opacity;
		FillOpacity = layer.FillOpacity;
		BlendClipped = layer.BlendClippedElements;
		BlendMode = layer.BlendModeKey;
	}

	/// <summary>
	/// This is the only way to build a snapshot, since the constructor is private.
	/// </summary>
	internal static LayerSnapshot FromLayer(Layer layer)
	{
		return new LayerSnapshot(layer);
	}
}
internal sealed class XmlItemCollection : Collection<XmlItem>
{
	/// <summary>
	/// Emits a fixed 100 by 100 SVG with one radialGradient per item inside defs and a full-size
	/// rect filled with url(#A), so the fill resolves only if some item has the id A. The id,
	/// xlink:href and gradientTransform attributes are written only when non-null. Numbers go
	/// through XmlConvert, which formats independently of culture, so 0.5 stays 0.5 on any locale.
	/// An empty collection yields an empty defs element.
	/// </summary>
	public string ToXml()
	{
		StringBuilder stringBuilder = new StringBuilder("<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:svg=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" width=\"100\" height=\"100\" version=\"1.1\">\n");
		stringBuilder.Append("<defs>\n");
		foreach (XmlItem item in this)
		{
			stringBuilder.Append("<radialGradient\n");
			if (item.aset() != null)
			{
				stringBuilder.Append("\t id=\"" + item.aset() + "\"\n");
			}
			stringBuilder.Append("\t cx=\"" + XmlConvert.ToString(item.aseu()) + "\"\n");
			if (item.asev() != null)
			{
				stringBuilder.Append("\t xlink:href=\"#" + item.asev() + "\"\n");
			}
			stringBuilder.Append("\t cy=\"" + XmlConvert.ToString(item.xgy()) + "\"\n");
			stringBuilder.Append("\t r=\"" + XmlConvert.ToString(item.ases()) + "\"\n");
			stringBuilder.Append("\t fy=\"" + XmlConvert.ToString(item.xgx()) + "\"\n");
			if (item.xgz() != null)
			{
				stringBuilder.Append("\t gradientTransform=\"" + item.xgz() + "\"\n");
			}
			stringBuilder.Append("\t gradientUnits=\"userSpaceOnUse\"\n");
			stringBuilder.Append(">\n");
			stringBuilder.Append("</radialGradient>\n");
		}
		stringBuilder.Append("</defs>\n");
		stringBuilder.Append("<rect x=\"0\" y=\"0\" width=\"100%\" height=\"100%\" fill=\"url(#A)\" />\n");
		stringBuilder.Append("</svg>");
		return stringBuilder.ToString();
	}
}
internal sealed class CaptionDigestResourceFactory : IResourceReader
{
	public int GetBlockCount()
	{
		return 1061;
	}

	/// <summary>
	/// Payloads shorter than 16 bytes throw, with the partly built resource attached to the
	/// exception. Any longer payload is kept whole, and the resource holds the caller's array
	/// itself rather than a copy. Null data fails at the Length check.
	/// </summary>
	public ResourceBlock ParseBlock(byte[] data)
	{
		CaptionDigestResource resource = new CaptionDigestResource();
		if (data.Length < 16)
		{
			throw new PsdImageResourceException("CaptionDigestResource hex string resource data are empty or invalid!", resource);
		}
		resource.Digest = data;
		return resource;
	}
}
[LabelAttribute3]
internal sealed class PsdGarmenixRenderer : PsdRendererBase
{
	/// <summary>
	/// Forwards each loaded chunk to the capture as the rectangle spanned from start to end, so
	/// start (0,10) and end (200,20) become a 200 by 10 rectangle at (0,10).
	/// </summary>
	private sealed class RowSink : IPartialArgb32PixelLoader
	{
		private readonly ImageCapture capture;

		public RowSink(ImageCapture capture)
		{
			this.capture = capture;
		}

		public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
		{
			capture.SetPixels(pixels, new System.Drawing.Rectangle(start.X, start.Y, end.X - start.X, end.Y - start.Y));
		}
	}

	private readonly PsdImage psdImage;

	private readonly ResolutionSetting resolution;

	public PsdGarmenixRenderer(PsdImage image, ResolutionSetting resolution)
	{
		psdImage = image;
		this.resolution = resolution;
	}

	/// <summary>
	/// The page size is the document size after resolution scaling. Without text layers, the
	/// flattened image is the page's only child. With text layers, the page first gets a raster of
	/// a TransformedRasterImage built with no source, and then AddLayers appends nodes for the
	/// top-level layers.
	/// </summary>
	public override GarmenixPage Rasterize(VectorRasterizationOptions options, Rectangle sourceRect)
	{
		SizeF size = ToOutputSize((float)psdImage.Width, (float)psdImage.Height);
		GarmenixPage page = new GarmenixPage(size.Width, size.Height);
		if (ContainsTextLayers(psdImage.Layers))
		{
			RasterImage background = new TransformedRasterImage((RasterImage)null, psdImage.Width, psdImage.Height);
			// The background image is disposed in finally once its node is built, even if
			// capturing throws.
			try
			{
				((GarmenixCompositeNode)page).jpy((GarmenixNode)CreateRasterNode(background, size, PointF.Empty));
			}
			finally
			{
				((IDisposable)background).Dispose();
			}
			AddLayers(psdImage.Layers, (GarmenixCompositeNode)page);
		}
		else
		{
			((GarmenixCompositeNode)page).jpy((GarmenixNode)CreateRasterNode(psdImage, size, PointF.Empty));
		}
		return page;
	}

	/// <summary>
	/// Loads every pixel inside the source's bounds through a RowSink into a capture tied to a new
	/// node at location with the given size. The capture is disposed before the node is returned,
	/// and the whole step runs inside the scope from ExportScopeFactory.adox().
	/// </summary>
	private static RasterNode CreateRasterNode(RasterImage source, SizeF size, PointF location)
	{
		using (ExportScopeFactory.adox())
		{
			RasterNode node = new RasterNode(GdiConversions.FromDrawingPointF(location), GdiConversions.FromDrawingSizeF(size));
			ImageCapture capture = new ImageCapture(GdiConversions.FromDrawingSize(source.Size), node);
			try
			{
				IPartialArgb32PixelLoader loader = new RowSink(capture);
				source.LoadPartialArgb32Pixels(source.Bounds, loader);
			}
			finally
			{
				((IDisposable)capture).Dispose();
			}
			return node;
		}
	}

	/// <summary>
	/// Searches groups depth-first; a null array counts as having no text layers.
	/// </summary>
	private static bool ContainsTextLayers(Layer[] layers)
	{
		if (layers == null)
		{
			return false;
		}
		foreach (Layer layer in layers)
		{
			if (layer is TextLayer)
			{
				return true;
			}
			if (layer is LayerGroup && ContainsTextLayers(((LayerGroup)layer).Layers))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Walks only the given array: hidden layers are ignored and a LayerGroup entry adds no node.
	/// An adjustment layer adds another raster of the whole document at full output size. Other
	/// layers need a positive width or height and are placed at their scaled left and top.
	/// </summary>
	private void AddLayers(Layer[] layers, GarmenixCompositeNode node)
	{
		using (ExportScopeFactory.adox())
		{
			if (layers == null)
			{
				return;
			}
			foreach (Layer layer in layers)
			{
				if (layer.IsVisible)
				{
					if (layer is LayerGroup)
					{
						continue;
					}
					if (layer is TextLayer)
					{
						AddTextLayer((TextLayer)layer, node);
					}
					else if (layer is AdjustmentLayer)
					{
						SizeF imageSize = ToOutputSize((float)psdImage.Width, (float)psdImage.Height);
						node.jpy((GarmenixNode)CreateRasterNode(psdImage, imageSize, PointF.Empty));
					}
					else if (layer.Width > 0 || layer.Height > 0)
					{
						SizeF layerSize = ToOutputSize((float)layer.Width, (float)layer.Height);
						SizeF offset = ToOutputSize((float)layer.Left, (float)layer.Top);
						PointF location = offset.ToPointF();
						node.jpy((GarmenixNode)CreateRasterNode(layer, layerSize, location));
					}
				}
			}
		}
	}

	/// <summary>
	/// A TransformMatrix with exactly six entries puts an affine matrix on the canvas. Entries 0 to
	/// 3 are used as given, but the translation comes from the scaled top-left of the layer's
	/// ammo() bounds, not from entries 4 and 5. The canvas joins the node before its glyphs are
	/// added, and every laid-out item becomes one glyph node sharing a single stroke style.
	/// </summary>
	private void AddTextLayer(TextLayer layer, GarmenixCompositeNode node)
	{
		GarmenixCanvas canvas = new GarmenixCanvas();
		if (layer.TransformMatrix != null && layer.TransformMatrix.Length == 6)
		{
			float left = layer.ammo().Left;
			Rectangle bounds = layer.ammo();
			SizeF offset = ToOutputSize(left, (float)bounds.Top);
			canvas.nui(new AffineMatrix2((float)layer.TransformMatrix[0], (float)layer.TransformMatrix[1], (float)layer.TransformMatrix[2], (float)layer.TransformMatrix[3], offset.Width, offset.Height));
		}
		node.jpy((GarmenixNode)canvas);
		TextGlyphBuilder builder = new TextGlyphBuilder(layer);
		List<Pair<LayoutItem, PointF>> items = builder.aplk();
		StrokeStyle stroke = new StrokeStyle(RgbColor.ahfs);
		foreach (Pair<LayoutItem, PointF> item in items)
		{
			GarmenixGlyphs glyphs = CreateGlyphs(item.First(), item.Second());
			glyphs.aoqg(stroke);
			((GarmenixCompositeNode)canvas).jpy((GarmenixNode)glyphs);
		}
	}

	/// <summary>
	/// The font size and the item's oov size get the same resolution scaling as the layer geometry,
	/// and only the width of the scaled font size is used. The origin adds item.oor.Bottom to the
	/// location's Y before scaling.
	/// </summary>
	private GarmenixGlyphs CreateGlyphs(LayoutItem item, PointF location)
	{
		Aspose.PSD.Font font = item.oot.yjk;
		BrushBase brush = new SolidFillBrush(new RgbColor(item.oot.yjm.ToArgb()));
		SizeF scaledSize = ToOutputSize(font.Size, font.Size);
		float fontSize = scaledSize.Width;
		TextFontMetrics metrics = FontManager.GetDefault().CreateFont(font.Name, fontSize, (System.Drawing.FontStyle)font.Style);
		SizeF scale = ToOutputSize(item.oov.Width, item.oov.Height);
		PointF origin = ToOutputSize((float)location.X, location.Y + item.oor.Bottom).ToPointF();
		GarmenixGlyphs glyphs = new GarmenixGlyphs(metrics, brush, (StrokeStyle)null, GdiConversions.FromDrawingPointF(origin), item.ooq, GdiConversions.FromDrawingSizeF(scale), 0f);
		return glyphs;
	}

	/// <summary>
	/// Converts a size from the document's resolution to the requested one; when no resolution was
	/// requested, the document resolution serves as both source and target.
	/// </summary>
	private SizeF ToOutputSize(float width, float height)
	{
		ResolutionSetting sourceResolution = new ResolutionSetting(psdImage.HorizontalResolution, psdImage.VerticalResolution);
		return ResolutionSetting.aojz(new SizeF(width, height), sourceResolution, resolution ?? sourceResolution);
	}
}
internal sealed class DefaultRenderingHandler : EmbeddedFileInfo
{
}
internal sealed class EmptyContext
{
}
/// <summary>
/// Keeps typed settings and mirrors them into named values through SetValue; GetValues builds a
/// fresh dictionary from the current state on every call.
/// </summary>
internal sealed class SerializableSettings : OptionsContainer
{
	private ObjectList<SettingsHolder> items;

	private NestedSettings colorOptions;

	public NestedSettings GetColorOptions()
	{
		return colorOptions;
	}

	private void SetColorOptions(NestedSettings value)
	{
		colorOptions = value;
	}

	public ObjectList<SettingsHolder> GetItems()
	{
		return items;
	}

	/// <summary>
	/// Replaces the contents of the existing list rather than the instance, so the handler attached
	/// in SubscribeToChanges stays on the list that GetItems returns. The new items are then stored
	/// under the key the constructor used.
	/// </summary>
	public void SetItems(ObjectList<SettingsHolder> value)
	{
		items.ReplaceItems(value);
		SetValue("SaveForWebWarning", value.ToObjectList());
	}

	public void NotifyIndex(int value)
	{
		SetValue("SaveForWebWarningLanguage", value);
	}

	internal override Dictionary<string, object> GetValues()
	{
		Dictionary<string, object> values = new Dictionary<string, object>
		{
			{
				"SaveFormatOptions",
				GetColorOptions().GetValues()
			},
			{
				"SaveForWebWarning",
				items.ToObjectList()
			},
			{
				"SaveForWebWarnings",
				PostScriptSerializer.CopyToObjectList<int>(new List<object>(), aqho())
			},
			{
				"SaveForWebWarningLanguage",
				aqhp()
			}
		};
		return values;
	}

	/// <summary>
	/// Builds the defaults in order: new color options, one default holder, nqa with a single 5,
	/// language index 1, then both option groups written as values. Change handlers are attached
	/// only after all of this is done.
	/// </summary>
	public SerializableSettings()
	{
		SetColorOptions(new NestedSettings());
		items = new ObjectList<SettingsHolder>();
		SettingsHolder holder = new SettingsHolder();
		items.AddItem(holder);
		List<int> list = new List<int>();
		list.Add(5);
		nqa(list);
		NotifyIndex(1);
		SetValue("SaveFormatOptions", GetColorOptions().GetValues());
		SetValue("SaveForWebWarning", items.ToObjectList());
		SubscribeToChanges();
	}

	/// <summary>
	/// Routes change events from both the color options and the item list to aewi, so both must
	/// already exist when this runs.
	/// </summary>
	private void SubscribeToChanges()
	{
		GetColorOptions().aewg(new EventHandler(aewi));
		GetItems().aewg(new EventHandler(aewi));
	}
}
/// <summary>
/// Base for loaders that map incoming ARGB chunks onto a palette and pass the results to Loader.
/// Subclasses implement Process and can call ApplyReplacement to substitute a transparent color.
/// </summary>
internal abstract class DitheringPixelLoader : DisposableObject, IInfoHolder, IPartialArgb32PixelLoader
{
	protected readonly bool UseReplacement;

	protected readonly Rectangle Bounds;

	protected readonly int FirstValue;

	protected readonly int MatchValue;

	protected readonly int ReplacementBase;

	protected readonly int ReplacementValue;

	protected readonly IPartialArgb32PixelLoader Loader;

	protected readonly IColorPalette Palette;

	protected readonly CachedColorPalette PaletteMap;

	private readonly int width;

	private readonly int height;

	private BlockKind options;

	protected DitheringPixelLoader(int width, int height, int bitsPerPixel, Rectangle paletteBounds, IPartialArgb32PixelLoader pixelLoader, IColorPalette palette)
	{
		Loader = pixelLoader;
		this.width = width;
		this.height = height;
		Bounds = paletteBounds;
		// A palette is derived from bitsPerPixel only when none is supplied: 1 gives monochrome, 4
		// and 8 give grayscale, and any other value throws. A supplied palette is accepted at any
		// bit depth.
		if (palette == null)
		{
			switch (bitsPerPixel)
			{
			case 1:
				Palette = ColorPaletteHelper.CreateMonochrome();
				break;
			case 4:
				Palette = ColorPaletteHelper.Create4BitGrayscale(false);
				break;
			case 8:
				Palette = ColorPaletteHelper.Create8BitGrayscale(false);
				break;
			default:
				throw new ArgumentOutOfRangeException("bitsPerPixel");
			}
		}
		else
		{
			Palette = palette;
		}
		// PaletteMap wraps whichever palette was chosen, so every instance has one.
		PaletteMap = new CachedColorPalette(Palette);
	}

	/// <summary>
	/// Both match fields take originalTransparentColor and both replacement fields take
	/// transparentColor. The shorter constructor leaves UseReplacement false, which turns
	/// replacement off.
	/// </summary>
	protected DitheringPixelLoader(int width, int height, int bitsPerPixel, Rectangle paletteBounds, IPartialArgb32PixelLoader pixelLoader, bool isTransparent, int originalTransparentColor, int transparentColor, IColorPalette palette)
		: this(width, height, bitsPerPixel, paletteBounds, pixelLoader, palette)
	{
		UseReplacement = isTransparent;
		FirstValue = originalTransparentColor;
		MatchValue = originalTransparentColor;
		ReplacementBase = transparentColor;
		ReplacementValue = transparentColor;
	}

	public int GetWidth()
	{
		return width;
	}

	public int GetHeight()
	{
		return height;
	}

	public BlockKind Options
	{
		get
		{
			BlockKind result;
			// An unset value reads back as BlockKind.qvg, so the getter never returns null, and
			// assigning null restores that default.
			if (options == null)
			{
				result = BlockKind.qvg;
			}
			else
			{
				result = options;
			}
			return result;
		}
		set
		{
			options = value;
		}
	}

	public abstract void Process(Rectangle rectangle, int[] pixels, Point start, Point end);

	/// <summary>
	/// Threshold dithering builds a PaletteQuantizingLoader, which is not passed the palette
	/// argument. Floyd-Steinberg receives the palette. Any other method throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public static DitheringPixelLoader Create(DitheringMethod ditheringMethod, int bitsPerPixel, IColorPalette palette, int width, int height, Rectangle paletteBounds, IPartialArgb32PixelLoader pixelLoader, bool isTransparent, int originalTransparentColor, int transparentColor)
	{
		DitheringMethod method = ditheringMethod;
		DitheringPixelLoader result;
		switch (method)
		{
		case DitheringMethod.ThresholdDithering:
			result = new PaletteQuantizingLoader(width, height, paletteBounds, bitsPerPixel, pixelLoader, isTransparent, originalTransparentColor, transparentColor);
			break;
		case DitheringMethod.FloydSteinbergDithering:
			result = new FloydSteinbergDitherLoader(width, height, paletteBounds, bitsPerPixel, palette, pixelLoader, isTransparent, originalTransparentColor, transparentColor);
			break;
		default:
			throw new ArgumentOutOfRangeException("ditheringMethod");
		}
		return result;
	}

	/// <summary>
	/// Same as Create, with transparency replacement switched off.
	/// </summary>
	public static DitheringPixelLoader CreateDefault(DitheringMethod ditheringMethod, int bitsPerPixel, IColorPalette palette, int width, int height, Rectangle paletteBounds, IPartialArgb32PixelLoader pixelLoader)
	{
		return Create(ditheringMethod, bitsPerPixel, palette, width, height, paletteBounds, pixelLoader, false, 0, 0);
	}

	/// <summary>
	/// With UseReplacement true, MatchValue 0x00FF00 and ReplacementValue 0, an input of 0x00FF00
	/// becomes 0 and every other color passes through unchanged.
	/// </summary>
	protected int ApplyReplacement(int color)
	{
		int result = color;
		if (UseReplacement && color == MatchValue)
		{
			result = ReplacementValue;
		}
		return result;
	}
}
internal sealed class FontHeaderRecord
{
	internal ushort EntryCount;

	internal short OriginX;

	internal ushort SourceWidth;

	internal ushort SourceHeight;

	internal ushort Units;

	internal short Offset1;

	internal short Offset2;

	internal short Offset3;

	internal short Offset4;

	internal short Offset5;

	internal short Offset6;

	internal short Offset7;

	internal short Offset8;

	internal short Offset9;

	internal short Offset10;

	internal short Offset11;

	internal byte[] Signature;

	internal uint Length;

	internal uint Extra1;

	internal uint Extra2;

	internal uint Extra3;

	internal byte[] Reserved;

	internal ushort StyleFlags;

	internal ushort Weight;

	internal ushort Stretch;

	internal short Slant;

	internal short Spacing;

	internal short Kerning;

	internal ushort Align;

	internal ushort Justify;

	internal uint Checksum;

	internal uint Checksum2;

	internal short Left;

	internal short Top;

	internal ushort Right;

	internal ushort Bottom;

	internal ushort Mark;

	/// <summary>
	/// Reads the fields in a fixed order, so moving any statement shifts every later field.
	/// EntryCount gates the optional parts: the three extra values and the two checksums are read
	/// only when it is above zero, and Left through Mark only when it is above one. Skipped fields
	/// stay zero.
	/// </summary>
	internal FontHeaderRecord(FontReader r)
	{
		EntryCount = r.apez();
		OriginX = r.apey();
		SourceWidth = r.apez();
		SourceHeight = r.apez();
		Units = r.apez();
		Offset1 = r.apey();
		Offset2 = r.apey();
		Offset3 = r.apey();
		Offset4 = r.apey();
		Offset5 = r.apey();
		Offset6 = r.apey();
		Offset7 = r.apey();
		Offset8 = r.apey();
		Offset9 = r.apey();
		Offset10 = r.apey();
		Offset11 = r.apey();
		Signature = r.apff(10);
		Length = r.apex();
		if (EntryCount > 0)
		{
			Extra1 = r.apex();
			Extra2 = r.apex();
			Extra3 = r.apex();
		}
		Reserved = r.apff(4);
		StyleFlags = r.apez();
		Weight = r.apez();
		Stretch = r.apez();
		Slant = r.apey();
		Spacing = r.apey();
		Kerning = r.apey();
		Align = r.apez();
		Justify = r.apez();
		if (EntryCount <= 0)
		{
			return;
		}
		Checksum = r.apex();
		Checksum2 = r.apex();
		if (EntryCount <= 1)
		{
			return;
		}
		Left = r.apey();
		Top = r.apey();
		Right = r.apez();
		Bottom = r.apez();
		Mark = r.apez();
	}

	/// <summary>
	/// Maps StyleFlags bit 1 to Italic, 2 to Underline, 0x10 to Strikeout and 0x20 to Bold, and
	/// ignores other bits; 0x21 yields Bold | Italic.
	/// </summary>
	internal System.Drawing.FontStyle GetFontStyle()
	{
		System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
		if ((StyleFlags & 1) != 0)
		{
			style |= System.Drawing.FontStyle.Italic;
		}
		if ((StyleFlags & 2) != 0)
		{
			style |= System.Drawing.FontStyle.Underline;
		}
		if ((StyleFlags & 0x10) != 0)
		{
			style |= System.Drawing.FontStyle.Strikeout;
		}
		if ((StyleFlags & 0x20) != 0)
		{
			style |= System.Drawing.FontStyle.Bold;
		}
		return style;
	}
}
internal sealed class ObjectProcessingException : RenderException2
{
	public ObjectProcessingException(EquatableKey vectorType, string message)
		: base(BuildMessage(vectorType, message))
	{
	}

	public ObjectProcessingException(EquatableKey vectorType, string message, Exception innerException)
		: base(BuildMessage(vectorType, message), innerException)
	{
	}

	/// <summary>
	/// Prefixes the target type: a key whose ToString gives Svg, with the message Bad path,
	/// produces "An error occurred while converting to Svg. Bad path".
	/// </summary>
	private static string BuildMessage(EquatableKey vectorType, string message)
	{
		return string.Format("An error occurred while converting to {0}. {1}", vectorType.ToString(), message);
	}
}
/// <summary>
/// Plain holder for seven channel values; the setters store any int with no range check.
/// </summary>
internal sealed class NumericState
{
	private int red;

	private int green;

	private int blue;

	private int alpha;

	private int cyan;

	private int magenta;

	private int yellow;

	public int GetRed()
	{
		return red;
	}

	public void SetRed(int value)
	{
		red = value;
	}

	public int GetGreen()
	{
		return green;
	}

	public void SetGreen(int value)
	{
		green = value;
	}

	public int GetBlue()
	{
		return blue;
	}

	public void SetBlue(int value)
	{
		blue = value;
	}

	public int GetAlpha()
	{
		return alpha;
	}

	public void SetAlpha(int value)
	{
		alpha = value;
	}

	public int GetCyan()
	{
		return cyan;
	}

	public void SetCyan(int value)
	{
		cyan = value;
	}

	public int GetMagenta()
	{
		return magenta;
	}

	public void SetMagenta(int value)
	{
		magenta = value;
	}

	public int GetYellow()
	{
		return yellow;
	}

	public void SetYellow(int value)
	{
		yellow = value;
	}
}
internal sealed class CompositeEntry : RecordBase
{
	private ColorIndexTable parent;

	private List<BlockBase> children = new List<BlockBase>();

	internal CompositeEntry(long minOffset, long maxOffset)
		: base(minOffset, maxOffset)
	{
	}

	public ColorIndexTable GetParent()
	{
		return parent;
	}

	/// <summary>
	/// Returns a new array on each call, so callers cannot change the internal child list through
	/// it.
	/// </summary>
	public BlockBase[] GetChildren()
	{
		return children.ToArray();
	}
}
internal sealed class Rgb48ValueDecoder : PackedBitReader
{
	private readonly bool littleEndian;

	private readonly int bytesPerPixel;

	public Rgb48ValueDecoder(int bitsPerPixel, int width, int height, Rectangle bounds, TiffByteOrder order)
		: base(bitsPerPixel, width, height, bounds)
	{
		bytesPerPixel = bitsPerPixel / 8;
		littleEndian = order == TiffByteOrder.LittleEndian;
	}

	/// <summary>
	/// Decodes width pixels starting at sourceIndex, advancing bitsPerPixel / 8 bytes per pixel (6
	/// for 48 bits), and reads each 16-bit channel in the TIFF byte order.
	/// </summary>
	protected override void EmitRun(object destinationArray, ref int destinationIndex, IList<byte> data, int sourceIndex, int pixelsCount, int width)
	{
		long[] array = (long[])destinationArray;
		bool isLittleEndian = littleEndian;
		for (int i = 0; i < width; i++)
		{
			int red;
			int green;
			int blue;
			if (isLittleEndian)
			{
				red = (data[sourceIndex + 1] << 8) | data[sourceIndex];
				green = (data[sourceIndex + 3] << 8) | data[sourceIndex + 2];
				blue = (data[sourceIndex + 5] << 8) | data[sourceIndex + 4];
			}
			else
			{
				red = (data[sourceIndex] << 8) | data[sourceIndex + 1];
				green = (data[sourceIndex + 2] << 8) | data[sourceIndex + 3];
				blue = (data[sourceIndex + 4] << 8) | data[sourceIndex + 5];
			}
			// The constant sets the top 16 bits, and red, green and blue fill bits 32-47, 16-31
			// and 0-15. Big-endian bytes 12 34 56 78 9A BC therefore become 0xFFFF123456789ABC.
			long value = -281474976710656L | ((long)red << 32) | ((long)green << 16) | (uint)blue;
			array[destinationIndex++] = value;
			sourceIndex += bytesPerPixel;
		}
	}
}
internal sealed class SolidColorFiller : IPartialArgb32PixelLoader
{
	private readonly int color;

	private readonly Rectangle bounds;

	internal SolidColorFiller(int color, Rectangle bounds)
	{
		this.color = color;
		this.bounds = bounds;
	}

	/// <summary>
	/// Fills only the part of rectangle that lies inside bounds, shifted by src into buffer
	/// coordinates, with rectangle.Width as the row stride. With rectangle and src at the origin, a
	/// rectangle 10 wide and bounds at (2,3) sized 4 by 2, indices 32 to 35 and 42 to 45 get the
	/// color.
	/// </summary>
	public void Process(Rectangle rectangle, int[] array, Point src, Point dest)
	{
		Rectangle area = Rectangle.Intersect(rectangle, bounds);
		area.Location -= new Size(src);
		for (int i = area.Y; i < area.Bottom; i++)
		{
			int rowOffset = i * rectangle.Width;
			for (int j = area.X; j < area.Right; j++)
			{
				int index = j + rowOffset;
				array[index] = color;
			}
		}
	}
}
/// <summary>
/// Carries two compared values, a name and an optional exception; only the handled and flagged
/// marks can change after construction.
/// </summary>
internal sealed class OperationResult
{
	private bool handled;

	private readonly Exception exception;

	private readonly object firstValue;

	private readonly object secondValue;

	private readonly string message;

	private bool flagged;

	internal OperationResult(object left, object right, string name, Exception exception)
	{
		firstValue = left;
		secondValue = right;
		this.exception = exception;
		message = name;
	}

	internal bool IsHandled()
	{
		return handled;
	}

	internal void SetHandled(bool value)
	{
		handled = value;
	}

	public Exception GetException()
	{
		return exception;
	}

	public object FirstValue
	{
		get
		{
			return firstValue;
		}
	}

	public object SecondValue
	{
		get
		{
			return secondValue;
		}
	}

	public string GetMessage()
	{
		return message;
	}

	public bool IsFlagged()
	{
		return flagged;
	}

	public void SetFlagged(bool value)
	{
		flagged = value;
	}
}
internal sealed class BitUnpackingLoader : IPartialRawDataLoader
{
	private readonly bool reverseColors;

	private readonly IPartialRawDataLoader loader;

	public BitUnpackingLoader(bool reverseColors, IPartialRawDataLoader loader)
	{
		this.reverseColors = reverseColors;
		this.loader = loader;
	}

	public void Process(Rectangle rect, byte[] data, Point src, Point dest)
	{
		Process(rect, data, src, dest, (LoadOptions)null);
	}

	/// <summary>
	/// Expands packed 1-bit pixels, most significant bit first, into one byte per pixel. Each row
	/// starts on a fresh input byte, so leftover bits at the end of a row are skipped. With
	/// reverseColors true each output byte is the raw bit, 0 or 1; otherwise set bits become 255
	/// and clear bits 0. Width 3 with input byte 0xA0 gives 255, 0, 255.
	/// </summary>
	public void Process(Rectangle rect, byte[] data, Point src, Point dest, LoadOptions loadOptions)
	{
		int bitsLeft;
		int outputIndex;
		// Sized for eight outputs per input byte, then trimmed to the width times height entries
		// actually written before forwarding.
		byte[] array = new byte[data.Length * 8];
		int width = rect.Width;
		bool rawBits = reverseColors;
		int inputIndex = 0;
		outputIndex = 0;
		for (int i = 0; i < rect.Height; i++)
		{
			bitsLeft = 0;
			int current = 0;
			for (int j = 0; j < width; j++)
			{
				if (bitsLeft == 0)
				{
					current = data[inputIndex++];
					bitsLeft = 8;
				}
				int bit = current >> bitsLeft - 1 & 1;
				bitsLeft--;
				if (rawBits)
				{
					array[outputIndex++] = (byte)bit;
					continue;
				}
				if (bit != 0)
				{
					array[outputIndex++] = byte.MaxValue;
				}
				else
				{
					array[outputIndex++] = 0;
				}
			}
		}
		if (outputIndex < array.Length)
		{
			Array.Resize(ref array, outputIndex);
		}
		loader.Process(rect, array, src, dest, loadOptions);
	}
}
internal sealed class SequenceQueue
{
	protected PageLayoutBuilder owner;

	protected Queue queue = new Queue();

	public SequenceQueue(PageLayoutBuilder record)
	{
		owner = record;
	}

	public bool IsEmpty()
	{
		return queue.Count == 0;
	}

	public void Enqueue(LayoutElementBase record)
	{
		queue.Enqueue(record);
	}

	public LayoutElementBase Dequeue()
	{
		return (LayoutElementBase)queue.Dequeue();
	}

	/// <summary>
	/// Appends a new block to the owner, then moves queued elements into it for as long as the
	/// splitter accepts the element at the head. A SpecialItem left at the head is then dropped.
	/// The block is returned only when its Clear() result is positive; otherwise the method returns
	/// null, though the block has already been appended to the owner.
	/// </summary>
	public SizedCollection BuildBlock()
	{
		SizedCollection block = owner.AppendDefault();
		TextFrameSplitter splitter = owner.GetHost();
		while (queue.Count > 0 && splitter.TrySplitBlock(block, (LayoutElementBase)queue.Peek()))
		{
			Dequeue();
		}
		if (queue.Count > 0 && queue.Peek() is SpecialItem)
		{
			Dequeue();
		}
		if (((NodeCollectionBase)block).Clear() > 0)
		{
			return block;
		}
		return null;
	}
}
