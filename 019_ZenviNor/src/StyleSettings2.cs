/// <summary>
/// Holds a flat set of settings values, each kept in one private field behind a Get/Set pair with
/// no checks, conversion or side effects. The accessor names differ from the field names, so go by
/// each body: for example, GetCount and SetCount use BlockId, and GetIsEnabled uses ScaleFactorZ.
/// Copying from another ISettings and comparing with one are both delegated to EntityComparer.
/// </summary>
[StringValueAttribute]
internal sealed class StyleSettings2 : ISettings
{
    /// <summary>
    /// Count is stored in BlockId as given, and any int is accepted, including negative values.
    /// </summary>
    public int GetCount() { return BlockId; }

    public void SetCount(int value) => BlockId = value;

    private int BlockId;

    /// <summary>
    /// Tolerance, Offset, Scale, Spacing and Threshold each store the value unchanged, so NaN or
    /// infinity is kept rather than rejected.
    /// </summary>
    public double GetTolerance() { return InsertionPointX; }

    public void SetTolerance(double value) { InsertionPointX = value; }

    private double InsertionPointX;

    public double GetOffset() { return InsertionPointY; }

    public void SetOffset(double value) { InsertionPointY = value; }

    private double InsertionPointY;

    public double GetScale() { return InsertionPointZ; }

    public void SetScale(double value) { InsertionPointZ = value; }

    private double InsertionPointZ;

    public double GetSpacing() { return ScaleFactorX; }

    public void SetSpacing(double value) { ScaleFactorX = value; }

    private double ScaleFactorX;

    public double GetThreshold() { return ScaleFactorY; }

    public void SetThreshold(double value) { ScaleFactorY = value; }

    private double ScaleFactorY;

    /// <summary>
    /// IsEnabled reads and writes the bool field ScaleFactorZ, and changing it leaves every double
    /// value untouched.
    /// </summary>
    public bool GetIsEnabled() { return ScaleFactorZ; }

    public void SetIsEnabled(bool value) { ScaleFactorZ = value; }

    private bool ScaleFactorZ;

    public int GetIndex() { return AngleOrotation; }

    public void SetIndex(int value) { AngleOrotation = value; }

    private int AngleOrotation;

    public int GetPriority() { return ColumnCount; }

    public void SetPriority(int value) { ColumnCount = value; }

    private int ColumnCount;

    public int GetDepth() { return RowCount; }

    public void SetDepth(int value) { RowCount = value; }

    private int RowCount;

    public int GetRank() { return ColumnSpacing; }

    public void SetRank(int value) { ColumnSpacing = value; }

    private int ColumnSpacing;

    public double GetWeight() { return spacing; }

    public void SetWeight(double value) { spacing = value; }

    private double spacing;

    /// <summary>
    /// The array setters keep the caller's array reference, not a copy. Later changes to that array
    /// therefore show through GetSamples, and null is stored as is.
    /// </summary>
    public double[] GetSamples() { return name; }

    public void SetSamples(double[] value) { name = value; }

    private double[] name;

    public double[] GetDirection() { return direction; }

    public void SetDirection(double[] value) { direction = value; }

    private double[] direction;

    public double[] GetValues() { return attrib; }

    public void SetValues(double[] value) { attrib = value; }

    private double[] attrib;

    public double GetBias() { return attrfollow; }

    public void SetBias(double value) { attrfollow = value; }

    private double attrfollow;

    /// <summary>
    /// Gets the arrAdditionalDataBytes.
    /// </summary>
    public ColorProfile2 GetStyle() { return arrAdditionalDataBytes; }

    /// <summary>
    /// SetStyle keeps the ColorProfile2 reference it is given, and null is accepted.
    /// </summary>
    public void SetStyle(ColorProfile2 value) { arrAdditionalDataBytes = value; }

    private ColorProfile2 arrAdditionalDataBytes;

    public bool GetIsVisible() { return attributes; }

    public void SetIsVisible(bool value) { attributes = value; }

    private bool attributes;

    /// <summary>
    /// Gets the HasArrayFormattedData.
    /// </summary>
    public bool GetIsLocked() { return HasArrayFormattedData; }

    public void SetIsLocked(bool value) { HasArrayFormattedData = value; }

    private bool HasArrayFormattedData;

    /// <summary>
    /// Gets the NumberOfColumnNodes.
    /// </summary>
    public int GetLayer() { return NumberOfColumnNodes; }

    public void SetLayer(int value) { NumberOfColumnNodes = value; }

    private int NumberOfColumnNodes;

    /// <summary>
    /// Gets the NumberOfRowNodes.
    /// </summary>
    public bool GetIsHidden() { return NumberOfRowNodes; }

    /// <summary>
    /// IsHidden is backed by the bool NumberOfRowNodes, which is independent of the int
    /// NumberOfColumnNodes behind GetLayer.
    /// </summary>
    public void SetIsHidden(bool value) { NumberOfRowNodes = value; }

    private bool NumberOfRowNodes;

    /// <summary>
    /// Gets the ColumnNodes.
    /// </summary>
    public double[] GetPoints() { return ColumnNodes; }

    public void SetPoints(double[] value) { ColumnNodes = value; }

    private double[] ColumnNodes;

    /// <summary>
    /// Gets the RowNodes.
    /// </summary>
    public double[] GetTangents() { return RowNodes; }

    public void SetTangents(double[] value) { RowNodes = value; }

    private double[] RowNodes;

    /// <summary>
    /// Copying is delegated to EntityComparer.CopyUrsValues, with this instance first and element
    /// second. Nothing here checks element for null.
    /// </summary>
    public void CopyFrom(ISettings element) => EntityComparer.CopyUrsValues(this, element);

    /// <summary>
    /// Equality is delegated to EntityComparer.AreEqualUrs, with the same argument order as
    /// CopyFrom.
    /// </summary>
    public bool IsSameAs(ISettings element) => EntityComparer.AreEqualUrs(this, element);
}
