/*
 * Holds a set of style values on top of BoundsState, each exposed through a get/set method pair.
 * Alpha starts at 1 and visible starts true; the other fields keep their type defaults. CreateCopy
 * copies the base state through CopyTo, then copies each field. The byte array is duplicated so
 * the copy owns its own buffer. The style and parent references are shared. The owner is replaced
 * by the result of its GetData, cast to ColorTableBase. CreateSnapshot returns the same kind of
 * copy.
 */
using System;

internal class StyleSettings3 : BoundsState
{
    private float alpha = 1f;

    private          float offsetX;

    private          float offsetY;

    private          byte[] data;

    private          Color5 style;

    private          bool visible = true;

    private          BlockMode mode;

    private          int index;

    private          ColorTableBase owner;

    private          ColorMode3 parent;

    private          int order;

    public StyleSettings3()
    {
    }

    public virtual float get_Alpha()
    {
        return alpha;
    }

    public virtual void set_Alpha(float value)
    {
        alpha = value;
    }

    public virtual float get_OffsetX()
    {
        return offsetX;
    }

    public virtual void set_OffsetX(float value)
    {
        offsetX = value;
    }

    public virtual float get_OffsetY()
    {
        return offsetY;
    }

    public virtual void set_OffsetY(float value)
    {
        offsetY = value;
    }

    public virtual byte[] get_Data()
    {
        return data;
    }

    public virtual void set_Data(byte[] value)
    {
        data = value;
    }

    public virtual Color5 get_Style()
    {
        return style;
    }

    public virtual void set_Style(Color5 value)
    {
        style = value;
    }

    public virtual bool get_Visible()
    {
        return visible;
    }

    public virtual void set_Visible(bool value)
    {
        visible = value;
    }

    public virtual BlockMode get_Mode()
    {
        return mode;
    }

    public virtual void set_Mode(BlockMode value)
    {
        mode = value;
    }

    /// <summary>
    /// Unlike the accessors above, the Index, Owner, Parent and Order accessors are not virtual, so
    /// subclasses cannot override them.
    /// </summary>
    public int get_Index()
    {
        return index;
    }

    public void set_Index(int value)
    {
        index = value;
    }

    public ColorTableBase get_Owner()
    {
        return owner;
    }

    public void set_Owner(ColorTableBase value)
    {
        owner = value;
    }

    public ColorMode3 get_Parent()
    {
        return parent;
    }

    public void set_Parent(ColorMode3 value)
    {
        parent = value;
    }

    public int get_Order()
    {
        return order;
    }

    public void set_Order(int value)
    {
        order = value;
    }

    public override object CreateSnapshot()
    {
        return this.CreateCopy();
    }

    public override object CreateCopy()
    {
        StyleSettings3 obj = new StyleSettings3();
        CopyTo(obj);
        obj.alpha = alpha;
        obj.offsetX = offsetX;
        obj.offsetY = offsetY;
        // A null buffer stays null in the copy; otherwise the copy gets its own array of the same
        // length, so writes to one do not show in the other.
        if (data != null)
        {
            obj.data = new byte[data.Length];
            Array.Copy(data, obj.data, data.Length);
        }
        if (style != null)
        {
            // The same style reference is assigned, so both objects share one style. The null
            // check only leaves the field at null.
            obj.style = style;
        }
        obj.visible = visible;
        obj.mode = mode;
        obj.index = index;
        if (owner != null)
        {
            // The cast throws InvalidCastException if GetData returns something that is not a
            // ColorTableBase. A null owner stays null.
            obj.owner = (ColorTableBase)owner.GetData();
        }
        obj.parent = parent;
        obj.order = order;
        return obj;
    }
}
