/*
 * Holds one shading description (foreground color, background color and texture) as a StyleRef2
 * value that can be frozen and shared. Each setter calls ThrowIfHashed, so fields may change only
 * until ComputeHash runs. Equals and HashCoreFields use the same three fields, so equal instances
 * hash alike. Create fills a fresh unlocked instance and passes it to Intern, while CloneShading
 * produces an editable copy.
 */
using ZenbeMex;

internal sealed class BorderCollection2 : StyleRef2
{
    internal static readonly BorderCollection2 Default;
    internal static readonly BorderCollection2 LockedEmpty;

    private TextureIndex texture;
    private ColorValue2 foreColor = ColorValue2.Empty;
    private ColorValue2 backColor = ColorValue2.Empty;

    /// <summary>
    /// With isLocked true the hash is computed at once, which freezes the instance with its initial
    /// values: empty colors and the default texture value.
    /// </summary>
    internal BorderCollection2(MappingCaches parent, bool isLocked) : base(parent)
    {
        if (isLocked)
        {
            this.ComputeHash();
        }
    }

    static BorderCollection2()
    {
        // LockedEmpty keeps the field defaults. Default is built through Create with TextureNone
        // and then hashed, so neither can be modified afterwards.
        LockedEmpty = new BorderCollection2(null, true);
        Default = Create(null, ColorValue2.Empty, ColorValue2.Empty, TextureIndex.TextureNone);
        Default.ComputeHash();
    }

    public override bool Equals(object o)
    {
        if (o == this)
        {
            return true;
        }

        // The base check must pass before the cast below, which assumes o is a BorderCollection2.
        if (!this.IsEqualTo(o))
        {
            return false;
        }

        BorderCollection2 other = (BorderCollection2)o;
        return object.Equals(GetForeColor(), other.GetForeColor()) && object.Equals(GetBackColor(), other.GetBackColor()) && this.GetTexture() == other.GetTexture();
    }

    protected override void HashCoreFields()
    {
        this.HashObject(GetForeColor());
        this.HashObject(GetBackColor());
        this.HashInt((int)this.GetTexture());
    }

    /// <summary>
    /// Only texture and background decide this. A texture of TextureNone or TextureNil with an
    /// empty back color counts as automatic, whatever the fore color is.
    /// </summary>
    internal bool IsAutomatic()
    {
        return (this.GetTexture() == TextureIndex.TextureNone || this.GetTexture() == TextureIndex.TextureNil) && GetBackColor().IsEmpty();
    }

    internal TextureIndex GetTexture()
    {
        return texture;
    }

    internal void SetTexture(TextureIndex value)
    {
        ThrowIfHashed();
        texture = value;
    }

    internal ColorValue2 GetForeColor()
    {
        return foreColor;
    }

    internal void SetForeColor(ColorValue2 value)
    {
        ThrowIfHashed();
        foreColor = value;
    }

    internal ColorValue2 GetBackColor()
    {
        return backColor;
    }

    internal void SetBackColor(ColorValue2 value)
    {
        ThrowIfHashed();
        backColor = value;
    }

    /// <summary>
    /// A null source yields a new locked empty instance. Otherwise the copy is created unlocked,
    /// with the source's parent, so the caller can still change it.
    /// </summary>
    internal static BorderCollection2 CloneShading(BorderCollection2 source)
    {
        if (source == null)
        {
            return new BorderCollection2(null, true);
        }

        BorderCollection2 obj = new BorderCollection2(source.GetSource(), false);
        obj.SetForeColor(source.GetForeColor());
        obj.SetBackColor(source.GetBackColor());
        obj.SetTexture(source.GetTexture());

        return obj;
    }

    internal Shading ToShading()
    {
        Shading shading = new Shading();
        shading.SetForeColorValue(GetForeColor());
        shading.SetBackColorValue(GetBackColor());
        shading.Texture = this.GetTexture();
        return shading;
    }

    /// <summary>
    /// All three setters run before Intern, because they throw once an instance has been hashed.
    /// </summary>
    private static BorderCollection2 Create(MappingCaches parent, ColorValue2 foreColor, ColorValue2 backColor, TextureIndex texture)
    {
        BorderCollection2 obj = new BorderCollection2(parent, false);
        obj.SetForeColor(foreColor);
        obj.SetBackColor(backColor);
        obj.SetTexture(texture);
        return Intern(obj);
    }
}
