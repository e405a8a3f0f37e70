/*
 * Holds an element's drawing attributes, such as pen, brush, font, path, clip, region and
 * transform, each behind a getter and setter. Instances come only from Create or Clone, because
 * the constructor is private. Every setter except SetFormat and SetLabel also appends to log an
 * entry looked up in StringTable by a constant of its own, so log records the assignments in
 * order, repeats included.
 */
using System.Collections;

internal sealed class ElementContext {
    private ChildElementReference pen;
    private TableData brush;
    private Font font;
    private HeaderInfo format;
    private Path path;
    private Clip clip;
    private Region2 region;
    private Shading shading;
    private Effects effects;
    private Pattern pattern;
    private Mask mask;
    private Gradient gradient;
    private Filter filter;
    private Blend blend;
    private TransformSpec transform;
    private Style style;
    private Overlay overlay;
    private Palette palette;
    private Layer layer;
    private string label;
    /// <summary>
    /// Clone shares this list rather than copying it, so entries added through a clone also appear
    /// in the source's log, and the reverse.
    /// </summary>
    internal ArrayList log = new ArrayList();

    private ElementContext() {
    }
    public ChildElementReference GetPen() {
        return pen;
    }
    /// <summary>
    /// Setters store the value as given, null included, and still log when the value is unchanged.
    /// </summary>
    internal void SetPen(ChildElementReference d) {
        pen = d;
        log.Add(StringTable.d(2013320189));
    }
    public TableData GetBrush() {
        return brush;
    }
    internal void SetBrush(TableData d) {
        brush = d;
        log.Add(StringTable.d(2013344098));
    }
    public Font GetFont() {
        return font;
    }
    internal void SetFont(Font d) {
        font = d;
        log.Add(StringTable.d(2013344127));
    }
    /// <summary>
    /// Returns a context whose attributes are all null and whose log is empty.
    /// </summary>
    internal static ElementContext Create() {
        return new ElementContext();
    }
    internal static ElementContext Clone(ElementContext d) {
        // Most attributes are copied by reference.
        ElementContext copy = new ElementContext { path = d.path, clip = d.clip, region = d.region };
        // Shading and effects are the exceptions: each is wrapped in a new ShadingImpl or
        // EffectsImpl built from the source's value. Going through the setters logs two entries,
        // but they land in the copy's own fresh list, which is discarded when log is replaced
        // below.
        copy.SetShading(new ShadingImpl(d.GetShading()));
        copy.SetEffects(new EffectsImpl(d.GetEffects()));
        copy.pattern = d.pattern;
        copy.mask = d.mask;
        copy.gradient = d.gradient;
        copy.filter = d.filter;
        copy.blend = d.blend;
        copy.transform = d.transform;
        copy.style = d.style;
        copy.overlay = d.overlay;
        copy.palette = d.palette;
        copy.layer = d.layer;
        copy.font = d.font;
        copy.brush = d.brush;
        copy.pen = d.pen;
        copy.format = d.format;
        copy.label = d.label;
        // From here the copy and the source append to one ArrayList.
        copy.log = d.log;
        return copy;
    }
    internal HeaderInfo GetFormat() {
        return format;
    }
    internal void SetFormat(HeaderInfo d) {
        format = d;
    }
    public Path GetPath() {
        return path;
    }
    internal void SetPath(Path d) {
        path = d;
        log.Add(StringTable.d(2013325469));
    }
    public Clip GetClip() {
        return clip;
    }
    internal void SetClip(Clip d) {
        clip = d;
        log.Add(StringTable.d(2013329274));
    }
    public Region2 GetRegion() {
        return region;
    }
    internal void SetRegion(Region2 d) {
        region = d;
        log.Add(StringTable.d(2013325500));
    }
    public Effects GetEffects() {
        return effects;
    }
    internal void SetEffects(Effects d) {
        effects = d;
        log.Add(StringTable.d(2013329317));
    }
    public Shading GetShading() {
        return shading;
    }
    internal void SetShading(Shading d) {
        shading = d;
        log.Add(StringTable.d(2013329342));
    }
    public Pattern GetPattern() {
        return pattern;
    }
    internal void SetPattern(Pattern d) {
        pattern = d;
        log.Add(StringTable.d(2013325513));
    }
    public Mask GetMask() {
        return mask;
    }
    internal void SetMask(Mask d) {
        mask = d;
        log.Add(StringTable.d(2013325440));
    }
    public Gradient GetGradient() {
        return gradient;
    }
    internal void SetGradient(Gradient d) {
        gradient = d;
        log.Add(StringTable.d(2013329271));
    }
    public Filter GetFilter() {
        return filter;
    }
    internal void SetFilter(Filter d) {
        filter = d;
        log.Add(StringTable.d(2013329249));
    }
    public Blend GetBlend() {
        return blend;
    }
    internal void SetBlend(Blend d) {
        blend = d;
        log.Add(StringTable.d(2013329199));
    }
    public TransformSpec GetTransform() {
        return transform;
    }
    internal void SetTransform(TransformSpec d) {
        transform = d;
        log.Add(StringTable.d(2013325526));
    }
    public Style GetStyle() {
        return style;
    }
    internal void SetStyle(Style d) {
        style = d;
        log.Add(StringTable.d(2013325532));
    }
    public Overlay GetOverlay() {
        return overlay;
    }
    internal void SetOverlay(Overlay d) {
        overlay = d;
        log.Add(StringTable.d(2013329243));
    }
    public Palette GetPalette() {
        return palette;
    }
    internal void SetPalette(Palette d) {
        palette = d;
        log.Add(StringTable.d(2013325462));
    }
    public Layer GetLayer() {
        return layer;
    }
    internal void SetLayer(Layer d) {
        layer = d;
        log.Add(StringTable.d(2013321092));
    }
    internal string GetLabel() {
        return label;
    }
    internal void SetLabel(string d) {
        label = d;
    }
}
