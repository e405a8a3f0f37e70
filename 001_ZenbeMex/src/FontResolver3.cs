/*
 * Walks a parsed element tree to apply style rules through a FrameWriter, then resolves references
 * into cached shapes, transforms and fills. LayoutStyle is the entry point: it records the root as
 * the current style, gets a writer (building rules from the root when none were given), visits
 * each descendant to register ids and merge writer content into attributes, and finally sizes the
 * root. The lookup methods normalize a reference, check a per-kind cache and resolve the element
 * through ekba. blockStack holds enclosing block elements for percentage sizes, and groupStack
 * holds the ShapeGroups opened by PushElement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

partial class FontResolver3
{
	/// <summary>
	/// Passes null elements, rules and writer, so the id map starts empty and CreateFrameWriter
	/// builds the rules later.
	/// </summary>
	internal FontResolver3(string path, ResourceLoader3 loader, DocumentContext5 context, ZenbeMex.Shaping.ITextShaperFactory shaperFactory, bool defaultSize, bool loaded) : this(path, loader, (IDictionary<string, ElementNode5>) null, (IList<FieldInstruction2>) null, (FrameWriter) null, context, shaperFactory, defaultSize, loaded) {
	}
	internal FontResolver3(string path, ResourceLoader3 loader, IDictionary<string, ElementNode5> elements, IList<FieldInstruction2> ruleList, FrameWriter writer, DocumentContext5 context, ZenbeMex.Shaping.ITextShaperFactory shaperFactory, bool defaultSize, bool loaded) {
		documentContext = context;
		basePath = path == null ? string.Empty : path;
		resourceLoader = loader == null ? new ResourceLoader3() : loader;
		IDictionary<string, ElementNode5> map;
		// A given dictionary is used as is, so ids registered during the walk are added to the
		// caller's map.
		if (elements != null) {
			map = elements;
		}
		else {
			IDictionary<string, ElementNode5> created = new Dictionary<string, ElementNode5>();
			map = created;
		}
		elementsById = map;
		// The style list is a copy of the given map's values taken now, so ids registered later
		// are not in it.
		this.SetStyleList(elements == null ? new List<ElementNode5>() : new List<ElementNode5>((IEnumerable<ElementNode5>) elements.Values));
		lineLayoutBuilder = new LineLayoutBuilder(this, this.GetDocumentContext().bohg(), shaperFactory);
		// Leaves one unattached base group on groupStack before any caller pushes.
		this.PushElement(false);
		rules = ruleList;
		sharedWriter = writer;
		useDefaultSize = defaultSize;
		SetFontLoaded(loaded);
	}
	/// <summary>
	/// The warning is dropped when the context has no callback; the source is always Svg.
	/// </summary>
	internal void RaiseWarning(ZenbeMex.WarningType type, string message) {
		if (GetWarningCallback() != null) {
			GetWarningCallback().Warning(new ZenbeMex.WarningInfo(type, ZenbeMex.WarningSource.Svg, message));
		}
	}
	internal void AddElementNode(Drawable drawable) {
		ekay().ahsr(drawable);
	}
	/// <summary>
	/// Only non-null results are cached, so a reference that resolves to nothing is looked up again
	/// on every call and returns null.
	/// </summary>
	internal PathData GetTypeface(string reference) {
		reference = NormalizeReference(reference);
		PathData path;
		if (pathCache.TryGetValue(reference, out path)) {
			return path;
		}
		ElementNode5 element = ekba(reference);
		if (element != null) {
			path = SectionLayoutFactory.ExtractLastChildShape(this, element);
			if (path != null) {
				pathCache.Add(reference, path);
			}
		}
		return path;
	}
	/// <summary>
	/// Same pattern as GetTypeface, but with ExtractGroupedShape and its own cache, so one
	/// reference can hold an entry in both.
	/// </summary>
	internal PathData GetFallbackTypeface(string reference) {
		reference = NormalizeReference(reference);
		PathData path;
		if (fallbackPathCache.TryGetValue(reference, out path)) {
			return path;
		}
		ElementNode5 element = ekba(reference);
		if (element != null) {
			path = SectionLayoutFactory.ExtractGroupedShape(this, element);
			if (path != null) {
				fallbackPathCache.Add(reference, path);
			}
		}
		return path;
	}
	/// <summary>
	/// The cache is keyed by display text and read only for elements with numbering, but it is
	/// written for every non-null fill, so elements without numbering always rebuild and overwrite
	/// their entry.
	/// </summary>
	internal FillSource2 GetShapedText(ElementNode5 element, RectangleF bounds) {
		if (element.GetNumbering() != null && fillCache.TryGetValue(element.GetDisplayText(), out var fill)) {
			return fill;
		}
		fill = DocumentLayoutCalculator.CreateNodeLayout(this, element, bounds);
		if (fill != null) {
			fillCache[element.GetDisplayText()] = fill;
		}
		return fill;
	}
	/// <summary>
	/// Unlike the path lookups, this caches whatever Create returns once the element is found; when
	/// no element is found it returns null and caches nothing.
	/// </summary>
	internal ShapeTransform GetFontData(string reference) {
		reference = NormalizeReference(reference);
		ShapeTransform transform;
		if (transformCache.TryGetValue(reference, out transform)) {
			return transform;
		}
		ElementNode5 element = ekba(reference);
		if (element != null) {
			transform = ShapeTransform.Create(this, element);
			transformCache.Add(reference, transform);
		}
		return transform;
	}
	/// <summary>
	/// The current style must be set before the writer is made and the walk runs, because
	/// IsSharedRoot compares against it; sizing runs after the walk.
	/// </summary>
	internal void LayoutStyle(ElementNode5 element, Dimensions3 viewport, Dimensions3 size) {
		SetCurrentStyle(element);
		frameWriter = CreateFrameWriter(element);
		this.ProcessDocument(element, frameWriter);
		ApplyDefaultSize(element, viewport, size);
	}
	internal ShapeGroup PushElement(bool attach) {
		ShapeGroup group = new ShapeGroup(null);
		if (attach) {
			ekay().ahsr((Drawable) group);
		}
		groupStack.Push(group);
		return group;
	}
	internal void PopElement() {
		if (ekay().ahss() == 0) {
			ekay().dwni();
		}
		groupStack.Pop();
	}
	internal byte[] ReadFontBytes(string name) {
		return resourceLoader.GetImageBytes(basePath, name);
	}
	/// <summary>
	/// Returns false as soon as any of the three fbdz attribute checks matches.
	/// </summary>
	internal static bool IsSupportedStyle(ElementNode5 element) {
		return !element.GetAttributes().fbdz(StringTable2.Lookup(- 2076324768), StringTable2.Lookup(- 2076936620)) && !element.GetAttributes().fbdz(StringTable2.Lookup(- 2076324768), StringTable2.Lookup(- 2076433532)) && !element.GetAttributes().fbdz(StringTable2.Lookup(- 2076440638), StringTable2.Lookup(- 2076936680));
	}
	/// <summary>
	/// Needs the frameWriter field set by LayoutStyle. The element's subtree runs inside a
	/// synthetic frame carrying the given properties, and BuildWith and PopFrame must pair; unlike
	/// ProcessChildren, no ids are registered here.
	/// </summary>
	internal void AddNodeStyle(PropertyBag5 properties, ElementNode5 element) {
		frameWriter.BuildWith((INode2) new ElementNode5(StringTable2.Lookup(- 2076847122), string.Empty, (IDictionary<string, NameValuePair>) new Dictionary<string, NameValuePair>(), (IDictionary<string, string>) new Dictionary<string, string>(), null), properties);
		ProcessSubtree(frameWriter, element);
		frameWriter.PopFrame();
	}
	internal void RegisterStyle(ElementNode5 element) {
		lineLayoutBuilder.LayoutRun(element);
	}
	/// <summary>
	/// Only block elements are pushed, and PopStyle skips the same elements, so calls must pair
	/// with the same element.
	/// </summary>
	internal void PushStyle(ElementNode5 element) {
		if (element.IsBlockElement()) {
			blockStack.Push(element);
		}
	}
	/// <summary>
	/// Negative percent gives 0. At least one block must have been pushed, because Peek on an empty
	/// Stack throws. The width comes from the format's dzxg when there is one, otherwise from
	/// GetSpaceAfter; for example, width 200 at 50 percent gives 100, and a width flagged by
	/// MathUtil.efpt gives 0.
	/// </summary>
	internal double GetRelativeWidth(double percent) {
		if (percent < 0d) {
			return 0d;
		}
		ElementNode5 block = blockStack.Peek();
            if (block == null)
            {
                return 0d;
            }

            double width = block.HasFormat() && block.GetFormat() != null ? block.GetFormat().dzxg() : block.GetSpaceAfter();
		if (!MathUtil.efpt(width)) {
			return width / 100d * percent;
		}
		return 0d;
	}
	/// <summary>
	/// Same rules as GetRelativeWidth; for example, height 80 at 25 percent gives 20.
	/// </summary>
	internal double GetRelativeHeight(double percent) {
		if (percent < 0d) {
			return 0d;
		}
		ElementNode5 block = blockStack.Peek();
            if (block == null)
            {
                return 0d;
            }

            // Height mirrors width, but falls back to GetLineSpacing.
            double height = block.HasFormat() && block.GetFormat() != null ? block.GetFormat().dzxf() : block.GetLineSpacing();
		if (!MathUtil.efpt(height)) {
			return height / 100d * percent;
		}
		return 0d;
	}
	internal void PopStyle(ElementNode5 element) {
		if (!element.IsBlockElement()) {
			return;
		}
		blockStack.Pop();
	}
	internal ElementNode5 GetCurrentStyle() {
		return currentStyle;
	}
	private void SetCurrentStyle(ElementNode5 element) {
		currentStyle = element;
	}
	internal ZenbeMex.IWarningCallback GetWarningCallback() {
		return this.GetDocumentContext().bohf();
	}
	internal FontResolver2 GetTextShaperFactory() {
		return this.GetDocumentContext().bohg();
	}
	internal DocumentContext5 GetDocumentContext() {
		return documentContext;
	}
	internal List<ElementNode5> GetStyleList() {
		return styleList;
	}
	private void SetStyleList(List<ElementNode5> list) {
		styleList = list;
	}
	public bool IsFontLoaded() {
		return fontLoaded;
	}
	private void SetFontLoaded(bool value) {
		fontLoaded = value;
	}
	/// <summary>
	/// The root is entered and left but not registered by id; only its descendants are.
	/// </summary>
	private void ProcessDocument(ElementNode5 root, FrameWriter writer) {
		this.EnterElement(writer, root);
		ProcessChildren(writer, root);
		LeaveElement(writer, root);
	}
	/// <summary>
	/// Rules are built from the root once and kept in the field, so later calls reuse them; a
	/// shared writer is returned even then, after the rules have been built.
	/// </summary>
	private FrameWriter CreateFrameWriter(ElementNode5 root) {
		if (rules == null) {
			FontSetBuilder builder = CssWriterContext.csqc().cspy(basePath, resourceLoader);
			builder.bptr((INode2) root);
			rules = builder.bptt();
		}
		if (sharedWriter != null) {
			return sharedWriter;
		}
		return CssWriterContext.csqc().cspy((ICollection<FieldInstruction2>) rules);
	}
	/// <summary>
	/// Skipped when the element already has a format. The defaults are 225 by 112.5 when
	/// useDefaultSize is set, otherwise 0; a positive dimension in size overrides them. A non-null
	/// result from ScaleCalculator.ResolveSize then replaces both values, so with size null and
	/// defaults on, 225 and 112.5 are kept only if ResolveSize returns null.
	/// </summary>
	private void ApplyDefaultSize(ElementNode5 element, Dimensions3 viewport, Dimensions3 size) {
		if (element.HasFormat()) {
			return;
		}
		double defaultWidth = useDefaultSize ? 225d : 0d;
		double defaultHeight = useDefaultSize ? 112.5 : 0d;
		element.SetSpaceAfter(size != null && size.cpwf() > 0d ? size.cpwf() : defaultWidth);
		element.SetLineSpacing(size != null && size.cpwg() > 0d ? size.cpwg() : defaultHeight);
		ScaleCalculator calculator = new ScaleCalculator(new Dimensions3(defaultWidth, defaultHeight), viewport, element.GetAttributes(), false);
		Dimensions3 resolved = calculator.ResolveSize(ColorRef2.Meet);
		if (resolved != null) {
			element.SetSpaceAfter(resolved.cpwf());
			element.SetLineSpacing(resolved.cpwg());
		}
	}
	/// <summary>
	/// Text nodes copy their owner's attributes and never touch the writer. Elements with the
	/// skipped prefix are ignored. The shared root gets no new frame here. Existing attributes are
	/// merged through RuleSink, with the writer's content fed before the element's own.
	/// </summary>
	private void EnterElement(FrameWriter writer, ElementNode5 element) {
		if (element.IsTextNode()) {
			element.SetAttributes(element.GetOwnerElement().GetAttributes());
			return;
		}
		if (element.GetPrefix() == StringTable2.Lookup(- 2076189826)) {
			return;
		}
		if (!IsSharedRoot(element)) {
			writer.Build((INode2) element);
		}
		if (element.GetAttributes() == null) {
			element.SetAttributes(writer.GetMainContent());
		}
		else {
			RuleSink sink = new RuleSink();
			sink.afsj((IEnumerable<PropertyItem2>) writer.GetMainContent());
			sink.afsk((IEnumerable<PropertyItem2>) element.GetAttributes());
			element.SetAttributes(sink.afsl());
		}
		element.SetParentAttributes(writer.GetTopContent());
		CssValueParser.ApplyMargins((FontResolver3) null, element);
		CssValueParser.ApplyBounds(element);
	}
	/// <summary>
	/// Must mirror EnterElement exactly: a frame is popped only where one was built, otherwise the
	/// writer's frames fall out of step.
	/// </summary>
	private void LeaveElement(FrameWriter writer, ElementNode5 element) {
		if (element.GetPrefix() == StringTable2.Lookup(- 2076189826)) {
			return;
		}
		if (!element.IsTextNode() && !IsSharedRoot(element)) {
			writer.PopFrame();
		}
	}
	/// <summary>
	/// Compares by reference, and only when a shared writer was supplied.
	/// </summary>
	private bool IsSharedRoot(ElementNode5 element) {
		return sharedWriter != null && (object) element == (object) GetCurrentStyle();
	}
	private void ProcessSubtree(FrameWriter writer, ElementNode5 element) {
		this.EnterElement(writer, element);
		foreach (ElementNode5 child in element.GetChildren3()) {
			ProcessSubtree(writer, child);
		}
		LeaveElement(writer, element);
	}
	private void ProcessChildren(FrameWriter writer, ElementNode5 element) {
		foreach (ElementNode5 child in element.GetChildren3()) {
			this.RegisterId(child);
			this.EnterElement(writer, child);
			ProcessChildren(writer, child);
			LeaveElement(writer, child);
		}
	}
	/// <summary>
	/// Registers only when IsBlankDisplayText returns true; for a repeated key the first element
	/// wins.
	/// </summary>
	private void RegisterId(ElementNode5 element) {
		if (!element.IsBlankDisplayText() || elementsById.ContainsKey(element.GetDisplayText())) {
			return;
		}
		elementsById.Add(element.GetDisplayText(), element);
	}
	/// <summary>
	/// The reference must not be null. When it starts with the looked-up prefix (ordinal compare),
	/// it is replaced by regex group 1, which is empty when the pattern does not match.
	/// </summary>
	private static string NormalizeReference(string reference) {
		if (reference.StartsWith(StringTable2.Lookup(- 2076806596), StringComparison.Ordinal)) {
			Regex pattern = new Regex(StringTable2.Lookup(- 2076663991));
			reference = pattern.Match(reference).Groups[1].Value;
		}
		return reference;
	}
	/// <summary>
	/// Keyed by normalized reference, like the two caches below it.
	/// </summary>
	private readonly Dictionary<string, PathData> pathCache = new Dictionary<string, PathData>();
	private readonly Dictionary<string, PathData> fallbackPathCache = new Dictionary<string, PathData>();
	private readonly Dictionary<string, ShapeTransform> transformCache = new Dictionary<string, ShapeTransform>();
	/// <summary>
	/// Keyed by display text, not by reference.
	/// </summary>
	private readonly Dictionary<string, FillSource2> fillCache = new Dictionary<string, FillSource2
	>();
	private readonly Stack<ShapeGroup> groupStack = new Stack<ShapeGroup>();
	private ElementNode5 currentStyle;
	private readonly DocumentContext5 documentContext;
	private List<ElementNode5> styleList;
	private bool fontLoaded;
	private readonly ResourceLoader3 resourceLoader;
	private readonly string basePath;
	private readonly FrameWriter sharedWriter;
	private readonly LineLayoutBuilder lineLayoutBuilder;
	/// <summary>
	/// Null until CreateFrameWriter builds it, unless passed to the constructor.
	/// </summary>
	private IList<FieldInstruction2> rules;
	/// <summary>
	/// Set by LayoutStyle and reused by AddNodeStyle.
	/// </summary>
	private FrameWriter frameWriter;
	private readonly Stack<ElementNode5> blockStack = new Stack<ElementNode5>();
	private readonly IDictionary<string, ElementNode5> elementsById;
	private readonly bool useDefaultSize;
}
