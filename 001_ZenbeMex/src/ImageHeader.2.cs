/// <summary>
/// Mutable record of header data, exposed only through paired getters and setters over private
/// fields. Setters store the given value without validation or conversion, and no field depends on
/// another, so calls may come in any order and the last set wins. A new instance starts with every
/// field at its default: null strings, zero id, width and height, DateTime.MinValue for the
/// creation time and a zero Vector3 position. Width and height are unsigned, so negative sizes
/// cannot be stored. Getters hand back stored references directly.
/// </summary>
internal sealed class ImageHeader {
    private uint id;
    private string name;
    private HeaderCategory category;
    private HeaderSource source;
    private CodecId origin;
    private CodecId target;
    private System.DateTime createdAt;
    private string label;
    private HeaderStyle style;
    private HeaderColor color;
    private uint width;
    private uint height;
    private HeaderTransform transform;
    private StepState material;
    private System.Numerics.Vector3 position;
    private string text;
    private HeaderBounds bounds;

    public ImageHeader() { }

    public uint GetId() {
        return id;
    }

    public void SetId(uint id) {
        this.id = id;
    }

    public string GetName() {
        return name;
    }

    public void SetName(string name) {
        this.name = name;
    }

    public HeaderCategory GetCategory() {
        return category;
    }

    public void SetCategory(HeaderCategory category) {
        this.category = category;
    }

    public HeaderSource GetSource() {
        return source;
    }

    public void SetSource(HeaderSource source) {
        this.source = source;
    }

    public CodecId GetOrigin() {
        return origin;
    }

    public void SetOrigin(CodecId origin) {
        this.origin = origin;
    }

    public CodecId GetTarget() {
        return target;
    }

    public void SetTarget(CodecId target) {
        this.target = target;
    }

    public System.DateTime GetCreatedAt() {
        return createdAt;
    }

    public void SetCreatedAt(System.DateTime createdAt) {
        this.createdAt = createdAt;
    }

    public string GetLabel() {
        return label;
    }

    public void SetLabel(string label) {
        this.label = label;
    }

    public HeaderStyle GetStyle() {
        return style;
    }

    public void SetStyle(HeaderStyle style) {
        this.style = style;
    }

    public HeaderColor GetColor() {
        return color;
    }

    public void SetColor(HeaderColor color) {
        this.color = color;
    }

    public uint GetWidth() {
        return width;
    }

    public void SetWidth(uint width) {
        this.width = width;
    }

    public uint GetHeight() {
        return height;
    }

    public void SetHeight(uint height) {
        this.height = height;
    }

    public HeaderTransform GetTransform() {
        return transform;
    }

    public void SetTransform(HeaderTransform transform) {
        this.transform = transform;
    }

    public StepState GetMaterial() {
        return material;
    }

    public void SetMaterial(StepState material) {
        this.material = material;
    }

    public System.Numerics.Vector3 GetPosition() {
        return position;
    }

    public void SetPosition(System.Numerics.Vector3 position) {
        this.position = position;
    }

    public string GetText() {
        return text;
    }

    public void SetText(string text) {
        this.text = text;
    }

    public HeaderBounds GetBounds() {
        return bounds;
    }

    public void SetBounds(HeaderBounds bounds) {
        this.bounds = bounds;
    }
}
