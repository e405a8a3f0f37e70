/*
 * Holds the data of a CAD object whose type name is set to ACAMGFILTERDAT when it is constructed,
 * kept in seven private fields behind plain properties. Each property carries an attribute that
 * pairs it with a group code (070, 001 to 005, or 290), the MustHave parameter type and the
 * "AcAmgFilterDat" label. Getters and setters do no checking, so null strings and any short value
 * are stored as given.
 */
using System;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class AmgFilterObject : CadBaseObject
{
    private short version;

    private string name;

    private string description;

    private string author;

    private string comment;

    private string owner;

    private bool enabled;

    public AmgFilterObject()
    {
        // Passes the ACAMGFILTERDAT type name to the base class through fokl, so every new
        // instance carries this object type before any property is assigned.
        this.fokl(CadObjectTypeName.ACAMGFILTERDAT);
    }

    /// <summary>
    /// Version is the only numeric member; it is a short tied to code 070, while the five strings
    /// use codes 001 to 005 in declaration order.
    /// </summary>
    [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcAmgFilterDat")]
    internal short Version
    {
        get { return this.version; }

        set { this.version = value; }
    }

    [CadString(CadEntityAttribute.Cad001, CadParameterType.MustHave, "AcAmgFilterDat")]
    internal string Name
    {
        get { return this.name; }

        set { this.name = value; }
    }

    [CadString(CadEntityAttribute.Cad002, CadParameterType.MustHave, "AcAmgFilterDat")]
    internal string Description
    {
        get { return this.description; }

        set { this.description = value; }
    }

    [CadString(CadEntityAttribute.Cad003, CadParameterType.MustHave, "AcAmgFilterDat")]
    internal string Author
    {
        get { return this.author; }

        set { this.author = value; }
    }

    [CadString(CadEntityAttribute.Cad004, CadParameterType.MustHave, "AcAmgFilterDat")]
    internal string Comment
    {
        get { return this.comment; }

        set { this.comment = value; }
    }

    [CadString(CadEntityAttribute.Cad005, CadParameterType.MustHave, "AcAmgFilterDat")]
    internal string Owner
    {
        get { return this.owner; }

        set { this.owner = value; }
    }

    /// <summary>
    /// Enabled is the only boolean, tied to code 290; it stays false until set.
    /// </summary>
    [CadBool(CadEntityAttribute.Cad290, CadParameterType.MustHave, "AcAmgFilterDat")]
    internal bool Enabled
    {
        get { return this.enabled; }

        set { this.enabled = value; }
    }
}
