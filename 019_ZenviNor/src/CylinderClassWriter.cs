using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CylinderClassWriter : CadObjectRecord3
{
    private readonly CadAcshCylinderClass cylinder;

    private List<HandleEntry> reactors;

    public CylinderClassWriter(BitWriter5 writer, CadAcshCylinderClass cylinderClass, DimensionData data) : base(AcDbObjectType.ACSH_CYLINDER_CLASS, data)
    {
        SetBuffer(writer);
        cylinder = cylinderClass;
        SetReactors(new List<HandleEntry>());
    }

    /// <summary>
    /// The field order is fixed by the record layout. Reactor handles go last, through
    /// OnInitialize, so CollectReferences must run before Close.
    /// </summary>
    public override void Close()
    {
        WriteXData(cylinder.XdataContainer);
        GetObjectReader().OnIndexChanged(0);
        WriteInteger(cylinder.Numreactors);
        GetObjectReader().OnEnabledChanged(true);
        GetObjectReader().OnFlagChanged(cylinder.StorageFlag);
        WriteInteger(cylinder.EvalExprParentId);
        WriteInteger(cylinder.EvalExprMajor);
        WriteInteger(cylinder.EvalExprMinor);
        WriteSmallInt(cylinder.EvalExprValueCode);
        WriteInteger(cylinder.EvalExprNodeId);
        WriteInteger(cylinder.HistoryNode.Major);
        WriteInteger(cylinder.HistoryNode.Minor);
        foreach (double value in cylinder.HistoryNode.TransformMatrix) WriteDouble(value);

        WriteColor(cylinder.HistoryNode.ColorId);
        WriteInteger(cylinder.HistoryNode.StepId);
        WriteInteger(cylinder.Major);
        WriteInteger(cylinder.Minor);
        WriteDouble(cylinder.Height);
        WriteDouble(cylinder.MajorRadius);
        WriteDouble(cylinder.MinorRadius);
        WriteDouble(cylinder.Radius);
        OnInitialize();
    }

    /// <summary>
    /// The soft owner and the material are stored as hexadecimal strings. For example, "1F" gives
    /// handle 31. A non-hex string makes Convert throw.
    /// </summary>
    public override void CollectReferences(ItemCollection12 items)
    {
        if (!string.IsNullOrEmpty(cylinder.SoftOwner))
        {
            long ownerHandle = System.Convert.ToInt64(cylinder.SoftOwner, 16);
            CadObjectRecord3 owner = items.Find(ownerHandle);
            // If no record has the owner handle, no reactor entry is added.
            if (owner != null)
            {
                HandleEntry entry = new HandleEntry();
                GetReactors().Add(entry);
                // Code 6 means the owner starts one position after this record, and code 8 means
                // one position before. These match the +1 and -1 cases in ComputeRelativeHandle.
                if (GetStartPosition() - owner.GetStartPosition() + 1L == 0L)
                    entry.SetCode(6);
                else if (GetStartPosition() - owner.GetStartPosition() - 1L == 0L)
                    entry.SetCode(8);
                else
                {
                    // Any other distance falls back to an absolute handle, code 5, stored with its
                    // significant byte count.
                    entry.SetCode(5);
                    entry.SetIndex(CountSignificantBytes(ownerHandle));
                    entry.SetHandle(ownerHandle);
                }
            }
        }

        if (!string.IsNullOrEmpty(cylinder.HistoryNode.MaterialHandle))
        {
            long materialHandle = System.Convert.ToInt64(cylinder.HistoryNode.MaterialHandle, 16);
            HandleEntry entry = new HandleEntry();
            // The material is always stored as an absolute handle.
            entry.SetCode(5);
            entry.SetIndex(CountSignificantBytes(materialHandle));
            entry.SetHandle(materialHandle);
            HandleEntry materialEntry = entry;
            GetReactors().Add(materialEntry);
        }
    }

    protected System.Collections.Generic.List<HandleEntry> GetReactors()
    {
        return reactors;
    }

    protected void SetReactors(System.Collections.Generic.List<HandleEntry> value)
    {
        reactors = value;
    }

    protected override void OnInitialize()
    {
        foreach (HandleEntry entry in GetReactors())
        {
            __n93c0563273cdad678246dfe8(entry);
        }
    }
}
