/// <summary>
/// Holds a major and minor type code plus a context, and offers visit hooks that do nothing by
/// default, for subclasses to override. The pair 3/4 is the one special case. IsNativeEncoding is
/// false only for that pair. EncodeValue then turns the value into a single character and converts
/// it from UTF-16 to an encoding found by a resource-string name. Every other pair yields the
/// value's low 16 bits as two bytes in the platform's byte order. GetOffset returns 0 unless a
/// subclass overrides it.
/// </summary>
internal class CellValue
{
    private ushort majorType;
    private ushort minorType;
    private CellContext context;

    public CellValue(CellContext context)
    {
        this.context = context;
    }

    public CellValue(ushort major, ushort minor, CellContext context) : this(context)
    {
        majorType = major;
        minorType = minor;
    }

    internal CellContext GetContext()
    {
        return this.context;
    }

    public ushort GetMajorType()
    {
        return majorType;
    }

    public void SetMajorType(ushort value)
    {
        majorType = value;
    }

    public ushort GetMinorType()
    {
        return minorType;
    }

    public void SetMinorType(ushort value)
    {
        minorType = value;
    }

    internal virtual void VisitSheetRecord(DataReader reader)
    {
    }

    internal virtual void VisitStringRecord(StringRecord record)
    {
    }

    internal virtual void VisitCell(ushort row, ushort column)
    {
    }

    internal virtual FormulaResult VisitFormula(FormulaRecord record)
    {
        return null;
    }

    internal bool IsNativeEncoding()
    {
        return majorType != 3 || !(minorType == 4);
    }

    internal byte[] EncodeValue(int value)
    {
        if (majorType == 3 && minorType == 4)
        {
            System.Text.Encoding h = EncodingLookup.GetEncodingByName(ResourceStrings.GetString(-1405742630));
            byte[] br = System.Text.Encoding.Unicode.GetBytes(new char[] { (char)value });
            return System.Text.Encoding.Convert(System.Text.Encoding.Unicode, h, br);
        }
        return System.BitConverter.GetBytes((short)value);
    }

    public virtual int GetOffset(int index)
    {
        return 0;
    }
}
