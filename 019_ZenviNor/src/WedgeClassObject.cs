/// <summary>
/// Writes an ACSH_WEDGE_CLASS record from a CadAcshWedgeClass. Close writes extended data, the
/// reactor count, the storage flag and the expression and history-node fields, then length, width
/// and height. It ends by writing the handle entries. CollectReferences fills those entries, so it
/// must run before Close, or no handles are written.
/// </summary>
internal class WedgeClassObject : CadObjectRecord3
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.CadAcshWedgeClass wedge;

    private System.Collections.Generic.List<HandleEntry> entries;

    public WedgeClassObject(BitWriter5 buffer, ZenviNor.FileFormats.Cad.CadObjects.CadAcshWedgeClass wedge, DimensionData data) : base(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACSH_WEDGE_CLASS, data)
    {
        SetBuffer(buffer);
        this.wedge = wedge;
        // The list starts empty. Each CollectReferences call appends to it, so calling it twice
        // writes the handles twice.
        SetEntries(new System.Collections.Generic.List<HandleEntry>());
    }

    public override void Close()
    {
        WriteXData(wedge.XdataContainer);
        // The order of these writes is the record layout; moving or skipping one shifts every
        // later field.
        GetObjectReader().WriteIntValue(default(int));
        WriteInteger(wedge.Numreactors);
        GetObjectReader().WriteBitValue(true);
        GetObjectReader().WriteFlagValue(wedge.StorageFlag);
        WriteInteger(wedge.EvalExprParentId);
        WriteInteger(wedge.EvalExprMajor);
        WriteInteger(wedge.EvalExprMinor);
        WriteSmallInt(wedge.EvalExprValueCode);
        WriteInteger(wedge.EvalExprNodeId);
        WriteInteger(wedge.HistoryNode.Major);
        WriteInteger(wedge.HistoryNode.Minor);
        // Writes as many doubles as the matrix holds, with no count before them.
        foreach (double value in wedge.HistoryNode.TransformMatrix)
        {
            WriteDouble(value);
        }
        WriteColor(wedge.HistoryNode.ColorId);
        WriteInteger(wedge.HistoryNode.StepId);
        WriteInteger(wedge.Major);
        WriteInteger(wedge.Minor);
        WriteDouble(wedge.Length);
        WriteDouble(wedge.Width);
        WriteDouble(wedge.Height);
        OnInitialize();
    }

    public override void CollectReferences(ItemCollection12 items)
    {
        if (!string.IsNullOrEmpty(wedge.SoftOwner))
        {
            // Handles are hexadecimal strings, and Convert.ToInt64 throws FormatException on
            // invalid hex.
            long handle = System.Convert.ToInt64(wedge.SoftOwner, 16);
            CadObjectRecord3 owner = items.Find(handle);
            if (owner != null)
            {
                HandleEntry entry = new HandleEntry();
                GetEntries().Add(entry);
                // The code depends on where the owner starts. With this record at 40, an owner at
                // 41 gets code 6 and one at 39 gets code 8. Any other owner gets code 5 with the
                // absolute handle.
                if (GetStartPosition() - owner.GetStartPosition() + 1L == 0L)
                {
                    entry.SetCode(6);
                }
                else if (GetStartPosition() - owner.GetStartPosition() - 1L == 0L)
                {
                    entry.SetCode(8);
                }
                else
                {
                    entry.SetCode(5);
                    entry.SetIndex(CountSignificantBytes(handle));
                    entry.SetHandle(handle);
                }
            }
        }
        if (!string.IsNullOrEmpty(wedge.HistoryNode.MaterialHandle))
        {
            // The material handle always gets code 5 and is not looked up among the records.
            long materialHandle = System.Convert.ToInt64(wedge.HistoryNode.MaterialHandle, 16);
            HandleEntry materialEntry = new HandleEntry();
            materialEntry.SetCode(5);
            materialEntry.SetIndex(CountSignificantBytes(materialHandle));
            materialEntry.SetHandle(materialHandle);
            HandleEntry item = materialEntry;
            GetEntries().Add(item);
        }
    }

    protected System.Collections.Generic.List<HandleEntry> GetEntries()
    {
        return entries;
    }

    protected void SetEntries(System.Collections.Generic.List<HandleEntry> value)
    {
        entries = value;
    }

    protected override void OnInitialize()
    {
        foreach (HandleEntry entry in GetEntries())
        {
            WriteHandle(entry);
        }
    }
}
