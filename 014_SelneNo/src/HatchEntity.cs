/// <summary>
/// Holds the properties of a hatch entity and writes them as a tagged group-code stream. Each count
/// setter also sets the capacity of its matching list: rows for tiles, spacing for sections,
/// ordinal for labels and total for points. WriteBody emits the shared properties, then origin,
/// session vector, name and flags, boundary tiles, optional pattern fields, labels, seed points,
/// the optional block guarded by description, sections and xdata, in a fixed order. Which optional
/// groups appear depends on width and on description, not on the lists themselves.
/// </summary>
[Tag]
internal sealed class HatchEntity : ScopeHolderBase, IDwgObjectData, ISessionHolder, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner {
    private int spacing;
    private int rows;
    private short ordinal;
    private int total;
    private System.Collections.Generic.List<BoundaryLoop> tiles;
    private System.Collections.Generic.List<OptionalAttributeReader> sections;
    private short weight;
    private Vector3D origin;
    private double scale;
    private double tilt;
    private double skew;
    private int padding;
    private double gain;
    private short depth;
    private short rank;
    private double bias;
    private short height;
    private string summary;
    private System.Collections.Generic.List<BindablePoint> points;
    private short width;
    private int start;
    private System.Collections.Generic.List<IKernelConfig> labels;
    private double factor;
    private string description;
    /// <summary>
    /// Every list is created up front, so the count setters and WriteBody can use them without null
    /// checks.
    /// </summary>
    public HatchEntity() {
        SetTiles(new System.Collections.Generic.List<BoundaryLoop>());
        SetSections(new System.Collections.Generic.List<OptionalAttributeReader>());
        SetOrigin(new Vector3D());
        SetPoints(new System.Collections.Generic.List<BindablePoint>());
        SetLabels(new System.Collections.Generic.List<IKernelConfig>());
    }
    public System.Collections.Generic.List<BoundaryLoop> GetTiles() {
        return tiles;
    }
    public void SetTiles(System.Collections.Generic.List<BoundaryLoop> value) {
        tiles = value;
    }
    public System.Collections.Generic.List<OptionalAttributeReader> GetSections() {
        return sections;
    }
    public void SetSections(System.Collections.Generic.List<OptionalAttributeReader> value) {
        sections = value;
    }
    public short GetWeight() {
        return weight;
    }
    public void SetWeight(short value) {
        weight = value;
    }
    public Vector3D GetOrigin() {
        return origin;
    }
    public void SetOrigin(Vector3D value) {
        origin = value;
    }
    public double GetScale() {
        return scale;
    }
    public void SetScale(double value) {
        scale = value;
    }
    public int GetSpacing() {
        return spacing;
    }
    /// <summary>
    /// Setting Capacity follows List&lt;T&gt; rules: a negative value, or one below the list's
    /// current Count, throws ArgumentOutOfRangeException, and the field has already changed by
    /// then. The same holds for SetRows, SetOrdinal and SetTotal.
    /// </summary>
    public void SetSpacing(int value) {
        System.Collections.Generic.List<OptionalAttributeReader> list = GetSections();
        spacing = value;
        list.Capacity = value;
    }
    public double GetTilt() {
        return tilt;
    }
    public void SetTilt(double value) {
        tilt = value;
    }
    public double GetSkew() {
        return skew;
    }
    public void SetSkew(double value) {
        skew = value;
    }
    public int GetPadding() {
        return padding;
    }
    public void SetPadding(int value) {
        padding = value;
    }
    public double GetGain() {
        return gain;
    }
    public void SetGain(double value) {
        gain = value;
    }
    public short GetDepth() {
        return depth;
    }
    public void SetDepth(short value) {
        depth = value;
    }
    public short GetRank() {
        return rank;
    }
    public void SetRank(short value) {
        rank = value;
    }
    public double GetBias() {
        return bias;
    }
    public void SetBias(double value) {
        bias = value;
    }
    public short GetHeight() {
        return height;
    }
    public void SetHeight(short value) {
        height = value;
    }
    public int GetRows() {
        return rows;
    }
    public void SetRows(int value) {
        System.Collections.Generic.List<BoundaryLoop> list = GetTiles();
        rows = value;
        list.Capacity = value;
    }
    public short GetOrdinal() {
        return ordinal;
    }
    /// <summary>
    /// The short is widened to int for Capacity, so a negative ordinal throws as well.
    /// </summary>
    public void SetOrdinal(short value) {
        System.Collections.Generic.List<IKernelConfig> list = GetLabels();
        ordinal = value;
        list.Capacity = (int) value;
    }
    public int GetTotal() {
        return total;
    }
    public void SetTotal(int value) {
        System.Collections.Generic.List<BindablePoint> list = GetPoints();
        total = value;
        list.Capacity = value;
    }
    public string GetSummary() {
        return summary;
    }
    public void SetSummary(string value) {
        summary = value;
    }
    public System.Collections.Generic.List<BindablePoint> GetPoints() {
        return points;
    }
    public void SetPoints(System.Collections.Generic.List<BindablePoint> value) {
        points = value;
    }
    public short GetWidth() {
        return width;
    }
    public void SetWidth(short value) {
        width = value;
    }
    public int GetStart() {
        return start;
    }
    public void SetStart(int value) {
        start = value;
    }
    public System.Collections.Generic.List<IKernelConfig> GetLabels() {
        return labels;
    }
    public void SetLabels(System.Collections.Generic.List<IKernelConfig> value) {
        labels = value;
    }
    public double GetFactor() {
        return factor;
    }
    public void SetFactor(double value) {
        factor = value;
    }
    public override DxfEntityType Mode() {
        return DxfEntityType.HATCH;
    }
    public string GetDescription() {
        return description;
    }
    public void SetDescription(string value) {
        description = value;
    }
    /// <summary>
    /// Writes the fields in a fixed order: each value goes out under its own group code, and lists
    /// are written straight after the count that precedes them.
    /// </summary>
    internal override void WriteBody(DocumentWriter writer, SelneNo.StreamContainer stream) {
        WriteProperties(writer, stream, string.Empty, false);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312962778), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad010, GetOrigin().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad020, GetOrigin().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad030, GetOrigin().Z, AutoCadVersion.NONE, 3, 1);
        // The X, Y and Z of the vector from GetSession are written under 210, 220 and 230, right
        // after the origin.
        writer.WriteValue(stream, CadGroupCode.Cad210, GetSession().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad220, GetSession().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad230, GetSession().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad002, GetSummary(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad070, GetWidth(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad071, GetWeight(), AutoCadVersion.NONE, 3, 1);
        // Rows is written as the count for the tiles that follow; WriteNodes writes the list
        // itself, so rows should match the number of tiles.
        writer.WriteValue(stream, CadGroupCode.Cad091, GetRows(), AutoCadVersion.NONE, 3, 1);
        writer.WriteNodes(GetTiles(), stream);
        writer.WriteValue(stream, CadGroupCode.Cad075, GetHeight(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad076, GetRank(), AutoCadVersion.NONE, 3, 1);
        // The four fields written under 52, 41, 77 and 78 appear only when width is 0; any other
        // width leaves them out completely.
        if (GetWidth() == 0) {
            writer.WriteValue(stream, CadGroupCode.Cad052, GetGain(), AutoCadVersion.NONE, 3, 1);
            writer.WriteValue(stream, CadGroupCode.Cad041, GetBias(), AutoCadVersion.NONE, 3, 1);
            writer.WriteValue(stream, CadGroupCode.Cad077, GetDepth(), AutoCadVersion.NONE, 3, 1);
            writer.WriteValue(stream, CadGroupCode.Cad078, GetOrdinal(), AutoCadVersion.NONE, 3, 1);
        }
        // The labels are written here whether or not the 78 count above was written.
        writer.WriteSegments(GetLabels(), stream);
        writer.WriteValue(stream, CadGroupCode.Cad047, GetFactor(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad098, GetTotal(), AutoCadVersion.NONE, 3, 1);
        // The loop is bounded by total, not by the list size, so points must hold at least total
        // entries or indexing throws, and any extra points are not written. For example, total 2
        // writes points 0 and 1 as 10/20 pairs, repeating the group codes used for the origin.
        for (int index = 0; index < GetTotal(); ++index) {
            writer.WriteValue(stream, CadGroupCode.Cad010, GetPoints()[index].X, AutoCadVersion.NONE, 3, 1);
            writer.WriteValue(stream, CadGroupCode.Cad020, GetPoints()[index].Y, AutoCadVersion.NONE, 3, 1);
        }
        // Seven fields, from 450 through 453, are written only when description is non-empty, so
        // spacing under 453 can be absent even though every section is still written below.
        if (!string.IsNullOrEmpty(GetDescription())) {
            writer.WriteValue(stream, CadGroupCode.Cad450, GetStart(), AutoCadVersion.NONE, 3, 1);
            // Group 451 is always written as the literal 0, not as a stored field.
            writer.WriteValue(stream, CadGroupCode.Cad451, 0, AutoCadVersion.NONE, 3, 1);
            writer.WriteValue(stream, CadGroupCode.Cad460, GetSkew(), AutoCadVersion.NONE, 3, 1);
            writer.WriteValue(stream, CadGroupCode.Cad461, GetTilt(), AutoCadVersion.NONE, 3, 1);
            writer.WriteValue(stream, CadGroupCode.Cad452, GetPadding(), AutoCadVersion.NONE, 3, 1);
            writer.WriteValue(stream, CadGroupCode.Cad462, GetScale(), AutoCadVersion.NONE, 3, 1);
            writer.WriteValue(stream, CadGroupCode.Cad453, GetSpacing(), AutoCadVersion.NONE, 3, 1);
        }
        // Each section gives three nullable values, written through WriteNullable in the same
        // order every time: opacity, blend mode, then channel count.
        foreach (OptionalAttributeReader section in GetSections()) {
            writer.WriteNullable(stream, CadGroupCode.Cad463, section.GetOpacity(), AutoCadVersion.NONE, 3, 1);
            writer.WriteNullable(stream, CadGroupCode.Cad063, section.GetBlendMode(), AutoCadVersion.NONE, 3, 1);
            writer.WriteNullable(stream, CadGroupCode.Cad421, section.GetChannelCount(), AutoCadVersion.NONE, 3, 1);
        }
        // Description is written last before xdata, through WriteNullable, even when it is empty
        // and the 450–453 block above was skipped.
        writer.WriteNullable(stream, CadGroupCode.Cad470, GetDescription(), AutoCadVersion.NONE, 3, 1);
        // Xdata from XdataContainer always closes the body, after every group-code field.
        writer.WriteXdata(stream, XdataContainer);
    }
}
