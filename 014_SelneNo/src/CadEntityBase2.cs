/*
 * Holds two short-valued attribute entries and a list of extra CAD objects for an entity built on
 * a symbol table entry. The constructor creates both attributes through CadAttributeFactory,
 * tagged Cad280 and Cad281 with the same string argument, and starts the extra list empty. The
 * getters and setters hand out and replace these references directly.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal abstract partial class CadEntityBase2 : CadSymbolTableEntry
{
    private List<CadObjectBase> extraEntries;

    public CadEntityBase2()
    {
        this.primaryAttribute = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad280, (CadDocumentBase)this, StringTable.GetString(1522675826));
        this.secondaryAttribute = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad281, (CadDocumentBase)this, StringTable.GetString(1522675826));
        this.extraEntries = new List<CadObjectBase>();
    }

    public CadShortEntry GetPrimaryAttribute()
    {
        return this.primaryAttribute;
    }

    public void SetPrimaryAttribute(CadShortEntry value)
    {
        this.primaryAttribute = value;
    }

    public CadShortEntry GetSecondaryAttribute()
    {
        return this.secondaryAttribute;
    }

    public void SetSecondaryAttribute(CadShortEntry value)
    {
        this.secondaryAttribute = value;
    }

    public List<CadObjectBase> GetExtraEntries()
    {
        return this.extraEntries;
    }

    /// <summary>
    /// Replaces the list reference itself; a caller still holding the old list from GetExtraEntries
    /// keeps that old list.
    /// </summary>
    public void SetExtraEntries(List<CadObjectBase> value)
    {
        this.extraEntries = value;
    }
}
