/*
 * Holds the fields of one drawing record behind plain getters and setters, and gives them a text
 * form, value equality and a hash. Equality and hashing walk the same fields in declaration order,
 * each starting from the base class's part. A field added here must therefore go into ToString,
 * MatchesState and GetHashCode together, or equal objects could print differently or hash apart.
 */
using System;
using System.Text;

internal sealed class LayerState2 : ImageOptionsBase2
{
    public GridBox GetLayerTable() { return layerTable; }
    public void SetLayerTable(GridBox value) { layerTable = value; }
    private GridBox layerTable;
    public int GetRowCount() { return rowCount; }
    public void SetRowCount(int value) { rowCount = value; }
    private int rowCount;
    public int GetColumnCount() { return columnCount; }
    public void SetColumnCount(int value) { columnCount = value; }
    private int columnCount;
    public int GetStartIndex() { return startIndex; }
    public void SetStartIndex(int value) { startIndex = value; }
    private int startIndex;
    public int GetEndIndex() { return endIndex; }
    public void SetEndIndex(int value) { endIndex = value; }
    private int endIndex;
    public RasterOperation GetBrush() { return brush; }
    public void SetBrush(RasterOperation value) { brush = value; }
    private RasterOperation brush;
    public int GetFlags() { return flags; }
    public void SetFlags(int value) { flags = value; }
    private int flags;
    public int GetDepth() { return depth; }
    public void SetDepth(int value) { depth = value; }
    private int depth;
    public AffineMatrix2 GetPalette() { return palette; }
    public void SetPalette(AffineMatrix2 value) { palette = value; }
    private AffineMatrix2 palette;
    public PackedColor5 GetTransform() { return transform; }
    public void SetTransform(PackedColor5 value) { transform = value; }
    private PackedColor5 transform;
    public DibColorUsage GetStyle() { return style; }
    public void SetStyle(DibColorUsage value) { style = value; }
    private DibColorUsage style;
    public uint GetColorA() { return colorA; }
    public void SetColorA(uint value) { colorA = value; }
    private uint colorA;
    internal uint GetColorB() { return colorB; }
    internal void SetColorB(uint value) { colorB = value; }
    private uint colorB;
    public uint GetColorC() { return colorC; }
    public void SetColorC(uint value) { colorC = value; }
    private uint colorC;
    public uint GetColorD() { return colorD; }
    public void SetColorD(uint value) { colorD = value; }
    private uint colorD;
    public ImageBlock GetBounds() { return bounds; }
    public void SetBounds(ImageBlock value) { bounds = value; }
    private ImageBlock bounds;

    /// <summary>
    /// Bounds starts from EmfRecordType.EmfBitBlt; every other field declared here keeps its
    /// default until it is set.
    /// </summary>
    internal LayerState2()
    {
        SetBounds(EmfRecordType.EmfBitBlt);
    }

    /// <summary>
    /// The format string receives the base text as argument 0 and the sixteen fields after it in
    /// declaration order, so its placeholders must reach index 16.
    /// </summary>
    public override string ToString()
    {
	    return string.Format(ResourceStrings2.GetString(-923734437), base.ToString(), layerTable, rowCount, columnCount, startIndex, endIndex, brush, flags, depth, palette, transform, style, colorA, colorB, colorC, colorD, bounds);
    }

    /// <summary>
    /// Base state is compared first through IsSameAs; object fields use object.Equals, so two nulls
    /// count as equal, and value fields use ==.
    /// </summary>
    protected bool MatchesState(LayerState2 other)
    {
        return IsSameAs(other) && object.Equals(layerTable, other.layerTable) && rowCount == other.rowCount && columnCount == other.columnCount && startIndex == other.startIndex && endIndex == other.endIndex && brush == other.brush && flags == other.flags && depth == other.depth && object.Equals(palette, other.palette) && object.Equals(transform, other.transform) && style == other.style && colorA == other.colorA && colorB == other.colorB && colorC == other.colorC && colorD == other.colorD && object.Equals(bounds, other.bounds);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // The exact runtime type must match before the field comparison, so the cast cannot fail.
        return obj.GetType() == this.GetType() && MatchesState((LayerState2) obj);
    }

    public override int GetHashCode()
    {
        unchecked
		{
			// Each step XORs in one field and then multiplies by 397, and unchecked lets overflow
			// wrap. A null field contributes 0, and the uint colours are reinterpreted as int, so
			// a colour of 0xFFFFFFFF enters as -1 and flips every bit of the running value.
			int hashCode = base.GetHashCode() * 397;
			hashCode = (hashCode ^ (layerTable != null ? layerTable.GetHashCode() : 0)) * 397;
			hashCode = (hashCode ^ rowCount) * 397;
			hashCode = (hashCode ^ columnCount) * 397;
			hashCode = (hashCode ^ startIndex) * 397;
			hashCode = (hashCode ^ endIndex) * 397;
			hashCode = (hashCode ^ (int) brush) * 397;
			hashCode = (hashCode ^ flags) * 397;
			hashCode = (hashCode ^ depth) * 397;
			hashCode = (hashCode ^ (palette != null ? palette.GetHashCode() : 0)) * 397;
			hashCode = (hashCode ^ (transform != null ? transform.GetHashCode() : 0)) * 397;
			hashCode = (hashCode ^ (int) style) * 397;
			hashCode = (hashCode ^ (int) colorA) * 397;
			hashCode = (hashCode ^ (int) colorB) * 397;
			hashCode = (hashCode ^ (int) colorC) * 397;
			hashCode = (hashCode ^ (int) colorD) * 397;
			// The last field is XORed in without the final multiply.
			hashCode = hashCode ^ (bounds != null ? bounds.GetHashCode() : 0);
			return hashCode;
		}
    }
}
