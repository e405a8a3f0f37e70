/*
 * Writes a VBA project object: extended data, a zero short, the reactor count, a set bit, the
 * storage flag and a byte count, then any owner handle links. CollectReferences must run before
 * Close for those links to be written.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class VbaProjectObject : CadObjectRecord3
{
    private readonly CadVbaProject vbaProject;

    private List<HandleEntry> links;

    public VbaProjectObject(BitWriter5 writer, CadVbaProject vbaProject, DimensionData document) : base(AcDbObjectType.VBA_PROJECT, document)
    {
        SetBuffer(writer);
        this.vbaProject = vbaProject;
        SetLinks(new List<HandleEntry>());
    }

    public override void Close()
    {
        WriteXData(vbaProject.XdataContainer);
        GetObjectReader().WriteBitShort(0);
        WriteInteger(vbaProject.Numreactors);
        GetObjectReader().WriteBit(true);
        GetObjectReader().WriteFlag(vbaProject.StorageFlag);
        WriteInteger(vbaProject.BytesNumber);
        OnInitialize();
    }

    public override void CollectReferences(ItemCollection12 items)
    {
        if (!string.IsNullOrEmpty(vbaProject.SoftOwner))
        {
            // The soft owner is a hex string, so "1F" gives 31; a non-hex value throws
            // FormatException.
            long ownerHandle = Convert.ToInt64(vbaProject.SoftOwner, 16);
            // The link is kept only when the handle is found among the given items.
            if (items.Find(ownerHandle) != null)
            {
                HandleEntry created = new HandleEntry();
                created.SetCode(4);
                created.SetIndex(CountSignificantBytes(ownerHandle));
                created.SetHandle(ownerHandle);
                HandleEntry entry = created;
                GetLinks().Add(entry);
                if (vbaProject.Numreactors > (long)0)
                {
                    // With any reactors the same entry is added again, so the owner handle is
                    // written twice.
                    GetLinks().Add(entry);
                }
            }
        }
    }

    protected List<HandleEntry> GetLinks()
    {
        return links;
    }

    protected void SetLinks(List<HandleEntry> value)
    {
        links = value;
    }

    protected override void OnInitialize()
    {
        foreach (HandleEntry link in GetLinks())
        {
            WriteHandleEntry(link);
        }
    }
}
