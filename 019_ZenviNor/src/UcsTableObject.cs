/*
 * Writes a UCS table record. Close emits extended data, header, reactor count, owner flag, name,
 * locked flag, zero flag bits and enabled flag. HasExtraData then adds the origin and the X and Y
 * directions. CollectReferences fills the reactor list with soft- and hard-owner entries plus a
 * terminator, and it clears the no-hard-owner flag that Close writes, so that flag is accurate
 * only when CollectReferences runs first.
 */
using System;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

class UcsTableObject : OwnedObjectRecord
{
    protected readonly CadUcsTableObject UcsTable;
    bool noHardOwner;
    public UcsTableObject(BitWriter5 writer, CadUcsTableObject ucsTable, DimensionData document) : base(writer, ucsTable, AcDbObjectType.UCS, document) { UcsTable = ucsTable; noHardOwner = true; }
    public override void Close()
    {
        WriteXData(Owner().XdataContainer);
        GetObjectReader().WriteHeader(0);
        WriteReactorCount(Owner().Numreactors);
        GetObjectReader().WriteOwnerFlag(noHardOwner);
        WriteString(GetEntityName());
        WriteFlag(GetLockedFlag());
        SetFlagBits(0);
        WriteEnabledFlag(GetEnabledFlag());
        // HasExtraData writes the three points as a side effect and returns true, so OnInitialize
        // runs on every Close.
        if (HasExtraData()) OnInitialize();
    }
    public override bool HasExtraData()
    {
        WritePoint3D(UcsTable.Origin);
        WritePoint3D(UcsTable.DirectionX);
        WritePoint3D(UcsTable.DirectionY);
        ValidateExtras();
        return true;
    }
    public override void CollectReferences(ItemCollection12 items)
    {
        if (!string.IsNullOrEmpty(UcsTable.SoftOwner))
        {
            // Owner handles are hex strings; for example, "1F" parses to 31.
            long softHandle = Convert.ToInt64(UcsTable.SoftOwner, 16);
            UcsTableWriter owner = items.Find(softHandle) as UcsTableWriter;
            // Looks for an existing code-4 reactor with the same handle so that a repeat call adds
            // no second soft-owner entry.
            HandleEntry entry = GetReactors().Find(
                delegate (HandleEntry candidate) { if (candidate.GetCode() == 4) { return candidate.GetHandle() == softHandle; } return false; }
            );
            if (owner != null)
            {
                // A soft-owner entry is added only when the handle resolves to a UcsTableWriter
                // and no matching entry exists.
                if (entry == null)
                {
                    HandleEntry created = new HandleEntry(); created.SetCode(4); created.SetIndex(CountSignificantBytes(softHandle)); created.SetHandle(softHandle);
                    entry = created; GetReactors().Add(entry);
                }
            }
        }
        if (!string.IsNullOrEmpty(UcsTable.HardOwner))
        {
            long hardHandle = Convert.ToInt64(UcsTable.HardOwner, 16);
            DictionaryObject dictionary = items.Find(hardHandle) as DictionaryObject;
            // A hard owner counts only when it resolves to a dictionary, and only then is the
            // no-hard-owner flag cleared.
            if (dictionary != null)
            {
                HandleEntry created = new HandleEntry(); created.SetCode(3); created.SetIndex(CountSignificantBytes(hardHandle)); created.SetHandle(hardHandle);
                HandleEntry entry = created;
                GetReactors().Add(entry); noHardOwner = false;
            }
        }
        // A code-5 entry is appended after the owner entries on every call.
        HandleEntry terminator = new HandleEntry();
        terminator.SetCode(5);
        GetReactors().Add(terminator);
    }
    protected virtual void SetFlagBits(short flags) { WriteSmallInt(flags); }
    protected virtual void WriteEnabledFlag(bool enabled) { WriteFlag(enabled); }
    protected virtual void ValidateExtras() { }
    protected override string GetEntityName() { return UcsTable.Name; }
    protected override bool GetLockedFlag() { return false; }
    protected override bool GetEnabledFlag() { return false; }
}
