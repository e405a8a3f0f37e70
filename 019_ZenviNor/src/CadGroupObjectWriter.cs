using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System;
using System.Collections.Generic;

internal class CadGroupObjectWriter : CadObjectRecord3
{
    private readonly CadGroup group;
    private List<HandleEntry> pointerEntries;

    public CadGroupObjectWriter(BitWriter5 writer, CadGroup group, DimensionData document) : base(AcDbObjectType.GROUP, document)
    {
        SetBuffer(writer);
        this.group = group;
        SetPointerEntries(new List<HandleEntry>());
    }

    public override void Close()
    {
        WriteXData(group.XdataContainer);
        GetObjectReader().WriteNumber(0);
        WriteInteger(group.Numreactors);
        GetObjectReader().WriteFlag(true);
        GetObjectReader().WriteBoolean(group.StorageFlag);
        WriteString(group.Description);
        WriteSmallInt(group.UnnamedFlag);
        WriteSmallInt(group.SelectabilityFlag);
        WriteInteger(group.HardPointerHandles.Count);
        OnInitialize();
    }

    public override void CollectReferences(ItemCollection12 items)
    {
        if (group.IsSoftOwnerSet)
        {
            long num = Convert.ToInt64(group.SoftOwner, 16);
            if (items.Find(num) != null)
            {
                HandleEntry item = new HandleEntry();
                item.SetCode(4);
                item.SetIndex(CountSignificantBytes(num));
                item.SetHandle(num);
                GetPointerEntries().Add(item);
                if (group.Numreactors > 0)
                {
                    GetPointerEntries().Add(item);
                }
            }
        }
        foreach (string hardPointerHandle in group.HardPointerHandles)
        {
            long handle = Convert.ToInt64(hardPointerHandle, 16);
            HandleEntry entry = new HandleEntry();
            entry.SetCode(5);
            entry.SetIndex(CountSignificantBytes(handle));
            entry.SetHandle(handle);
            GetPointerEntries().Add(entry);
        }
    }

    protected List<HandleEntry> GetPointerEntries()
    {
        return pointerEntries;
    }

    protected void SetPointerEntries(List<HandleEntry> entries)
    {
        pointerEntries = entries;
    }

    protected override void OnInitialize()
    {
        foreach (HandleEntry item in GetPointerEntries())
        {
            WriteHandleEntry(item);
        }
    }
}
