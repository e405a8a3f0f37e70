/*
 * Reads a group object and records it in the document. ReadBody reads the handle, extended data,
 * reactor count, flags, description and selectability in stream order, then ReadTail collects
 * object references into the items list. ReadExtraData depends on that list, so it must run after
 * ReadBody. It turns the list into the group's soft owner and hard pointer handles. ReadCommonData
 * adds the group to the document's object table.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Collections.Generic;

internal class GroupReader : DwgObjectReader
{
    private readonly CadGroup group;
    private List<HandleEntry> items;
    public GroupReader(CadGroup cadGroup, AcDbObjectType objectType, DimensionData data) : base(cadGroup, objectType, data)
    {
        group = cadGroup;
        // The list starts empty so ReadTail can append to it without a null check.
        SetItems(new List<HandleEntry>());
    }

    public override void ReadBody()
    {
        CadGroup target = group;
        long handle = GetHandle2();
        target.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(group.XdataContainer);
        GetHelpReader().__na8c07b4a13cb67cb80e58eac();
        group.Numreactors = ReadInt();
        GetHelpReader().__nafba8b74e603200b51aadd67();
        group.StorageFlag = GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
        group.Description = ReadText();
        group.UnnamedFlag = ReadShort();
        group.SelectabilityFlag = ReadShort();
        // The value is not stored, but reading it moves the position past it so ReadTail starts at
        // the references.
        ReadInt();
        ReadTail();
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        foreach (HandleEntry entry in GetItems())
        {
            // Only the first code-4 entry becomes the owner while none is set. Later code-4
            // entries fall through, and because 4 is not 5 they are skipped.
            if (entry.GetCode() == 4 && !group.IsSoftOwnerSet)
            {
                long ownerHandle = entry.GetHandle();
                group.SoftOwner = ownerHandle.ToString(ResourceStrings2.GetString(-923316904));
                continue;
            }

            // Code-5 handles are appended in stream order, and duplicates are kept.
            if (entry.GetCode() == 5)
            {
                List<string> handles = group.HardPointerHandles;
                long pointerHandle = entry.GetHandle();
                handles.Add(pointerHandle.ToString(ResourceStrings2.GetString(-923316904)));
            }
        }
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        CadObjectList objects = document.GetObjectTable();
        objects.Add(group);
    }

    protected List<HandleEntry> GetItems()
    {
        return items;
    }

    protected void SetItems(List<HandleEntry> value)
    {
        items = value;
    }

    protected override void ReadTail()
    {
        // References are read until the position comes within 24 of the value czfd returns.
        while (GetPosition() < GetStream().czfd() - 24L)
        {
            GetItems().Add(ReadObjectRef());
        }
    }
}
