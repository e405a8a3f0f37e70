/*
 * Table format object. The constructor sets the object type to TABLEFORMAT and registers eight
 * attribute codes with CadAttributeFactory.aseg, passing the same empty default string for each.
 * It also holds a symbol entry, an owner and a list of grid formats, each with a plain Get/Set
 * pair. AcceptPrimary passes the object to the visitor's VisitEntity114.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// The table format object.
/// </summary>
internal sealed class CadTableFormat : CadEntity8
{
    private CadSymbolEntry dictionary;

    private CellMarginObject owner;

    private List<GridFormatObject> rows;

    /// <summary>
    /// Default constructor
    /// </summary>
    public CadTableFormat()
    {
        SetObjectType(CadObjectTypeName.TABLEFORMAT);

        // One empty string serves as the default for all eight codes registered below.
        string defaultStr = String.Empty;

        CadAttributeFactory.aseg(CadEntityAttribute.Cad090, this, defaultStr);
        CadAttributeFactory.aseg(CadEntityAttribute.Cad170, this, defaultStr);
        CadAttributeFactory.aseg(CadEntityAttribute.Cad091, this, defaultStr);
        CadAttributeFactory.aseg(CadEntityAttribute.Cad092, this, defaultStr);
        CadAttributeFactory.aseg(CadEntityAttribute.Cad062, this, defaultStr);
        CadAttributeFactory.aseg(CadEntityAttribute.Cad093, this, defaultStr);
        CadAttributeFactory.aseg(CadEntityAttribute.Cad171, this, defaultStr);

        CadAttributeFactory.aseg(CadEntityAttribute.Cad094, this, defaultStr);

        // Rows start empty, while the dictionary and owner stay null until their setters are
        // called.
        rows = new List<GridFormatObject>();
    }

    public CadSymbolEntry GetDictionary()
    {
        return dictionary;
    }

    public void SetDictionary(CadSymbolEntry value)
    {
        dictionary = value;
    }

    public CellMarginObject GetOwner()
    {
        return owner;
    }

    public void SetOwner(CellMarginObject value)
    {
        owner = value;
    }

    public List<GridFormatObject> GetRows()
    {
        return rows;
    }

    /// <summary>
    /// Stores the caller's list itself, so later changes the caller makes to it show through
    /// GetRows.
    /// </summary>
    public void SetRows(List<GridFormatObject> value)
    {
        rows = value;
    }

    /// <summary>
    /// Accepts a visitor.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity114(this);
    }

}
