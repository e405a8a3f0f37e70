/*
 * Holds the drawing state of a layer in one set of fields, behind the IGraphicsState2 get/set
 * pairs, and leaves lifecycle, layout and rendering to subclasses. Several setters also keep bits
 * in Flags in step with their values: brush-to-scale size, thickness, inset, ratio and radius.
 * SetQuality can build a palette when Kind is Indexed. CopyFrom pushes every field into another
 * state through the target's setters. It ends with SetFlags, so the copied bit vector replaces the
 * bits those setters just computed on the target.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

internal abstract class RenderLayerBase<T0, T1, T2> : IGraphicsState2 where T1 : IHolder
{
    protected Color5 Anchor = new Color5(0, 0, 0);

    /// <summary>
    /// Clip is read through GetClip but written through the SetBrush(Color5) overload, not a
    /// SetClip method.
    /// </summary>
    protected Color5 Clip;

    protected ColorModel3 Source;

    protected ClipFlag BlendMode = ClipFlag.Normal;

    protected ChannelMode2 Transform;

    protected EncodedName Material;

    protected float Opacity;

    protected CurveSettings Filter;

    protected float Scale = 1F;

    protected CadEnumValue Mask;

    /// <summary>
    /// Layer, Order, Filter and Enabled are exposed as Index, Count, Font and IsLocked.
    /// </summary>
    protected int Layer;

    protected Offset2D Offset = new Offset2D(0F, 0F);

    protected RawRecord Parent;

    protected ColorTableBase Controller;

    protected int Order;

    protected bool Visible = true;

    protected Offset2D Padding;

    /// <summary>
    /// Maps an integer key to a mask. FindChild looks entries up here, and CopyFrom gives the
    /// target its own dictionary holding the same entries.
    /// </summary>
    protected IDictionary<int, BitmapMask> Children = new Dictionary<int, BitmapMask>();

    protected bool Enabled = false;

    protected int Priority;

    protected ViewTransform Effects = new ViewTransform();

    protected T0 Payload;

    protected IList<T2> Items = new List<T2>();

    protected T1 Handler;

    protected ClipFlag State;

    protected FontGlyph Brush;

    protected float Thickness;

    protected Offset2D Ratio = new Offset2D(1f, 1f);

    protected Offset2D Inset = new Offset2D(0f, 0f);

    protected ModeCode Style;

    protected float Radius;

    protected ColorMode3 Kind;

    protected QualityLevel Quality = QualityLevel.Default;

    protected Offset2D Margin;

    /// <summary>
    /// Bits are addressed by mask value. 1 marks a glyph brush with an indexed glyph source, 2 a
    /// brush large relative to scale, 4 a nonzero thickness, 16 and 32 a nonzero inset X and Y, 64
    /// and 128 a ratio X and Y other than 1, and 256 a nonzero radius.
    /// </summary>
    protected BitVector32 Flags = new BitVector32(0);

    protected ChannelKind3 Alignment = ChannelKind3.Middle;

    protected ObjectHandle2 Direction = ObjectHandle2.Center;

    protected BindingState Start = new BindingState(IBindingSource.Origin, FilterKey.Relative);

    protected BindingState End = new BindingState(IBindingSource.Extent, FilterKey.Relative);

    protected BindingState Corner = new BindingState(IBindingSource.Corner, FilterKey.Absolute);

    public abstract void OnAttached();

    public abstract void OnDetached();

    public abstract bool GetIsDirty();

    public abstract void OnLayout();

    public abstract void OnRender();

    public abstract void OnInvalidate();

    public abstract object GetTag();

    /// <summary>
    /// Copies fields in a fixed order. SetKind runs before SetQuality, and SetController runs
    /// earlier still, so a copied Controller stops the target's SetQuality from building its own
    /// palette.
    /// </summary>
    public virtual void CopyFrom(IGraphicsState2 target)
    {
        // Anchor, Clip, Parent, Effects and Brush are cloned when set. Null ones are skipped, so
        // the target keeps its current value.
        if (Anchor != null)
        {
            target.SetAnchor((Color5) Anchor.Clone());
        }

        if (Clip != null)
        {
            target.SetBrush((Color5) Clip.Clone());
        }

        target.SetSource(Source);
        target.SetBlendMode(BlendMode);
        target.SetTransform(Transform);
        target.SetMaterial(Material);
        target.SetOpacity(Opacity);
        target.SetFont(Filter);
        target.SetScale(Scale);
        target.SetMask(Mask);
        target.SetIndex(Layer);
        // A zero offset, padding or margin is not sent, so the target keeps whatever it already
        // had for that field.
        if (!Offset.IsZero())
        {
            target.SetOffset(new Offset2D(Offset.GetX(), Offset.GetY()));
        }

        if (Parent != null)
        {
            target.SetParent((RawRecord) Parent.Clone());
        }

        if (Controller != null)
        {
            target.SetController((ColorTableBase) Controller.GetData());
        }

        target.SetCount(Order);
        target.SetIsVisible(Visible);
        if (!Padding.IsZero())
        {
            target.SetPadding(new Offset2D(Padding.GetX(), Padding.GetY()));
        }

        // The new dictionary is filled through the target's GetChildren. Adding or removing keys
        // on either side later leaves the other dictionary unchanged.
        target.SetChildren(new Dictionary<int, BitmapMask>());
        foreach (int key in Children.Keys)
        {
            target.GetChildren().Add(key, Children[key]);
        }

        target.SetIsLocked(Enabled);
        target.SetPriority(Priority);
        if (Effects != null)
        {
            target.SetEffects((ViewTransform) Effects.Clone());
        }

        target.SetState(State);
        if (Brush != null)
        {
            target.SetBrush(Brush.Clone());
        }

        target.SetThickness(Thickness);
        target.SetRatio(Ratio);
        target.SetInset(Inset);
        target.SetStyle(Style);
        target.SetRadius(Radius);
        target.SetKind(Kind);
        target.SetQuality(Quality);
        if (!Margin.IsZero())
        {
            target.SetMargin(Margin);
        }

        // SetFlags must run after SetBrush, SetThickness, SetRatio, SetInset and SetRadius. It
        // overwrites the bits those calls derived with this instance's bit vector.
        target.SetFlags(Flags);
        target.SetAlignment(Alignment);
        target.SetDirection(Direction);
        target.SetStart(Start);
        target.SetCorner(Corner);
        target.SetEnd(End);
    }

    public Color5 GetAnchor()
    {
        return Anchor;
    }

    public void SetAnchor(Color5 value)
    {
        Anchor = value;
    }

    public Color5 GetClip()
    {
        return Clip;
    }

    /// <summary>
    /// Clearing the color clears bit 2. Otherwise bit 2 can only be turned on here, never off. For
    /// example, a brush of size 12 at scale 1.2 gives 10, which is at least 10, so the bit is set.
    /// </summary>
    public void SetBrush(Color5 value)
    {
        Clip = value;
        if (value == null)
        {
            Flags[2] = false;
            return;
        }

        // A scale of exactly 1 never sets bit 2, whatever the brush size.
        if (Scale != 1F && Brush != null && Brush.Size() / Scale >= 10f)
        {
            Flags[2] = true;
        }
    }

    public ColorModel3 GetSource()
    {
        return Source;
    }

    public void SetSource(ColorModel3 value)
    {
        Source = value;
    }

    public ClipFlag GetBlendMode()
    {
        return BlendMode;
    }

    public void SetBlendMode(ClipFlag value)
    {
        BlendMode = value;
    }

    public ChannelMode2 GetTransform()
    {
        return Transform;
    }

    public void SetTransform(ChannelMode2 value)
    {
        Transform = value;
    }

    public EncodedName GetMaterial()
    {
        return Material;
    }

    public void SetMaterial(EncodedName value)
    {
        Material = value;
    }

    public float GetOpacity()
    {
        return Opacity;
    }

    public void SetOpacity(float value)
    {
        Opacity = value;
    }

    public CurveSettings GetFont()
    {
        return Filter;
    }

    public void SetFont(CurveSettings value)
    {
        Filter = value;
    }

    public float GetScale()
    {
        return Scale;
    }

    /// <summary>
    /// Zero clears bit 2 and returns before the division. For any other scale, the brush-size test
    /// can only set bit 2, so a bit set earlier stays on even when the new scale fails the test.
    /// </summary>
    public void SetScale(float value)
    {
        Scale = value;
        if (Scale == 0.0F)
        {
            Flags[2] = false;
            return;
        }

        if (Scale != 1F && Brush != null && Brush.Size() / Scale >= 10f)
        {
            Flags[2] = true;
        }
    }

    public CadEnumValue GetMask()
    {
        return Mask;
    }

    public void SetMask(CadEnumValue value)
    {
        Mask = value;
    }

    public int GetIndex()
    {
        return Layer;
    }

    public void SetIndex(int value)
    {
        Layer = value;
    }

    public Offset2D GetOffset()
    {
        return Offset;
    }

    public void SetOffset(Offset2D value)
    {
        Offset = value;
    }

    public RawRecord GetParent()
    {
        return Parent;
    }

    public void SetParent(RawRecord value)
    {
        Parent = value;
    }

    public ColorTableBase GetController()
    {
        return Controller;
    }

    public void SetController(ColorTableBase value)
    {
        Controller = value;
    }

    public int GetCount()
    {
        return Order;
    }

    public void SetCount(int value)
    {
        Order = value;
    }

    public bool GetIsVisible()
    {
        return Visible;
    }

    public void SetIsVisible(bool value)
    {
        Visible = value;
    }

    public Offset2D GetPadding()
    {
        return Padding;
    }

    public void SetPadding(Offset2D value)
    {
        Padding = value;
    }

    public IDictionary<int, BitmapMask> GetChildren()
    {
        return Children;
    }

    public void SetChildren(IDictionary<int, BitmapMask> value)
    {
        Children = value;
    }

    /// <summary>
    /// Returns null for an absent key; otherwise casts the stored mask to RasterItem through
    /// object.
    /// </summary>
    public RasterItem FindChild(int key)
    {
        if (!Children.ContainsKey(key))
        {
            return null;
        }

        return (RasterItem) (object) Children[key];
    }

    public bool GetIsLocked()
    {
        return Enabled;
    }

    public void SetIsLocked(bool value)
    {
        Enabled = value;
    }

    public int GetPriority()
    {
        return Priority;
    }

    public void SetPriority(int value)
    {
        Priority = value;
    }

    public ViewTransform GetEffects()
    {
        return Effects;
    }

    public void SetEffects(ViewTransform value)
    {
        Effects = value;
    }

    /// <summary>
    /// Replaces the effects with a fresh ViewTransform rather than setting null, so CopyFrom's null
    /// check and clone still run on a real instance.
    /// </summary>
    public void ResetEffects()
    {
        Effects = new ViewTransform();
    }

    public T0 GetPayload()
    {
        return Payload;
    }

    public void SetPayload(T0 value)
    {
        Payload = value;
    }

    public IList<T2> GetItems()
    {
        return Items;
    }

    public void SetItems(IList<T2> value)
    {
        Items = value;
    }

    public T1 GetHandler()
    {
        return Handler;
    }

    /// <summary>
    /// This is the only virtual setter, so subclasses can react when the handler changes.
    /// </summary>
    public virtual void SetHandler(T1 value)
    {
        Handler = value;
    }

    public ClipFlag GetState()
    {
        return State;
    }

    public void SetState(ClipFlag value)
    {
        State = value;
    }

    public FontGlyph GetBrush()
    {
        return Brush;
    }

    /// <summary>
    /// Unlike the Color5 overload, this setter also clears bit 2 when the size test fails, so it
    /// can switch the bit either way.
    /// </summary>
    public void SetBrush(FontGlyph value)
    {
        Brush = value;
        // A glyph brush whose source is an IndexedCollection2 sets bit 1 and returns at once. Bit
        // 2 is left as it was in that case.
        if (Brush.IsFromGlyph())
        {
            if (Brush.GlyphSource() is IndexedCollection2)
            {
                Flags[1] = true;
                return;
            }
        }

        // For example, size 25 at scale 2 gives 12.5, which sets bit 2. Size 15 at scale 2 gives
        // 7.5, which clears it.
        if (Scale != 1F && Brush.Size() / Scale >= 10f)
        {
            Flags[2] = true;
            return;
        }

        Flags[2] = false;
    }

    public float GetThickness()
    {
        return Thickness;
    }

    /// <summary>
    /// Bit 4 mirrors whether the thickness is nonzero.
    /// </summary>
    public void SetThickness(float value)
    {
        Thickness = value;
        if (Thickness == 0.0F)
        {
            Flags[4] = false;
            return;
        }

        Flags[4] = true;
    }

    public Offset2D GetRatio()
    {
        return Ratio;
    }

    /// <summary>
    /// X and Y are checked separately. A ratio of (1, 0.5) clears bit 64 and sets bit 128.
    /// </summary>
    public void SetRatio(Offset2D value)
    {
        Ratio = value;
        if (Ratio.GetX() == 1f)
        {
            Flags[64] = false;
        }
        else
        {
            Flags[64] = true;
        }

        if (Ratio.GetY() == 1f)
        {
            Flags[128] = false;
            return;
        }

        Flags[128] = true;
    }

    public Offset2D GetInset()
    {
        return Inset;
    }

    /// <summary>
    /// An inset of (0, 3) clears bit 16 and sets bit 32; both axes are always rewritten.
    /// </summary>
    public void SetInset(Offset2D value)
    {
        Inset = value;
        if (Inset.GetX() == 0f)
        {
            Flags[16] = false;
        }
        else
        {
            Flags[16] = true;
        }

        if (Inset.GetY() == 0f)
        {
            Flags[32] = false;
            return;
        }

        Flags[32] = true;
    }

    public ModeCode GetStyle()
    {
        return Style;
    }

    public void SetStyle(ModeCode value)
    {
        Style = value;
    }

    public float GetRadius()
    {
        return Radius;
    }

    /// <summary>
    /// Bit 256 mirrors whether the radius is nonzero.
    /// </summary>
    public void SetRadius(float value)
    {
        Radius = value;
        if (Radius == 0f)
        {
            Flags[256] = false;
            return;
        }

        Flags[256] = true;
    }

    public ColorMode3 GetKind()
    {
        return Kind;
    }

    public void SetKind(ColorMode3 value)
    {
        Kind = value;
    }

    public QualityLevel GetQuality()
    {
        return Quality;
    }

    /// <summary>
    /// Builds a palette only when Kind is already Indexed and no Controller exists. Calling this
    /// before SetKind, or after a controller is assigned, stores the quality without creating one.
    /// </summary>
    public void SetQuality(QualityLevel value)
    {
        Quality = value;
        if (Kind == ColorMode3.Indexed)
        {
            if (Controller == null)
            {
                // The quality is mapped to an index, and the palette is built from that index
                // together with the current Source.
                Controller = ColorMapCodec.CreatePaletteForMode(TiffTagLookup.LookupIndex(value), Source);
            }
        }
    }

    public Offset2D GetMargin()
    {
        return Margin;
    }

    public void SetMargin(Offset2D value)
    {
        Margin = value;
    }

    public ChannelKind3 GetAlignment()
    {
        return Alignment;
    }

    public void SetAlignment(ChannelKind3 value)
    {
        Alignment = value;
    }

    public ObjectHandle2 GetDirection()
    {
        return Direction;
    }

    public void SetDirection(ObjectHandle2 value)
    {
        Direction = value;
    }

    public BindingState GetStart()
    {
        return Start;
    }

    public void SetStart(BindingState value)
    {
        Start = value;
    }

    public BindingState GetCorner()
    {
        return Corner;
    }

    public void SetCorner(BindingState value)
    {
        Corner = value;
    }

    public BindingState GetEnd()
    {
        return End;
    }

    public void SetEnd(BindingState value)
    {
        End = value;
    }

    /// <summary>
    /// Reports whether any bit in the vector is set, as a positive raw value.
    /// </summary>
    public bool AnyFlagSet()
    {
        return Flags.Data > 0;
    }

    public void SetFlags(BitVector32 value)
    {
        Flags = value;
    }
}
