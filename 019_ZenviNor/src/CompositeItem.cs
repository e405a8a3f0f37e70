/*
 * Treats a group of child images as one image. Size-changing, rotating, palette, save and
 * user-data calls go to every child. Cache state, depth, DPI and renderer creation come from the
 * first child alone. An optional layout delegate is told about child changes, and its presence
 * decides whether a released child is disposed.
 */
using System.IO;
using ZenviNor;

internal abstract class CompositeItem : SizedElementBase, ISceneNode
{
    /// <summary>
    /// Delegate called with (index, child) in NotifyChild; when it is non-null, ReleaseChild also
    /// disposes the released child.
    /// </summary>
    private EntityHandler2 layout;

    #region  Public Members 

    [System.Runtime.CompilerServices.SpecialName]
    public abstract int GetChildCount();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract CadRasterImage2[] GetChildren();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract CadRasterImage2 GetFirstChild();


    public override bool IsCached
    {
        // Only the first child is consulted; a null or empty children array reports not cached
        // instead of throwing.
        get { return GetChildren() != null && GetChildren().Length > 0?  GetChildren()[0].IsCached : false; }
    }

    #endregion

    [System.Runtime.CompilerServices.SpecialName]
    public override int Depth()
    {
        // Depth, GetDpiX and GetDpiY follow the same rule: first child's value, or 0 when there
        // are no children.
        return GetChildren() != null && GetChildren().Length > 0
                   ?  GetChildren()[0].Depth()
                   : 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDpiX()
    {
        return GetChildren() != null && GetChildren().Length > 0
                   ? GetChildren()[0].GetDpiX()
                   : 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDpiY()
    {
        return GetChildren() != null && GetChildren().Length > 0
                   ?  GetChildren()[0].GetDpiY()
                   : 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual EntityHandler2 GetLayout()
    {
        return this.layout;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual void SetLayout(EntityHandler2 value)
    {
        this.layout = value;
    }

    internal override ToleranceValue CreateRenderer(ImageBase image, FillMode fillMode, Rectangle rectangle)
    {
        // Uses GetFirstChild rather than GetChildren()[0], so the renderer comes from whatever
        // that override returns.
        return ((SizedElementBase)(object)GetFirstChild()).CreateRenderer(image, fillMode, rectangle);
    }

    public override void CacheData()
    {
        if (GetChildren() != null && GetChildren().Length > 0)
        {
            GetChildren()[0].CacheData();
        }
    }

    public override void Resize(int width, int height, ImageTransform transform)
    {
        // GetChildCount is the loop bound while GetChildren supplies the items, so the two
        // overrides must agree or indexing goes out of range.
        for (int i = 0; i < this.GetChildCount(); ++i)
        {
           GetChildren()[i].Resize(width, height, transform);
        }
    }

    public override void Resize(int width, int height, ExportOptions2 options)
    {
        for (int i = 0; i < this.GetChildCount(); ++i)
        {
           GetChildren()[i].Resize(width, height, options);
        }
    }

    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        for (int i = 0; i < GetChildCount(); ++i)
        {
            GetChildren()[i].RotateFlip(rotateFlipType);
        }
    }

    public override void ApplyPalette(IColorPalette colorPalette, bool fromGrayScale)
    {
        for (int i = 0; i < GetChildCount(); ++i)
        {
            GetChildren()[i].ApplyPalette(colorPalette, fromGrayScale);
        }
    }

    protected override void SaveData(Stream stream)
    {
        for (int i = 0; i < GetChildCount(); ++i)
        {
            // Children are written one after another to the same stream in index order.
            GetChildren()[i].Save(stream);
        }
    }

    /// <summary>
    /// Stores the user data and passes the stored value on to every child image.
    /// </summary>
    internal override void SetUserData(object imageOptionBase)
    {
        base.SetUserData(imageOptionBase);

        // Reads the value back from the base rather than passing the argument on, so children get
        // exactly what the base stored.
        object userData = GetUserData();
        // Unlike the first-child getters, this expects GetChildren to return a non-null array.
        foreach (CadRasterImage2 image in GetChildren())
        {
            image.SetUserData(userData);
        }
    }

    internal void NotifyChild(int index, CadRasterImage2 value)
    {
        // The switch has only a default branch, so every index is forwarded to the layout delegate
        // when one is set.
        switch (index)
        {
            default:
                EntityHandler2 invoke = GetLayout();
                if (invoke != null)
                {
                    invoke(index, value);
                }
                break;
        }
    }

    internal void ReleaseChild(int index, CadRasterImage2 value)
    {
        if (GetLayout() != null)
        {

            // Without a layout delegate the child is left undisposed.
            value.Dispose();
        }

    }
}
