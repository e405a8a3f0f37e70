/*
 * Writes a multiline style object. Close emits xdata, the extension-data hook, the reactor count
 * and the owner-data hook. It then writes the name, the description, the remapped flags, the fill
 * color, the start and end angles converted to radians, and the elements. Finally it writes the
 * collected handle entries through OnInitialize. CollectReferences has to run before Close,
 * because it adds the soft-owner entry that OnInitialize writes.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Implements multiline style object writer
/// </summary>
internal class MLineStyleRecord : CadObjectRecord3
{
    protected CadMLineStyleObject StyleObject;
    /// <summary>
    /// Handle entries written by OnInitialize; CollectReferences fills this list.
    /// </summary>
    private List<HandleEntry> reactorEntries;

    public MLineStyleRecord(BitWriter5 handler, CadMLineStyleObject objLineStyleObject, DimensionData utility)
        : base(AcDbObjectType.MLINESTYLE, utility)
    {
        SetBuffer(handler);
        SetReactorEntries(new List<HandleEntry>());
        this.StyleObject = objLineStyleObject;
    }

    public CadMLineStyleObject GetStyleObject()
    {
        return this.StyleObject;
    }

    #region Overrides
    public override void Close()
    {
        #region MLineStyle
        this.WriteXData(this.GetStyleObject().XdataContainer);
        this.WriteExtensionData();

        // The count comes from the style object's Numreactors, not from reactorEntries.
        this.WriteInteger(this.GetStyleObject().Numreactors);
        this.WriteOwnerData();
        base.GetObjectReader().__ne7c4a80647f50e22ac669485(false);
        this.WriteString(this.GetStyleObject().StyleName);
        this.WriteString(this.GetStyleObject().StyleDescription);
        this.WriteSmallInt(this.ConvertFlags(this.GetStyleObject().Flags));
        this.WriteColor(this.GetStyleObject().FillColor.GetValueOrDefault());
        // Angles are stored in degrees, and a missing angle is written as 0.
        this.WriteDouble(AngleConverter.DegreesToRadians(this.GetStyleObject().StartAngle.GetValueOrDefault()));
        this.WriteDouble(AngleConverter.DegreesToRadians(this.GetStyleObject().EndAngle.GetValueOrDefault()));
        this.WriteElements();
        this.OnInitialize();
        #endregion
    }
    #endregion

    /// <summary>
    /// Registers the soft owner handle as a reactor entry
    /// </summary>
    public override void CollectReferences(ItemCollection12 items)
    {
        base.CollectReferences(items);
        if (!string.IsNullOrEmpty(this.GetStyleObject().SoftOwner))
        {
            // The soft owner is a hex handle text, so "1F" gives 31; text that is not hex throws
            // FormatException.
            long id = System.Convert.ToInt64(this.GetStyleObject().SoftOwner, 16);
            var owner = items.Find(id);
            if (owner != null)
            {
                // Prevents adding a second code-4 entry for the same handle on repeated calls.
                var entry = this.GetReactorEntries().Find(et => et.GetCode() == 4 && et.GetHandle() == id);
                if (entry == null)
                {
                    entry = new HandleEntry();
                    entry.SetCode(4);
                    entry.SetIndex(CountSignificantBytes(id));
                    entry.SetHandle(id);
                    this.GetReactorEntries().Add(entry);
                    // With a positive reactor count, the same entry object is added a second time,
                    // so OnInitialize writes it twice.
                    if (this.GetStyleObject().Numreactors > 0)
                    {
                        this.GetReactorEntries().Add(entry);
                    }
                }
            }
        }
    }

    protected List<HandleEntry> GetReactorEntries()
    {
        return this.reactorEntries;
    }

    protected void SetReactorEntries(List<HandleEntry> value)
    {
        this.reactorEntries = value;
    }

    protected virtual void WriteExtensionData()
    {
    }

    protected virtual void WriteOwnerData()
    {
    }

    #region Private methods
    /// <summary>
    /// Swaps bits 1 and 2, 32 and 64, and 512 and 1024, keeps 16 and 256, and drops all other bits.
    /// For example, 33 (1+32) becomes 66 (2+64).
    /// </summary>
    private short ConvertFlags(short flags)
    {
        var fl = 0;
        if ((flags & 1) == 1) { fl = (short)(fl | 2); }
        if ((flags & 2) == 2) { fl = (short)(fl | 1); }
        if ((flags & 16) == 16) { fl = (short)(fl | 16); }
        if ((flags & 32) == 32) { fl = (short)(fl | 64); }
        if ((flags & 64) == 64) { fl = (short)(fl | 32); }
        if ((flags & 256) == 256) { fl = (short)(fl | 256); }
        if ((flags & 512) == 512) { fl = (short)(fl | 1024); }
        if ((flags & 1024) == 1024) { fl = (short)(fl | 512); }
        return (short)fl;
    }

    protected virtual void WriteElements()
    {
        this.WriteByte((byte)this.StyleObject.MLineStyleElements.Count);

        foreach (CadMLineStyleElement el in this.StyleObject.MLineStyleElements)
        {
            this.WriteDouble(el.ElementOffset);
            this.WriteColor(el.ElementColor);
            // BYLAYER and BYBLOCK, in any letter case, are replaced on the element itself by -2
            // and -3. Any other text must parse as a short.
            if (el.ElementLinetype.ToUpper() == "BYLAYER")
            {
                el.ElementLinetype = "-2";
            }
            else if (el.ElementLinetype.ToUpper() == "BYBLOCK")
            {
                el.ElementLinetype = "-3";
            }
            this.WriteSmallInt(short.Parse(el.ElementLinetype));
        }
    }

    protected override void OnInitialize()
    {
        foreach (HandleEntry entry in this.GetReactorEntries())
        {
            this.__n93c0563273cdad678246dfe8(entry);
        }
    }

    #endregion
}
