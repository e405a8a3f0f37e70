/*
 * Holds a DXF WIPEOUT entity: an insertion point, U and V vectors and an image size, display and
 * clipping settings kept as property objects in the alz fields, and a list of points. Getters and
 * setters expose these fields. WriteContent serializes them after the base fields in a fixed
 * order, writes each point as a pair of fields, and ends with the extended data.
 */
using System.Collections.Generic;
using SelneNo;

[TagAttribute]
internal partial class ShapeContainer : StyledElement
{
    private List<BindablePoint> items;
    private BindablePoint imageSize;
    private Vector3D insertionPoint;
    private BindablePoint owner;
    private Vector3D uVector;
    private Vector3D vVector;
    /// <summary>
    /// Marks the element as a WIPEOUT and starts with an empty point list, so WriteContent's loop
    /// has a list even if SetItems is never called.
    /// </summary>
    public ShapeContainer()
    {
        SetMode(DxfEntityType.WIPEOUT);
        items = new List<BindablePoint>();
    }
    public BoolProperty GetClipMode()
    {
        return alzr;
    }
    public void SetClipMode(BoolProperty value)
    {
        alzr = value;
    }
    public ShortProperty GetClipBoundaryType()
    {
        return alzq;
    }
    public void SetClipBoundaryType(ShortProperty value)
    {
        alzq = value;
    }
    public ShortProperty GetBrightness()
    {
        return alzb;
    }
    public void SetBrightness(ShortProperty value)
    {
        alzb = value;
    }
    public IntProperty GetClassVersion()
    {
        return alzc;
    }
    public void SetClassVersion(IntProperty value)
    {
        alzc = value;
    }
    public List<BindablePoint> GetItems()
    {
        return items;
    }
    /// <summary>
    /// Replacing the list with null makes WriteContent throw at its loop.
    /// </summary>
    public void SetItems(List<BindablePoint> value)
    {
        items = value;
    }
    public IntProperty GetClipVertexCount()
    {
        return alze;
    }
    public void SetClipVertexCount(IntProperty value)
    {
        alze = value;
    }
    public ShortProperty GetClippingState()
    {
        return alzf;
    }
    public void SetClippingState(ShortProperty value)
    {
        alzf = value;
    }
    public ShortProperty GetContrast()
    {
        return alzg;
    }
    public void SetContrast(ShortProperty value)
    {
        alzg = value;
    }
    public ShortProperty GetFade()
    {
        return alzh;
    }
    public void SetFade(ShortProperty value)
    {
        alzh = value;
    }
    public StringProperty GetReactorHandle()
    {
        return alzi;
    }
    public void SetReactorHandle(StringProperty value)
    {
        alzi = value;
    }
    public StringProperty GetImageDefHandle()
    {
        return alzj;
    }
    public void SetImageDefHandle(StringProperty value)
    {
        alzj = value;
    }
    public ShortProperty GetDisplayProperties()
    {
        return alzk;
    }
    public void SetDisplayProperties(ShortProperty value)
    {
        alzk = value;
    }
    public BindablePoint GetImageSize()
    {
        return imageSize;
    }
    public void SetImageSize(BindablePoint value)
    {
        imageSize = value;
    }
    public Vector3D GetInsertionPoint()
    {
        return insertionPoint;
    }
    public void SetInsertionPoint(Vector3D value)
    {
        insertionPoint = value;
    }
    public Vector3D GetUVector()
    {
        return uVector;
    }
    public void SetUVector(Vector3D value)
    {
        uVector = value;
    }
    public Vector3D GetVVector()
    {
        return vVector;
    }
    public void SetVVector(Vector3D value)
    {
        vVector = value;
    }
    internal BindablePoint GetOwner2()
    {
        return owner;
    }
    internal void SetOwner(BindablePoint value)
    {
        owner = value;
    }
    /// <summary>
    /// Visitor dispatch: passes this element to the visitor's VisitRecord43.
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord43(this);
    }
    /// <summary>
    /// SaveFields writes the base fields first; the calls that follow define the output order, so
    /// reordering them changes the written data.
    /// </summary>
    internal override void WriteContent(DocumentWriter writer, StreamContainer container)
    {
        SaveFields(writer, container, string.Empty, false);
        // The second field's value depends on whether the runtime object is a SettingsPanel; both
        // branches use the same field name string.
        if (this is SettingsPanel)
        {
            writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312960792), AutoCadVersion.NONE, 3, 1);
        }
        else
        {
            writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312960806), AutoCadVersion.NONE, 3, 1);
        }
        writer.WriteOptional(container, GetClassVersion());
        // The insertion point, the U and V vectors and the image size are dereferenced here, so
        // they must all be set before writing; the image size contributes only its two bindings.
        writer.WriteOptional(container, GetInsertionPoint().GetXBinding());
        writer.WriteOptional(container, GetInsertionPoint().GetYBinding());
        writer.WriteOptional(container, GetInsertionPoint().GetBackingValue());
        writer.WriteOptional(container, GetUVector().GetXBinding());
        writer.WriteOptional(container, GetUVector().GetYBinding());
        writer.WriteOptional(container, GetUVector().GetBackingValue());
        writer.WriteOptional(container, GetVVector().GetXBinding());
        writer.WriteOptional(container, GetVVector().GetYBinding());
        writer.WriteOptional(container, GetVVector().GetBackingValue());
        writer.WriteOptional(container, GetImageSize().GetXBinding());
        writer.WriteOptional(container, GetImageSize().GetYBinding());
        writer.WriteOptional(container, GetImageDefHandle());
        writer.WriteOptional(container, GetDisplayProperties());
        writer.WriteOptional(container, GetClippingState());
        writer.WriteOptional(container, GetBrightness());
        writer.WriteOptional(container, GetContrast());
        writer.WriteOptional(container, GetFade());
        writer.WriteOptional(container, GetClipMode());
        writer.WriteOptional(container, GetReactorHandle());
        writer.WriteOptional(container, GetClipBoundaryType());
        writer.WriteOptional(container, GetClipVertexCount());
        // Each point becomes two fields named "14" and "24" holding its X and Y, written in list
        // order.
        foreach (BindablePoint item in GetItems())
        {
            writer.WriteField(container, 14.ToString(), item.X, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, 24.ToString(), item.Y, AutoCadVersion.NONE, 3, 1);
        }
        // Extended data is written last, after all points.
        writer.WriteXdata(container, XdataContainer);
    }
}
