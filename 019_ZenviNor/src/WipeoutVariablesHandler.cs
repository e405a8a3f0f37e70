/// <summary>
/// Reads a wipeout-variables object from a DWG stream into a CadWipeoutVariables and registers it.
/// ReadBody fills in the handle, xdata, reactor count and frame-display flag, then calls ReadTail.
/// ReadTail collects handle entries until the read position comes within 24 of the czfd limit.
/// ReadExtraData then takes the first code-4 entry as the soft owner, and ReadCommonData adds the
/// object to the document's object table.
/// </summary>
internal class WipeoutVariablesHandler : DwgObjectReader
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.CadWipeoutVariables wipeoutVariables;
    private System.Collections.Generic.List<HandleEntry> entries;
    public WipeoutVariablesHandler(ZenviNor.FileFormats.Cad.CadObjects.CadWipeoutVariables a, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType b, DimensionData c) : base(a, b, c)
    {
        this.wipeoutVariables = a;
        // The list starts empty so that ReadTail can append to it.
        this.SetEntries(new System.Collections.Generic.List<HandleEntry>());
    }
    /// <summary>Reads in the entity.</summary>
    public override void ReadBody()
    {
        this.wipeoutVariables.ObjectHandle = this.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        base.fflx(this.wipeoutVariables.XdataContainer);
        // The results of these three calls are not stored; the calls run between reading the
        // reactor count and reading the frame flag.
        this.GetHelpReader().GetRevision();
        this.wipeoutVariables.Numreactors = this.__ncc14a03a69cc10fd9bfa4222();
        this.GetHelpReader().__nafba8b74e603200b51aadd67();
        this.GetHelpReader().HasExtendedData();
        this.wipeoutVariables.DisplayImageFrameFlag = this.__n9aa9b54fb8e8c871a8b1b483();
        this.ReadTail();
    }
    /// <summary>Populates the handles.</summary>
    public override void ReadExtraData(EntityCollection a)
    {
        foreach (HandleEntry current in this.GetEntries())
        {
            if (current.GetCode() == 4)
            {
                // Only the first code-4 handle is kept; once SoftOwner is set, later code-4
                // handles are ignored.
                if (string.IsNullOrEmpty(this.wipeoutVariables.SoftOwner))
                {
                    this.wipeoutVariables.SoftOwner = current.GetHandle().ToString(ResourceStrings2.GetString(-923316904));
                }
            }
        }
    }
    /// <summary>Populates the entities.</summary>
    public override void ReadCommonData(CadDocument2 a)
    {
        CadDocument2 local = a;
        local.GetObjectTable().Add(this.wipeoutVariables);
    }
    protected System.Collections.Generic.List<HandleEntry> GetEntries()
    {
        WipeoutVariablesHandler local = this;
        return local.entries;
    }
    protected void SetEntries(System.Collections.Generic.List<HandleEntry> a)
    {
        this.entries = a;
    }
    protected override void ReadTail()
    {
        // Entries are read until ffkz reaches 24 short of the czfd limit.
        while (this.ffkz() < this.fflb().czfd() - 24L)
        {
            this.GetEntries().Add(this.__nb4794c7849cb9af974429d8a());
        }
    }
}
