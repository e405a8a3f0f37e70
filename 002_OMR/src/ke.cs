/*
 * Lays out and draws the sections of an OMR answer-sheet template, and adds several small data
 * holders and helpers used around it. SectionLayouter splits an area into sections, wraps and
 * measures each config's text, and grows the area along the primary axis to fit the largest
 * section. It then registers each section in a coordinate map, where most drawing is deferred
 * until a rectangle raises its validation event. Text transforms, section indices, border
 * attributes and the inset value set before LayoutSections shape its result. The other types cover
 * bubble JSON, GUID checking, file metadata, mark measurements, stream copying, hashing and bitmap
 * conversion.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using Aspose.OMR;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Attributes;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Images;

/// <summary>
/// Keeps per-layout state between calls: LayoutSections rebuilds the coordinate map and both
/// per-config dictionaries on each call, while transforms, section indices, borders and the inset
/// value persist until changed.
/// </summary>
internal sealed class SectionLayouter
{
	private readonly Aspose.OMR.Generation.GlobalPageSettings pageSettings;

	private readonly Pen primaryPen;

	private readonly Pen secondaryPen;

	private readonly Aspose.OMR.Generation.TemplateCreator templateCreator;

	internal delegate void ThresholdHandler(int threshold);

	internal delegate void TextDrawnHandler(string text, int index, Rectangle area);

	/// <summary>
	/// Multicast target for text drawn inside bubble-array sections; each call receives the section
	/// index, which DrawContext.NotifyTextDrawn supplies.
	/// </summary>
	private TextDrawnHandler textDrawn;

	/// <summary>
	/// Raised with a bubble array's threshold when that threshold is positive.
	/// </summary>
	private ThresholdHandler thresholdChanged;

	private Graphics graphics;

	private Font font;

	private List<int> sectionIndices;

	private int pageIndex;

	private List<Func<string, string>> textTransforms = new List<Func<string, string>>();

	/// <summary>
	/// Wrapped lines per config, filled by MeasureConfig; a config with no entry is not drawn by
	/// LayoutSections.
	/// </summary>
	private Dictionary<Aspose.OMR.Generation.Config.BaseConfig, List<string>> linesByConfig;

	/// <summary>
	/// Font used to measure each config; ContentConfig entries are fonts created here and disposed
	/// on the next LayoutSections call.
	/// </summary>
	private Dictionary<Aspose.OMR.Generation.Config.BaseConfig, Font> fontsByConfig;

	private Aspose.OMR.Generation.Config.Attributes.BorderAttributes borderAttributes;

	private readonly Aspose.OMR.Generation.MovementVectors.BaseMovementVector movementVector;

	private Aspose.OMR.Generation.CoordinateMapping.CoordinateMap coordinateMap;

	/// <summary>
	/// Both pens are optional and are passed on unchanged to every BubbleSheetRenderer this class
	/// creates. Borders start as table-style attributes until UseBorderAttributes replaces them.
	/// </summary>
	internal SectionLayouter(Graphics graphics, Font font, Aspose.OMR.Generation.TemplateCreator templateCreator, Aspose.OMR.Generation.MovementVectors.BaseMovementVector movementVector, Aspose.OMR.Generation.GlobalPageSettings pageSettings, Pen primaryPen = null, Pen secondaryPen = null)
	{
		this.movementVector = movementVector;
		SetGraphics(graphics);
		SetFont(font);
		this.pageSettings = pageSettings;
		this.primaryPen = primaryPen;
		this.secondaryPen = secondaryPen;
		this.templateCreator = templateCreator;
		SetBorderAttributes(Aspose.OMR.Generation.Config.Attributes.BorderAttributes.Table());
	}

	/// <summary>
	/// Adds a handler without a lock: if another thread changes textDrawn between the read and
	/// CompareExchange, the swap fails and the loop retries with the newer delegate, so no
	/// concurrent addition is lost.
	/// </summary>
	internal void AddTextDrawnHandler(TextDrawnHandler handler)
	{
		TextDrawnHandler current = textDrawn;
		TextDrawnHandler previous;
		do
		{
			previous = current;
			TextDrawnHandler combined = (TextDrawnHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref textDrawn, combined, previous);
		}
		while (!ReferenceEquals(current, previous));
	}

	/// <summary>
	/// Same compare-and-swap retry as the add methods; removing a handler that is not attached
	/// leaves the delegate as it was.
	/// </summary>
	internal void RemoveTextDrawnHandler(TextDrawnHandler handler)
	{
		TextDrawnHandler current = textDrawn;
		TextDrawnHandler previous;
		do
		{
			previous = current;
			TextDrawnHandler remaining = (TextDrawnHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref textDrawn, remaining, previous);
		}
		while (!ReferenceEquals(current, previous));
	}

	/// <summary>
	/// Lock-free add, the same retry pattern as AddTextDrawnHandler.
	/// </summary>
	internal void AddThresholdHandler(ThresholdHandler handler)
	{
		ThresholdHandler current = thresholdChanged;
		ThresholdHandler previous;
		do
		{
			previous = current;
			ThresholdHandler combined = (ThresholdHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref thresholdChanged, combined, previous);
		}
		while (!ReferenceEquals(current, previous));
	}

	/// <summary>
	/// Lock-free remove, the same retry pattern as RemoveTextDrawnHandler.
	/// </summary>
	internal void RemoveThresholdHandler(ThresholdHandler handler)
	{
		ThresholdHandler current = thresholdChanged;
		ThresholdHandler previous;
		do
		{
			previous = current;
			ThresholdHandler remaining = (ThresholdHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref thresholdChanged, remaining, previous);
		}
		while (!ReferenceEquals(current, previous));
	}

	private Graphics GetGraphics()
	{
		return graphics;
	}

	private void SetGraphics(Graphics value)
	{
		graphics = value;
	}

	private Font GetFont()
	{
		return font;
	}

	private void SetFont(Font value)
	{
		font = value;
	}

	private Aspose.OMR.Generation.GlobalPageSettings GetPageSettings()
	{
		return pageSettings;
	}

	private Pen GetPrimaryPen()
	{
		return primaryPen;
	}

	private Pen GetSecondaryPen()
	{
		return secondaryPen;
	}

	private Aspose.OMR.Generation.TemplateCreator GetTemplateCreator()
	{
		return templateCreator;
	}

	private List<int> GetSectionIndices()
	{
		return sectionIndices;
	}

	private void SetSectionIndices(List<int> value)
	{
		sectionIndices = value;
	}

	private int GetPageIndex()
	{
		return pageIndex;
	}

	private void SetPageIndex(int value)
	{
		pageIndex = value;
	}

	private List<Func<string, string>> GetTextTransforms()
	{
		return textTransforms;
	}

	private void SetTextTransforms(List<Func<string, string>> value)
	{
		textTransforms = value;
	}

	private Dictionary<Aspose.OMR.Generation.Config.BaseConfig, List<string>> GetLinesByConfig()
	{
		return linesByConfig;
	}

	private void SetLinesByConfig(Dictionary<Aspose.OMR.Generation.Config.BaseConfig, List<string>> value)
	{
		linesByConfig = value;
	}

	private Dictionary<Aspose.OMR.Generation.Config.BaseConfig, Font> GetFontsByConfig()
	{
		return fontsByConfig;
	}

	private void SetFontsByConfig(Dictionary<Aspose.OMR.Generation.Config.BaseConfig, Font> value)
	{
		fontsByConfig = value;
	}

	private Aspose.OMR.Generation.Config.Attributes.BorderAttributes GetBorderAttributes()
	{
		return borderAttributes;
	}

	private void SetBorderAttributes(Aspose.OMR.Generation.Config.Attributes.BorderAttributes value)
	{
		borderAttributes = value;
	}

	private Aspose.OMR.Generation.MovementVectors.BaseMovementVector GetMovementVector()
	{
		return movementVector;
	}

	private Aspose.OMR.Generation.CoordinateMapping.CoordinateMap GetCoordinateMap()
	{
		return coordinateMap;
	}

	private void SetCoordinateMap(Aspose.OMR.Generation.CoordinateMapping.CoordinateMap value)
	{
		coordinateMap = value;
	}

	/// <summary>
	/// Transforms run in the order they were added, each receiving the previous one's output; they
	/// apply to wrapped text and to trigger targets.
	/// </summary>
	internal void AddTextTransform(Func<string, string> transform)
	{
		GetTextTransforms().Add(transform);
	}

	internal void ResetTextTransforms()
	{
		SetTextTransforms(new List<Func<string, string>>());
	}

	/// <summary>
	/// Passing null makes LayoutSections use the plain DivideIntoSecondarySections overload.
	/// </summary>
	internal void UseSectionIndices(List<int> indices)
	{
		SetSectionIndices(indices);
	}

	internal void UseBorderAttributes(Aspose.OMR.Generation.Config.Attributes.BorderAttributes attributes)
	{
		SetBorderAttributes(attributes);
	}

	/// <summary>
	/// The stored value is used as the inset amount when section bounds are shrunk for measuring
	/// and drawing text.
	/// </summary>
	internal void UsePageIndex(int index)
	{
		SetPageIndex(index);
	}

	/// <summary>
	/// Text goes through the transforms before splitting, so the lines and the returned size
	/// describe the transformed text; long-word handling comes from the page settings.
	/// </summary>
	internal List<string> WrapText(string text, Font textFont, Size available, out Size size)
	{
		text = ApplyTextTransforms(text);
		List<string> lines;
		size = GetMovementVector().SplitTextIntoLines(GetGraphics(), text, textFont, available, GetPageSettings().LongWordHandling, out lines);
		return lines;
	}

	/// <summary>
	/// area is passed by reference because its primary-axis size grows to fit the largest measured
	/// section, and the caller sees that new size. count sections are always created and bordered,
	/// but only the first configs.Count can hold content.
	/// </summary>
	internal Aspose.OMR.Generation.CoordinateMapping.CoordinateMap LayoutSections(ref Rectangle area, List<Aspose.OMR.Generation.Config.BaseConfig> configs, Font textFont, Brush brush, int count)
	{
		SetCoordinateMap(new Aspose.OMR.Generation.CoordinateMapping.CoordinateMap(area));
		SetLinesByConfig(new Dictionary<Aspose.OMR.Generation.Config.BaseConfig, List<string>>(configs.Count));
		// Fonts from the previous call are disposed before the dictionary holding them is
		// replaced; otherwise they would no longer be reachable.
		DisposeContentFonts();
		SetFontsByConfig(new Dictionary<Aspose.OMR.Generation.Config.BaseConfig, Font>(configs.Count));
		List<Rectangle> sections;
		if (GetSectionIndices() != null)
		{
			sections = GetMovementVector().DivideIntoSecondarySections(area, count, 0, GetSectionIndices());
		}
		else
		{
			sections = GetMovementVector().DivideIntoSecondarySections(area, count, 0);
		}
		// First pass measures every section so the common primary-axis size is known before
		// anything is placed. Sections beyond the supplied configs are skipped here.
		for (int i = 0; i < count; i++)
		{
			if (i >= configs.Count)
			{
				continue;
			}
			Size size = MeasureConfig(configs[i], sections[i], textFont);
			Size primary = GetMovementVector().MaxPrimaryAxis(area.Size, size);
			area.Size = GetMovementVector().SetPrimaryAxis(area.Size, primary);
		}
		// Second pass gives every section the grown primary size. Each rectangle draws its border
		// once validated, including sections with no config or an unmeasured one.
		for (int j = 0; j < count; j++)
		{
			Rectangle rect = sections[j];
			rect.Size = GetMovementVector().SetPrimaryAxis(rect.Size, area.Size);
			Aspose.OMR.Generation.CoordinateMapping.CoordinateRectangle coordinateRectangle = GetCoordinateMap().AddGraphic(StringResolver.Lookup(-1098459028), rect, -1);
			coordinateRectangle.OnSuccessfullValidation += DrawSectionBorder;
			List<string> value;
			// Only configs that MeasureConfig stored lines for are drawn, so null configs and
			// configs with blank names get a border but no content.
			if (j < configs.Count && configs[j] != null && GetLinesByConfig().TryGetValue(configs[j], out value))
			{
				DrawSection(configs[j], rect, value, textFont, brush, j);
			}
		}
		return GetCoordinateMap();
	}

	/// <summary>
	/// Null or blank-named configs return Size.Empty and record nothing. Every other config is
	/// recorded in both dictionaries with Add, so the same config instance appearing twice in one
	/// layout throws an ArgumentException.
	/// </summary>
	private Size MeasureConfig(Aspose.OMR.Generation.Config.BaseConfig config, Rectangle bounds, Font defaultFont)
	{
		if (config == null || string.IsNullOrWhiteSpace(config.Name))
		{
			return Size.Empty;
		}
		Font textFont = defaultFont;
		// ContentConfig text is measured with its own style's font; all other configs use the
		// caller's font.
		if (config is Aspose.OMR.Generation.Config.Elements.ContentConfig)
		{
			textFont = TextStyle.FromContentConfig(config as Aspose.OMR.Generation.Config.Elements.ContentConfig).CreateFont();
		}
		string text = config.Name;
		// Trigger and write-in sections have no caption, so they are measured with empty text
		// while still getting dictionary entries and therefore being drawn.
		if (config is Aspose.OMR.Generation.Config.Elements.CustomTriggerConfig || config is Aspose.OMR.Generation.Config.Elements.WriteInConfig)
		{
			text = string.Empty;
		}
		// Bounds are shrunk by the value set through UsePageIndex, then the primary-axis extent of
		// the available size is set to 0 before wrapping.
		Size available = RectangleExtensions.Inset(bounds, GetPageIndex(), 0).Size;
		available = GetMovementVector().SetPrimaryAxis(available, 0);
		List<string> value = WrapText(text, textFont, available, out var size);
		GetLinesByConfig().Add(config, value);
		GetFontsByConfig().Add(config, textFont);
		if (config is Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet.BubbleArrayConfig)
		{
			Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet.BubbleArrayConfig bubbleArrayConfig = config as Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet.BubbleArrayConfig;
			// The bubble box is the bubble diameter plus 15 on both axes; a diameter of 20 yields
			// a 35 by 35 box, and the measured size is raised to at least that on each axis.
			int diameter = BubbleSheetRenderer.GetBubbleDiameter(bubbleArrayConfig.BubbleSize) + 15;
			Size bubbleSize = new Size(diameter, diameter);
			size = GetMovementVector().MaxPrimaryAxis(size, bubbleSize);
			size = GetMovementVector().MaxSecondaryAxis(size, bubbleSize);
			// A positive configured height replaces the measured primary-axis size outright, even
			// if it is smaller than the text or bubbles.
			if (bubbleArrayConfig.Height > 0)
			{
				size = GetMovementVector().SetPrimaryAxis(size, bubbleArrayConfig.Height);
			}
		}
		return size;
	}

	/// <summary>
	/// DrawContext and the nested helper objects carry the values each deferred callback needs,
	/// because content and plain text are drawn only when their rectangles raise
	/// OnSuccessfullValidation. Exactly one branch runs per config type.
	/// </summary>
	private void DrawSection(Aspose.OMR.Generation.Config.BaseConfig config, Rectangle bounds, List<string> lines, Font textFont, Brush brush, int index)
	{
		DrawContext context = new DrawContext();
		context.owner = this;
		context.lines = lines;
		context.brush = brush;
		context.index = index;
		context.font = textFont;
		if (config is Aspose.OMR.Generation.Config.Elements.ContentConfig)
		{
			// The content font is created afresh here rather than taken from fontsByConfig, so
			// this drawer keeps its own font instance.
			ContentDrawer contentDrawer = new ContentDrawer();
			contentDrawer.drawContext = context;
			contentDrawer.contentConfig = config as Aspose.OMR.Generation.Config.Elements.ContentConfig;
			contentDrawer.contentFont = TextStyle.FromContentConfig(contentDrawer.contentConfig).CreateFont();
			Aspose.OMR.Generation.CoordinateMapping.CoordinateRectangle coordinateRectangle = GetCoordinateMap().AddGraphic(StringResolver.Lookup(-1098459059), RectangleExtensions.Inset(bounds, GetPageIndex(), 0), -1);
			coordinateRectangle.OnSuccessfullValidation += contentDrawer.DrawContent;
			return;
		}
		if (config is Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet.BubbleArrayConfig)
		{
			Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet.BubbleArrayConfig bubbleArrayConfig = config as Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet.BubbleArrayConfig;
			// The threshold event fires only for positive thresholds, before the array is built.
			if (bubbleArrayConfig.Threshold > 0)
			{
				thresholdChanged?.Invoke(bubbleArrayConfig.Threshold);
			}
			BubbleSheetRenderer renderer = new BubbleSheetRenderer(GetGraphics(), GetFont(), GetTemplateCreator(), GetMovementVector(), GetPrimaryPen(), GetSecondaryPen());
			// Text drawn by the renderer is forwarded to textDrawn tagged with this section's
			// index.
			renderer.AddDrawHandler(context.NotifyTextDrawn);
			Aspose.OMR.Generation.CoordinateMapping.CoordinateMap bubbleMap = renderer.BuildBubbleArray(bounds, bubbleArrayConfig, TextStyle.FromBubbleArrayConfig(bubbleArrayConfig).CreateFont());
			// The renderer's own map is merged into the current one, so the map LayoutSections
			// returns includes the bubble rectangles.
			SetCoordinateMap(GetCoordinateMap() + bubbleMap);
			return;
		}
		if (config is Aspose.OMR.Generation.Config.Elements.CustomTriggerConfig)
		{
			TriggerBinder binder = new TriggerBinder();
			Aspose.OMR.Generation.Config.Elements.CustomTriggerConfig customTriggerConfig = config as Aspose.OMR.Generation.Config.Elements.CustomTriggerConfig;
			// Only trigger type 0 is built; any other type leaves the section with just its
			// border.
			if (customTriggerConfig.TriggerType != 0)
			{
				return;
			}
			// The target passes through the same transforms as section text before the replace
			// trigger is registered.
			string target = ApplyTextTransforms(customTriggerConfig.Target);
			binder.replaceTrigger = GetTemplateCreator().AddReplaceTrigger(customTriggerConfig.Name, target, customTriggerConfig.Value, GetCoordinateMap());
			binder.replaceTrigger.SetRect(bounds);
			BubbleSheetRenderer triggerRenderer = new BubbleSheetRenderer(GetGraphics(), GetFont(), GetTemplateCreator(), GetMovementVector(), GetPrimaryPen(), GetSecondaryPen());
			// Each value label the renderer draws is recorded on the replace trigger along with
			// its rectangle and validity.
			triggerRenderer.AddDrawHandler(binder.BindTrigger);
			Aspose.OMR.Generation.CoordinateMapping.CoordinateMap triggerMap = triggerRenderer.BuildLabelledColumns(bounds, BubbleSpec.FromCustomTrigger(customTriggerConfig), GetFont());
			SetCoordinateMap(GetCoordinateMap() + triggerMap);
		}
		else if (config is WriteInConfig)
		{
			WriteInConfig writeInConfig = config as WriteInConfig;
			// The write-in area is registered as a clip area over the full, uninset section
			// bounds, with its required flag.
			GetTemplateCreator().AddClipArea(writeInConfig.Name, bounds, writeInConfig.Required, GetCoordinateMap(), true);
		}
		else
		{
			// Any other config's wrapped lines are drawn centred in the inset bounds once the
			// rectangle validates.
			Aspose.OMR.Generation.CoordinateMapping.CoordinateRectangle textRectangle = GetCoordinateMap().AddGraphic(StringResolver.Lookup(-1098458969), RectangleExtensions.Inset(bounds, GetPageIndex(), 0), -1);
			textRectangle.OnSuccessfullValidation += context.DrawCenteredText;
		}
	}

	/// <summary>
	/// Drops every text-drawn handler at once by assigning null directly, without the
	/// compare-and-swap loop.
	/// </summary>
	internal void ClearDrawHandler()
	{
		textDrawn = null;
	}

	/// <summary>
	/// Returns the input unchanged when the transform list is null or empty; otherwise it feeds the
	/// text through each transform in turn.
	/// </summary>
	private string ApplyTextTransforms(string value)
	{
		if (GetTextTransforms() == null || GetTextTransforms().Count == 0)
		{
			return value;
		}
		string text = value;
		foreach (Func<string, string> item in GetTextTransforms())
		{
			text = item(text);
		}
		return text;
	}

	/// <summary>
	/// Only ContentConfig fonts are disposed, because every other entry holds the caller's default
	/// font, which this class did not create.
	/// </summary>
	private void DisposeContentFonts()
	{
		if (GetFontsByConfig() == null)
		{
			return;
		}
		foreach (KeyValuePair<Aspose.OMR.Generation.Config.BaseConfig, Font> entry in GetFontsByConfig())
		{
			if (entry.Key is Aspose.OMR.Generation.Config.Elements.ContentConfig)
			{
				entry.Value.Dispose();
			}
		}
	}

	private void DrawSectionBorder(Rectangle area)
	{
		BorderDrawing.DrawBorder(GetGraphics(), area, GetBorderAttributes());
	}

	/// <summary>
	/// Forwards draw callbacks from a trigger renderer into the replace-trigger entry created in
	/// DrawSection.
	/// </summary>
	private sealed class TriggerBinder
	{
		public TargetValueEntry replaceTrigger;

		internal void BindTrigger(string text, Rectangle area, bool isValid)
		{
			replaceTrigger.AddValue(text, area, isValid);
		}
	}

	/// <summary>
	/// Draws content lines with the config's own font and alignment when its rectangle validates.
	/// </summary>
	private sealed class ContentDrawer
	{
		public Font contentFont;

		public Aspose.OMR.Generation.Config.Elements.ContentConfig contentConfig;

		public DrawContext drawContext;

		internal void DrawContent(Rectangle area)
		{
			TextDrawingExtensions.DrawCentered(drawContext.owner.GetGraphics(), drawContext.lines, contentFont, drawContext.brush, area, contentConfig.Alignment);
		}
	}

	/// <summary>
	/// Shared state for one section's deferred callbacks; owner gives access to the layouter's
	/// graphics and text-drawn handlers.
	/// </summary>
	private sealed class DrawContext
	{
		public SectionLayouter owner;

		public List<string> lines;

		public Brush brush;

		public int index;

		public Font font;

		/// <summary>
		/// Reads owner.textDrawn when the event fires, so handlers attached or cleared after layout
		/// still apply; the validity flag is not forwarded.
		/// </summary>
		internal void NotifyTextDrawn(string text, Rectangle area, bool isValid)
		{
			owner.textDrawn?.Invoke(text, index, area);
		}

		internal void DrawCenteredText(Rectangle area)
		{
			// Plain sections always centre their text, unlike content sections, which use the
			// configured alignment.
			TextDrawingExtensions.DrawCentered(owner.GetGraphics(), lines, font, brush, area, Aspose.OMR.Generation.Config.Enums.AlignmentEnum.Center);
		}
	}
}
/// <summary>
/// Newtonsoft.Json serialises these internal properties because they carry JsonProperty attributes;
/// Order fixes their output order. Top and Left are written through IntegerConverter.
/// </summary>
internal class BubbleData
{
	[Newtonsoft.Json.JsonPropertyAttribute(Order = 1, PropertyName = "Value")]
	internal string Value
	{
		get;
		set;
	}

	[Newtonsoft.Json.JsonPropertyAttribute(Order = 2, PropertyName = "Top")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(IntegerConverter))]
	internal int Top
	{
		get;
		set;
	}

	[Newtonsoft.Json.JsonConverterAttribute(typeof(IntegerConverter))]
	[Newtonsoft.Json.JsonPropertyAttribute(Order = 3, PropertyName = "Left")]
	internal int Left
	{
		get;
		set;
	}

	[Newtonsoft.Json.JsonPropertyAttribute(Order = 4, PropertyName = "IsValid")]
	internal bool IsValid
	{
		get;
		set;
	}

	/// <summary>
	/// BubbleWidth and BubbleHeight are left out of the JSON when null.
	/// </summary>
	[Newtonsoft.Json.JsonPropertyAttribute(DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "BubbleWidth")]
	public int? BubbleWidth
	{
		get;
		set;
	}

	[Newtonsoft.Json.JsonPropertyAttribute(DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "BubbleHeight")]
	public int? BubbleHeight
	{
		get;
		set;
	}
}
internal static class GuidParser
{
	/// <summary>
	/// Null or empty text returns false with Guid.Empty. When the pattern matches, the Guid is
	/// built from the whole input string; the regex is constructed anew on every call.
	/// </summary>
	public static bool TryParseGuid(string text, out System.Guid result)
	{
		result = System.Guid.Empty;
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(StringResolver.Lookup(-1098466673));
		System.Text.RegularExpressions.Match match = regex.Match(text);
		if (match.Success)
		{
			result = new System.Guid(text);
			return true;
		}
		return false;
	}
}
internal class StoredFile
{
	private byte[] header;

	private string name;

	private string path;

	private string storage;

	private string extension;

	private string type;

	private long size;

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public string Path
	{
		get
		{
			return path;
		}
		set
		{
			path = value;
		}
	}

	public string Storage
	{
		get
		{
			return storage;
		}
		set
		{
			storage = value;
		}
	}

	public string Extension
	{
		get
		{
			return extension;
		}
		set
		{
			extension = value;
		}
	}

	public string Type
	{
		get
		{
			return type;
		}
		set
		{
			type = value;
		}
	}

	/// <summary>
	/// Arrays longer than 10 bytes are cut to their first 10 into a new array, so a 16-byte input
	/// keeps bytes 0 to 9. Shorter arrays and null are stored as the same reference passed in.
	/// </summary>
	public byte[] Header
	{
		get
		{
			return header;
		}
		set
		{
			byte[] array = new byte[10];
			if (value != null && value.Length > 10)
			{
				System.Array.ConstrainedCopy(value, 0, array, 0, 10);
				header = array;
			}
			else
			{
				header = value;
			}
		}
	}

	public long Size
	{
		get
		{
			return size;
		}
		set
		{
			size = value;
		}
	}
}
internal sealed class MarkCandidate
{
	private int index;

	private MetricSet metrics;

	private FeatureVector layout;

	private Measurements kind;

	private MetricsSnapshot style;

	private double score;

	private Aspose.OMR.Model.Elementary.Point origin;

	private Aspose.OMR.Model.Elementary.BoundingBox bounds;

	private int group;

	private Aspose.OMR.Model.Elementary.Point[] corners;

	private double width;

	private double height;

	private double top;

	private double right;

	private double bottom;

	private bool isFilled;

	private System.Collections.Generic.List<Aspose.OMR.Model.Elementary.Pixel> pixels;

	private double density;

	/// <summary>
	/// A new candidate starts unfilled in group 0 with its index and pixel list; all other
	/// measurements keep default values until set.
	/// </summary>
	internal MarkCandidate(int index, System.Collections.Generic.List<Aspose.OMR.Model.Elementary.Pixel> pixels)
	{
		SetIndex(index);
		SetPixels(pixels);
		SetIsFilled(false);
		SetGroup(0);
	}

	internal int GetIndex()
	{
		return index;
	}

	internal void SetIndex(int value)
	{
		index = value;
	}

	internal MetricSet GetConfig()
	{
		return metrics;
	}

	internal void SetConfig(MetricSet value)
	{
		metrics = value;
	}

	internal FeatureVector GetLayout()
	{
		return layout;
	}

	internal void SetLayout(FeatureVector value)
	{
		layout = value;
	}

	internal Measurements GetKind()
	{
		return kind;
	}

	internal void SetKind(Measurements value)
	{
		kind = value;
	}

	internal MetricsSnapshot GetStyle()
	{
		return style;
	}

	internal void SetStyle(MetricsSnapshot value)
	{
		style = value;
	}

	internal double GetScore()
	{
		return score;
	}

	internal void SetScore(double value)
	{
		score = value;
	}

	internal Aspose.OMR.Model.Elementary.Point GetOrigin()
	{
		return origin;
	}

	internal void SetOrigin(Aspose.OMR.Model.Elementary.Point value)
	{
		origin = value;
	}

	internal Aspose.OMR.Model.Elementary.BoundingBox GetBounds()
	{
		return bounds;
	}

	internal void SetBounds(Aspose.OMR.Model.Elementary.BoundingBox value)
	{
		bounds = value;
	}

	internal int GetGroup()
	{
		return group;
	}

	internal void SetGroup(int value)
	{
		group = value;
	}

	internal Aspose.OMR.Model.Elementary.Point[] GetCorners()
	{
		return corners;
	}

	internal void SetCorners(Aspose.OMR.Model.Elementary.Point[] value)
	{
		corners = value;
	}

	internal double GetWidth()
	{
		return width;
	}

	internal void SetWidth(double value)
	{
		width = value;
	}

	internal double GetHeight()
	{
		return height;
	}

	internal void SetHeight(double value)
	{
		height = value;
	}

	internal double GetTop()
	{
		return top;
	}

	internal void SetTop(double value)
	{
		top = value;
	}

	internal double GetRight()
	{
		return right;
	}

	internal void SetRight(double value)
	{
		right = value;
	}

	internal double GetBottom()
	{
		return bottom;
	}

	internal void SetBottom(double value)
	{
		bottom = value;
	}

	internal bool GetIsFilled()
	{
		return isFilled;
	}

	internal void SetIsFilled(bool value)
	{
		isFilled = value;
	}

	internal System.Collections.Generic.List<Aspose.OMR.Model.Elementary.Pixel> GetPixels()
	{
		return pixels;
	}

	internal void SetPixels(System.Collections.Generic.List<Aspose.OMR.Model.Elementary.Pixel> value)
	{
		pixels = value;
	}

	internal double GetDensity()
	{
		return density;
	}

	internal void SetDensity(double value)
	{
		density = value;
	}
}
internal static class StreamUtil
{
	/// <summary>
	/// A seekable source is flushed and rewound to position 0, so it is copied in full whatever its
	/// current position; a non-seekable source is copied from where it stands. The loop stops only
	/// when Read returns 0, and a bufferSize of 0 copies nothing. The destination is neither
	/// flushed nor rewound.
	/// </summary>
	public static void CopyStream(System.IO.Stream source, System.IO.Stream destination, int bufferSize)
	{
		if (source.CanSeek)
		{
			source.Flush();
			source.Position = 0L;
		}
		byte[] array = new byte[bufferSize];
		int count;
		while ((count = source.Read(array, 0, array.Length)) != 0)
		{
			destination.Write(array, 0, count);
		}
	}
}
/// <summary>
/// Rectangle is a value type; wrapping it in this class lets every holder of one AreaHolder
/// reference see changes made to the same area.
/// </summary>
internal sealed class AreaHolder
{
	internal Rectangle area;

	public AreaHolder(Rectangle area)
	{
		this.area = area;
	}
}
internal sealed class FeatureVector
{
	private double minX;

	private double maxX;

	private double minY;

	private double maxY;

	private double centerX;

	private double centerY;

	private double spread;

	public double GetMinX()
	{
		return minX;
	}

	public void SetMinX(double value)
	{
		minX = value;
	}

	public double GetMaxX()
	{
		return maxX;
	}

	public void SetMaxX(double value)
	{
		maxX = value;
	}

	public double GetMinY()
	{
		return minY;
	}

	public void SetMinY(double value)
	{
		minY = value;
	}

	public double GetMaxY()
	{
		return maxY;
	}

	public void SetMaxY(double value)
	{
		maxY = value;
	}

	public double GetCenterX()
	{
		return centerX;
	}

	public void SetCenterX(double value)
	{
		centerX = value;
	}

	public double GetCenterY()
	{
		return centerY;
	}

	public void SetCenterY(double value)
	{
		centerY = value;
	}

	public double GetSpread()
	{
		return spread;
	}

	public void SetSpread(double value)
	{
		spread = value;
	}

	/// <summary>
	/// Writes one labelled line per stored value, each label taken from StringResolver.
	/// </summary>
	public override string ToString()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.AppendLine(StringResolver.Lookup(-1098472022) + GetMinX().ToString());
		stringBuilder.AppendLine(StringResolver.Lookup(-1098472008) + GetMaxY().ToString());
		stringBuilder.AppendLine(StringResolver.Lookup(-1098472050) + GetMinY().ToString());
		stringBuilder.AppendLine(StringResolver.Lookup(-1098472036) + GetCenterX().ToString());
		stringBuilder.AppendLine(StringResolver.Lookup(-1098471966) + GetMaxX().ToString());
		stringBuilder.AppendLine(StringResolver.Lookup(-1098471952) + GetCenterY().ToString());
		stringBuilder.AppendLine(StringResolver.Lookup(-1098471994) + GetSpread().ToString());
		return stringBuilder.ToString();
	}
}
internal sealed class ComponentFactory
{
	/// <summary>
	/// Each call returns a new TreeClassifier instance typed as DecisionTreeBase.
	/// </summary>
	internal DecisionTreeBase CreateHandler()
	{
		return new TreeClassifier();
	}
}
internal sealed class HashProvider
{
	/// <summary>
	/// Bits128 uses Encoder, Bits256 returns a 32-byte SHA-256 digest, and any other KeySize throws
	/// ArgumentException. The SHA-256 instance is disposed after hashing.
	/// </summary>
	internal static byte[] ComputeHash2(KeySize keySize, byte[] data)
	{
		switch (keySize)
		{
		default:
			throw new System.ArgumentException(StringResolver.Lookup(-1098449593));
		case KeySize.Bits128:
			return new Encoder().Encode(data);
		case KeySize.Bits256:
		{
			using (HashAlgorithm hashAlgorithm = SHA256.Create())
			{
				return hashAlgorithm.ComputeHash(data);
			}
		}
		}
	}
}
internal sealed class NativeImageAdapter : Aspose.OMR.Images.IImage
{
	private readonly PooledByteMatrix matrix;

	private readonly Aspose.OMR.Buffers.PoolFactory poolFactory;

	internal NativeImageAdapter(PooledByteMatrix matrix, Aspose.OMR.Buffers.PoolFactory poolFactory)
	{
		this.matrix = matrix;
		this.poolFactory = poolFactory;
	}

	/// <summary>
	/// Each call builds a new ImageLoader from the pool factory, passing false, and converts the
	/// stored matrix to a Bitmap.
	/// </summary>
	public Bitmap ToNativeBitmap()
	{
		return new ImageLoader(poolFactory, false).ToBitmap(matrix);
	}
}
