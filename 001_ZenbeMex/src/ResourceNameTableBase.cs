/// <summary>
/// Abstract forwarding wrapper around an IGlyphComposer kept in InnerTable. Item and row counts,
/// pair validity and ranges are all answered by the inner object. RowCount and GetRange reach it
/// through a cast to IIntRange, which throws InvalidCastException if the inner object lacks that
/// interface. A shared static table of name rows is exposed as it stands, and Create registers it
/// with a ConfigStore before building wxg from the remaining arguments. Subclasses supply the six
/// abstract span, item and offset members declared here.
/// </summary>
internal abstract class ResourceNameTableBase : ForwardingWrapper, IRangeEditor, IIntRange, ICounterSet
{
    protected internal IGlyphComposer InnerTable;

    public abstract int MeasureColumnSpan(int first, int second);
    public abstract int MeasureRowSpan(int first, int second);
    public abstract SimplexTableau SetItemAt(int index, SimplexTableau item);
    public abstract bool HasItemAt(int first, int second);
    public abstract int FindIndex(int first, int second, int third);
    public abstract int ComputeOffset(int first, int second, int third);

    public ResourceNameTableBase(IGlyphComposer drawableSymbol) : base(drawableSymbol)
    {
        InnerTable = drawableSymbol;
    }

    /// <summary>
    /// Nine rows of looked-up strings; the last row has a null fourth entry, so readers of the
    /// fourth column must allow null.
    /// </summary>
    private static readonly string[][] nameRows = new string[][]
    {
        new string[] { StringTable2.Lookup(-2076498053), StringTable2.Lookup(-2076519665), StringTable2.Lookup(-2076519561), StringTable2.Lookup(-2076519846) },
        new string[] { StringTable2.Lookup(-2076498103), StringTable2.Lookup(-2076519850), StringTable2.Lookup(-2076519794), StringTable2.Lookup(-2076767933) },
        new string[] { StringTable2.Lookup(-2076498088), StringTable2.Lookup(-2076519850), StringTable2.Lookup(-2076518943), StringTable2.Lookup(-2076767933) },
        new string[] { StringTable2.Lookup(-2076498135), StringTable2.Lookup(-2076519850), StringTable2.Lookup(-2076519234), StringTable2.Lookup(-2076767933) },
        new string[] { StringTable2.Lookup(-2076498113), StringTable2.Lookup(-2076519850), StringTable2.Lookup(-2076518518), StringTable2.Lookup(-2076767933) },
        new string[] { StringTable2.Lookup(-2076498167), StringTable2.Lookup(-2076519850), StringTable2.Lookup(-2076518792), StringTable2.Lookup(-2076767933) },
        new string[] { StringTable2.Lookup(-2076498150), StringTable2.Lookup(-2076522206), StringTable2.Lookup(-2076522062), StringTable2.Lookup(-2076498777) },
        new string[] { StringTable2.Lookup(-2076498691), StringTable2.Lookup(-2076521865), StringTable2.Lookup(-2076521819), StringTable2.Lookup(-2076498777) },
        new string[] { StringTable2.Lookup(-2076518241), StringTable2.Lookup(-2076521314), StringTable2.Lookup(-2076521279), null },
    };

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int ItemCount()
    {
        return InnerTable.ItemCount();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int RowCount()
    {
        return ((IIntRange)InnerTable).RowCount();
    }

    /// <summary>
    /// Returns the static array itself, so a caller writing into it changes the table for every
    /// other caller.
    /// </summary>
    public static string[][] GetLocalizedNames()
    {
        return nameRows;
    }

    public virtual bool IsValidPair(int row, int col)
    {
        return InnerTable.IsValidPair(row, col);
    }

    public virtual CellRange GetRange(int row, int col)
    {
        return ((IIntRange)InnerTable).GetRange(row, col);
    }

    public static ResourceNameTableBase Create(IGlyphComposer inputGroup, ConfigStore service, SampleTable factory, ChartBuilderEngine coords, CellRangeParser base_, CellRangeParser name_argument, CellRangeParser toSup, CellRangeParser toSub, CellRangeParser m_name_arg_to_sup, CellRangeParser m_name_arg_to_sub, CellRangeParser messageProcessor)
    {
        // Registration under 'C' happens on every call, before the instance is constructed.
        service.bsam('C', ConfigStore.bsaq(ResourceNameTableBase.nameRows));
        return new wxg(inputGroup, factory, coords, base_, name_argument, toSup, toSub, m_name_arg_to_sup, m_name_arg_to_sub, messageProcessor);
    }
}
