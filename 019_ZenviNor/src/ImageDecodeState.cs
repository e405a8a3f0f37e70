/*
 * Holds the settings and buffers for one image decode as plain fields with public getters and
 * internal setters. Instances come only from Create, because the constructor is private. The
 * constructor also creates the names and entries lists, whose setters are private, so those lists
 * stay the same objects and callers add to them in place.
 */
using System.Collections.Generic;

internal sealed class ImageDecodeState {

    // -------------------------------------------------
    // FIELDS / PROPERTIES
    // -------------------------------------------------
    private byte[] data;
    /// <summary>
    /// These are plain value fields. Nothing here checks ranges or ties one field to another, so
    /// any consistency is up to the code that calls the setters.
    /// </summary>
    private int version;
    private bool isCompressed;
    private List<string> names;
    private int width;
    private int height;
    private string title;
    private int left;
    private int top;
    private double scale;
    private double offset;
    private int depth;
    private double ratio;
    private double gamma;
    private int flags;
    private bool hasAlpha;
    /// <summary>
    /// Arrays are kept by reference through their setters, so later changes to a passed array show
    /// through the getter.
    /// </summary>
    private byte[] palette;
    private byte[] trailer;
    private byte[] extra;
    private int count;
    private LabelEntry header;
    /// <summary>
    /// Filled by callers through GetEntries; because SetEntries is private, the list created by the
    /// constructor is the one in use.
    /// </summary>
    private List<ObjectReference> entries;



    /// <summary>
    /// Creates both lists up front, so GetNames and GetEntries never return null on a new instance.
    /// </summary>
    private ImageDecodeState() {
        this.SetNames(new System.Collections.Generic.List<string>());
        this.SetEntries(new System.Collections.Generic.List<ObjectReference>());
    }

    /// <summary>
    /// Returns the stored array itself; it stays null until SetData is called.
    /// </summary>
    public byte[] GetData() {
        return this.data;
    }

    internal void SetData(byte[] value) {
        this.data = value;
    }

    public int GetVersion() {
        return this.version;
    }

    internal void SetVersion(int value) {
        this.version = value;
    }

    public bool GetIsCompressed() {
        return this.isCompressed;
    }

    internal void SetIsCompressed(bool value) {
        this.isCompressed = value;
    }

    /// <summary>
    /// Returns the live list rather than a copy, so a caller's changes are seen by every later
    /// reader of this state.
    /// </summary>
    public List<string> GetNames() {
        return this.names;
    }



    private void SetNames(List<string> value) {
        this.names = value;
    }

    public int GetWidth() {
        return this.width;
    }

    internal void SetWidth(int value) {
        this.width = value;
    }

    public int GetHeight() {
        return this.height;
    }

    internal void SetHeight(int value) {
        this.height = value;
    }

    public string GetTitle() {
        return this.title;
    }

    internal void SetTitle(string value) {
        this.title = value;
    }

    public int GetLeft() {
        return this.left;
    }

    internal void SetLeft(int value) {
        this.left = value;
    }

    public int GetTop() {
        return this.top;
    }

    internal void SetTop(int value) {
        this.top = value;
    }

    public double GetScale() {
        return this.scale;
    }

    internal void SetScale(double value) {
        this.scale = value;
    }

    public double GetOffset() {
        return this.offset;
    }

    internal void SetOffset(double value) {
        this.offset = value;
    }

    public int GetDepth() {
        return this.depth;
    }

    internal void SetDepth(int value) {
        this.depth = value;
    }

    public double GetRatio() {
        return this.ratio;
    }

    internal void SetRatio(double value) {
        this.ratio = value;
    }

    public double GetGamma() {
        return this.gamma;
    }

    internal void SetGamma(double value) {
        this.gamma = value;
    }

    public int GetFlags() {
        return this.flags;
    }

    internal void SetFlags(int value) {
        this.flags = value;
    }

    public bool GetHasAlpha() {
        return this.hasAlpha;
    }

    internal void SetHasAlpha(bool value) {
        this.hasAlpha = value;
    }

    public byte[] GetPalette() {
        return this.palette;
    }

    internal void SetPalette(byte[] value) {
        this.palette = value;
    }

    public byte[] GetTrailer() {
        return this.trailer;
    }

    internal void SetTrailer(byte[] value) {
        this.trailer = value;
    }

    public byte[] GetExtra() {
        return this.extra;
    }

    internal void SetExtra(byte[] value) {
        this.extra = value;
    }

    public int GetCount() {
        return this.count;
    }

    internal void SetCount(int value) {
        this.count = value;
    }

    internal LabelEntry GetHeader() {
        return this.header;
    }

    internal void SetHeader(LabelEntry value) {
        this.header = value;
    }

    internal List<ObjectReference> GetEntries() {
        return this.entries;
    }

    private void SetEntries(List<ObjectReference> value) {
        this.entries = value;
    }

    /// <summary>
    /// Sets height 8, width 3, gamma 1.0 and hasAlpha true. Every other field keeps its default of
    /// zero, false or null, except the two lists made by the constructor.
    /// </summary>
    internal static ImageDecodeState Create() {
        ImageDecodeState state = new ImageDecodeState();
        state.SetHeight(8);
        state.SetWidth(3);
        state.SetGamma(1.0);
        state.SetHasAlpha(true);
        return state;
    }
}
