/*
 * Writes a CadSkyLightBackGround as a SKYLIGHT_BACKGROUND object record. Close emits the xdata,
 * reactor count, flags and the integer from fqet, then calls OnInitialize. OnInitialize hands
 * every entry in the reactors list to __n93c0563273cdad678246dfe8. Entries gathered by
 * CollectReferences are therefore written only if it runs before Close.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System;
using System.Collections.Generic;

internal class SkyLightBackgroundEntity : CadObjectRecord3
{
    private readonly CadSkyLightBackGround background;
    private List<HandleEntry> reactors;

    public SkyLightBackgroundEntity(BitWriter5 writer, CadSkyLightBackGround background, DimensionData data)
      : base(AcDbObjectType.SKYLIGHT_BACKGROUND, data)
    {
        SetBuffer(writer);
        this.background = background;
        // The list starts empty, so Close writes no handles when no references were collected.
        SetReactors(new List<HandleEntry>());
    }

    public override void Close()
    {
        WriteXData(background.XdataContainer);
        GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
        WriteInteger(background.Numreactors);
        GetObjectReader().__n235b4e91d08112807962a08f(true);
        GetObjectReader().__ne7c4a80647f50e22ac669485(false);
        WriteInteger(background.fqet());
        OnInitialize();
    }

    public override void CollectReferences(ItemCollection12 items)
    {
        // The soft owner is parsed as hexadecimal and stored as an absolute code-4 entry.
        if (!string.IsNullOrEmpty(background.SoftOwner))
        {
            long ownerHandle = Convert.ToInt64(background.SoftOwner, 16);
            HandleEntry owner = new HandleEntry();
            owner.SetCode(4);
            owner.SetIndex(CountSignificantBytes(ownerHandle));
            owner.SetHandle(ownerHandle);
            GetReactors().Add(owner);
            if (background.Numreactors > 0)
                GetReactors().Add(owner);
        }
        // A non-empty fqev value is parsed as a hexadecimal handle and appended with code 5, after
        // the owner entries.
        if (!string.IsNullOrEmpty(background.fqev()))
        {
            long handle = Convert.ToInt64(background.fqev(), 16);
            HandleEntry entry = new HandleEntry();
            entry.SetCode(5);
            entry.SetIndex(CountSignificantBytes(handle));
            entry.SetHandle(handle);
            GetReactors().Add(entry);
        }
    }

    protected List<HandleEntry> GetReactors() => reactors;

    protected void SetReactors(List<HandleEntry> value)
    {
        reactors = value;
    }

    /// <summary>
    /// Entries are written in the order they were added to the list.
    /// </summary>
    protected override void OnInitialize()
    {
        foreach (HandleEntry entry in GetReactors())
            __n93c0563273cdad678246dfe8(entry);
    }
}
