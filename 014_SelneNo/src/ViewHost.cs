/*
 * Builds a CAD record object whose values are typed string and integer property objects, each
 * bound to a CAD group code, along with two string-property lists and a list of TagParser
 * handlers. The constructor creates every property. Some are plain instances; others come from
 * ColumnFactory, which registers them against this object. Paired getters and setters then hand
 * out or replace those same objects by reference. Visitors reach the object through a single
 * dispatch method that calls back into the visitor.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed partial class ViewHost : EntityWithChildren
{
    #region List of fields
    /// <summary>
    /// Starts as null but is replaced with an empty list in the constructor, so a fresh instance
    /// never exposes null here unless SetHandlers is given null.
    /// </summary>
    private System.Collections.Generic.List<TagParser> handlers = null;

    #endregion
    #region Constructors

    public ViewHost()
    {
        // Sets the style reference first, before any property is created or registered against
        // this object.
        SetStyleRef(ObjectType.FIELD);
        cjgs = new StringProperty(CadGroupCode.Cad001);
        // Registered columns get this object as owner and the same decoded string as the other
        // registered columns. The factory result is cast, so a factory returning another property
        // type throws InvalidCastException here.
        cjgt = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, (DxfObject)this, StringDecoder.DecodeString(312965103));
        cjgu = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, (DxfObject)this, StringDecoder.DecodeString(312965103));
        cjgv = new IntProperty(CadGroupCode.Cad090);
        cjhe = new IntProperty(CadGroupCode.Cad091);
        cjhf = new IntProperty(CadGroupCode.Cad092);
        cjhg = new IntProperty(CadGroupCode.Cad094);
        cjhh = new IntProperty(CadGroupCode.Cad095);
        cjhi = new IntProperty(CadGroupCode.Cad096);
        cjhj = new StringProperty(CadGroupCode.Cad300);
        // Both string-property lists start empty, so callers can add entries without a null check.
        cjgw = new System.Collections.Generic.List<StringProperty>();
        cjgx = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad097, (DxfObject)this, StringDecoder.DecodeString(312965103));
        cjgy = new System.Collections.Generic.List<StringProperty>();
        cjgz = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, (DxfObject)this, StringDecoder.DecodeString(312965103));
        cjha = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad301, (DxfObject)this, StringDecoder.DecodeString(312965103));
        cjhb = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad009, (DxfObject)this, StringDecoder.DecodeString(312965103));
        cjhc = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad098, (DxfObject)this, StringDecoder.DecodeString(312965103));
        // Replaces the field's initial null with an empty handler list.
        handlers = new System.Collections.Generic.List<TagParser>();
    }

    #endregion
    #region Properties

    /// <summary>
    /// Getters return the stored property object itself, so changes made through it show up in this
    /// record.
    /// </summary>
    public StringProperty GetPrimaryTrack()
    {
        return cjhj;
    }

    /// <summary>
    /// Setters only swap the reference; they do not call ColumnFactory, so a replacement object is
    /// not registered the way the constructor's columns are.
    /// </summary>
    public void SetPrimaryTrack(StringProperty value)
    {
        cjhj = value;
    }

    public IntProperty GetOverlay()
    {
        return cjhi;
    }

    public void SetOverlay(IntProperty value)
    {
        cjhi = value;
    }

    public IntProperty GetHeader()
    {
        return cjhh;
    }

    public void SetHeader(IntProperty value)
    {
        cjhh = value;
    }

    public IntProperty GetFooter()
    {
        return cjhg;
    }

    public void SetFooter(IntProperty value)
    {
        cjhg = value;
    }

    public IntProperty GetSidebar()
    {
        return cjhf;
    }

    public void SetSidebar(IntProperty value)
    {
        cjhf = value;
    }

    public IntProperty GetBanner()
    {
        return cjhe;
    }

    public void SetBanner(IntProperty value)
    {
        cjhe = value;
    }

    /// <summary>
    /// Returns the live list, so adding or removing handlers through it changes this object's
    /// handlers directly.
    /// </summary>
    public System.Collections.Generic.List<TagParser> GetHandlers()
    {
        return handlers;
    }

    /// <summary>
    /// No null check, so passing null leaves GetHandlers returning null.
    /// </summary>
    public void SetHandlers(System.Collections.Generic.List<TagParser> value)
    {
        handlers = value;
    }

    public IntProperty GetToolbar()
    {
        return cjhc;
    }

    public void SetToolbar(IntProperty value)
    {
        cjhc = value;
    }

    public StringProperty GetCursor()
    {
        return cjhb;
    }

    public void SetCursor(StringProperty value)
    {
        cjhb = value;
    }

    public StringProperty GetFocus()
    {
        return cjha;
    }

    public void SetFocus(StringProperty value)
    {
        cjha = value;
    }

    public IntProperty GetPanel()
    {
        return cjgz;
    }

    public void SetPanel(IntProperty value)
    {
        cjgz = value;
    }

    /// <summary>
    /// Like the other list getter, this hands out the list itself rather than a copy.
    /// </summary>
    public System.Collections.Generic.List<StringProperty> GetQueue()
    {
        return cjgy;
    }

    public void SetQueue(System.Collections.Generic.List<StringProperty> value)
    {
        cjgy = value;
    }

    public IntProperty GetMenu()
    {
        return cjgx;
    }

    public void SetMenu(IntProperty value)
    {
        cjgx = value;
    }

    public System.Collections.Generic.List<StringProperty> GetPending()
    {
        return cjgw;
    }

    public void SetPending(System.Collections.Generic.List<StringProperty> value)
    {
        cjgw = value;
    }

    public StringProperty GetSource()
    {
        return cjgs;
    }

    public void SetSource(StringProperty value)
    {
        cjgs = value;
    }

    public StringProperty GetTarget()
    {
        return cjgt;
    }

    public void SetTarget(StringProperty value)
    {
        cjgt = value;
    }

    public StringProperty GetBuffer()
    {
        return cjgu;
    }

    public void SetBuffer(StringProperty value)
    {
        cjgu = value;
    }

    public IntProperty GetFrame()
    {
        return cjgv;
    }

    public void SetFrame(IntProperty value)
    {
        cjgv = value;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Double dispatch: the visitor receives this instance through its VisitRecord59 overload, so
    /// record-specific handling lives in the visitor rather than here.
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord59(this);
    }

    #endregion
}
