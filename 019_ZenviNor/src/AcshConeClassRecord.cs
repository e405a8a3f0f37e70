/*
 * Serializes a solid-history cone object into a DWG object record. Close writes the extended data,
 * the common object fields, the evaluation-expression and history-node fields and the cone's four
 * dimensions, then ends by writing every collected handle reference through OnInitialize.
 * CollectReferences fills that reference list from the soft owner and material handles. It must
 * therefore run before Close, or no handles are written.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class AcshConeClassRecord : CadObjectRecord3
{
    private readonly CadAcshConeClass _cone;
    /// <summary>
    /// Handle entries that OnInitialize writes after the data fields. The list is created empty in
    /// the constructor and filled only by CollectReferences.
    /// </summary>
    private List<HandleEntry> _references;

    public AcshConeClassRecord(BitWriter5 buffer, CadAcshConeClass cone, DimensionData dimensionData)
        : base(AcDbObjectType.ACSH_CONE_CLASS, dimensionData)
    {
        SetBuffer(buffer);
        _cone = cone;
        // Starts with an empty list, so a record closed without CollectReferences writes no
        // handles.
        SetReferences(new List<HandleEntry>());
    }

    public override void Close()
    {
        WriteXData(_cone.XdataContainer);
        GetObjectReader().WriteLeadingValue(0);
        WriteInteger(_cone.Numreactors);
        GetObjectReader().WriteFlagBit(true);
        GetObjectReader().WriteBoolean(_cone.StorageFlag);
        WriteInteger(_cone.EvalExprParentId);
        WriteInteger(_cone.EvalExprMajor);
        WriteInteger(_cone.EvalExprMinor);
        WriteSmallInt(_cone.EvalExprValueCode);
        WriteInteger(_cone.EvalExprNodeId);
        WriteInteger(_cone.HistoryNode.Major);
        WriteInteger(_cone.HistoryNode.Minor);
        // The matrix values are written one after another in the matrix's enumeration order, with
        // no count, so the reader must know the element count.
        foreach (double value in _cone.HistoryNode.TransformMatrix)
        {
            WriteDouble(value);
        }

        WriteColor(_cone.HistoryNode.ColorId);
        WriteInteger(_cone.HistoryNode.StepId);
        WriteInteger(_cone.Major);
        WriteInteger(_cone.Minor);
        WriteDouble(_cone.Height);
        WriteDouble(_cone.MajorRadius);
        WriteDouble(_cone.MinorRadius);
        WriteDouble(_cone.Radius);
        // Handles go last, after every data field. Base-class overrides that hook OnInitialize
        // therefore run at the end of Close.
        OnInitialize();
    }

    public override void CollectReferences(ItemCollection12 items)
    {
        // An empty or null owner string adds no entry. So does an owner handle that items.Find
        // cannot resolve.
        if (!string.IsNullOrEmpty(_cone.SoftOwner))
        {
            // The owner is stored as hexadecimal text; a non-hex string makes Convert.ToInt64
            // throw FormatException.
            long ownerHandle = Convert.ToInt64(_cone.SoftOwner, 16);
            CadObjectRecord3 owner = items.Find(ownerHandle);
            if (owner != null)
            {
                HandleEntry entry = new HandleEntry();
                GetReferences().Add(entry);
                // True when this record starts one position before the owner, for example this at
                // 100 and owner at 101: 100 - 101 + 1 = 0, so code 6 with no handle bytes.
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
                    // For any other distance, the owner's absolute handle is written along with
                    // the number of significant bytes it needs.
                    entry.SetCode(5);
                    entry.SetIndex(CountSignificantBytes(ownerHandle));
                    entry.SetHandle(ownerHandle);
                }
            }
        }

        // The material handle is not looked up in items; it is always written as an absolute
        // code-5 reference.
        if (!string.IsNullOrEmpty(_cone.HistoryNode.MaterialHandle))
        {
            long materialHandle = Convert.ToInt64(_cone.HistoryNode.MaterialHandle, 16);
            HandleEntry entry = new HandleEntry();
            entry.SetCode(5);
            entry.SetIndex(CountSignificantBytes(materialHandle));
            entry.SetHandle(materialHandle);
            GetReferences().Add(entry);
        }
    }

    protected List<HandleEntry> GetReferences()
    {
        return _references;
    }

    protected void SetReferences(List<HandleEntry> references)
    {
        _references = references;
    }

    protected override void OnInitialize()
    {
        foreach (HandleEntry entry in GetReferences())
        {
            WriteHandle(entry);
        }
    }
}
