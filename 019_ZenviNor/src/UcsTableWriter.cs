using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Writes the UCS control table record. Close emits the parts in a fixed order, and overriding
/// subclasses fill in the header, attributes and handles in that order.
/// </summary>
internal class UcsTableWriter : CadObjectRecord3
{
    /// <summary>
    ///  UCS table entry
    /// </summary>
    private CadUcsTableObject ucsTableObject;
    /// <summary>
    ///  Contains the number of xdata
    /// </summary>
    private int xdataCount;
    /// <summary>
    /// The collection of ucs entry
    /// </summary>
    private List<HandleEntry> entities;

    /// <summary>
    /// Initializes a new instance of the <see cref="UcsTableWriter" /> class.
    /// </summary>
    /// <param name="entities">The buffer to write to.</param>
    /// <param name="ucsTableObject">The UCS CadObject</param>
    /// <param name="version">The version.</param>
    public UcsTableWriter(BitWriter5 entities, CadUcsTableObject ucsTableObject, DimensionData version) 
        : base(AcDbObjectType.UCS_CONTROL, version)
    {
        this.SetBuffer(entities);
        // Starts with an empty handle list, so OnInitialize writes no handles unless a subclass or
        // caller fills the list first.
        this.SetEntities(new List<HandleEntry>());
        this.ucsTableObject = ucsTableObject;
        // The xdata count stays zero unless something in this class or a subclass raises it before
        // Close writes it.
        this.xdataCount = 0;
    }
    public CadUcsTableObject GetUcsTableObject()
    {
        return this.ucsTableObject;
    }

    /// <summary>
    /// Writes this instance.
    /// </summary>
    public override void Close()
    {
        // object data
        this.WriteXData(this.ucsTableObject.XdataContainer);
        // Extended data is written before the header, so the header step cannot change what goes
        // into the xdata.
        this.WriteHeader();
        // A fixed zero sits between the header and the attributes, and readers expect it there.
        this.WriteInteger(0);  // BS
        this.WriteAttributes();
        this.WriteHandles();
        // The xdata count is written after the handles, so it reflects any change made while
        // writing them.
        this.WriteInteger(this.xdataCount); // BL
        this.OnInitialize();
    }

    protected List<HandleEntry> GetEntities()
    {
        return this.entities;
    }
    protected void SetEntities(List<HandleEntry> value)
    {
        this.entities = value;
    }
    /// <summary>
    /// Writes the common UCS_ENTRY data.
    /// </summary>
    protected virtual void WriteHeader()
    {
    }

    /// <summary>
    ///  Writes the R14- UCS_CONTROL data.
    /// </summary>
    protected virtual void WriteAttributes()
    {
    }

    /// <summary>
    ///  Writes the R15+ UCS_CONTROL data.
    /// </summary>
    protected virtual void WriteHandles()
    {
    }

    /// <summary>
    /// Writes the object handles.
    /// </summary>
    protected override void OnInitialize()
    {
        // Handles are written in list order, and a readback relies on that same order.
        foreach (var entity in this.GetEntities())
        {
            this.WriteHandle(entity);
        }
    }
}
