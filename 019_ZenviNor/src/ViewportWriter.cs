/// <summary>
/// Writes a viewport entity header record into the given bit writer. Close writes the xdata, then
/// whatever WriteHeaderExtra adds, a zero integer, the viewport id as text and fixed flag and
/// small-int fields, and finally the handles. CollectReferences must run before Close, because
/// OnInitialize writes only the handles the list holds at that moment.
/// </summary>
internal class ViewportWriter : CadObjectRecord3
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.CadViewport viewport;
    private System.Collections.Generic.List<HandleEntry> handles;
    public ViewportWriter(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadObjects.CadViewport entity, DimensionData document) : base(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VP_ENT_HDR, document)
    {
        SetBuffer(writer);
        viewport = entity;
        handles = new System.Collections.Generic.List<HandleEntry>();
    }

    public override void Close()
    {
        WriteXData(viewport.XdataContainer);
        WriteHeaderExtra();
        WriteInteger(0);
        // If reading ViewPortId throws, the id is written as an empty string.
        string id = string.Empty;
        try
        {
            short viewportId = viewport.ViewPortId;
            id = viewportId.ToString();
        }
        catch
        {
        }

        WriteStringField(id);
        WriteFlag(false);
        WriteSmallInt(0);
        WriteFlag(false);
        WriteFlag(false);
        OnInitialize();
    }

    public override void CollectReferences(ItemCollection12 items)
    {
        if (!string.IsNullOrEmpty(viewport.SoftOwner))
        {
            // SoftOwner is parsed as hexadecimal, so "1A" gives handle 26; a string that is not
            // hexadecimal throws FormatException.
            long handle = System.Convert.ToInt64(viewport.SoftOwner, 16);
            HandleEntry ownerEntry = new HandleEntry();
            ownerEntry.SetCode(4);
            ownerEntry.SetIndex(CountSignificantBytes(handle));
            ownerEntry.SetHandle(handle);
            HandleEntry owner = ownerEntry;
            handles.Add(owner);
        }

        // Four entries with codes 3, 5, 4 and 5 and no handle set follow the optional owner. Each
        // call appends them without clearing, so one call adds four or five entries.
        System.Collections.Generic.List<HandleEntry> first = handles;
        HandleEntry firstEntry = new HandleEntry();
        firstEntry.SetCode(3);
        first.Add(firstEntry);
        System.Collections.Generic.List<HandleEntry> second = handles;
        HandleEntry secondEntry = new HandleEntry();
        secondEntry.SetCode(5);
        second.Add(secondEntry);
        System.Collections.Generic.List<HandleEntry> third = handles;
        HandleEntry thirdEntry = new HandleEntry();
        thirdEntry.SetCode(4);
        third.Add(thirdEntry);
        System.Collections.Generic.List<HandleEntry> fourth = handles;
        HandleEntry fourthEntry = new HandleEntry();
        fourthEntry.SetCode(5);
        fourth.Add(fourthEntry);
    }

    /// <summary>
    /// Empty here; a derived class can override it to write fields between the xdata and the zero
    /// integer.
    /// </summary>
    protected virtual void WriteHeaderExtra()
    {
    }

    protected override void OnInitialize()
    {
        foreach (HandleEntry entry in handles)
        {
            WriteHandle(entry);
        }
    }
}
