/*
 * Models a stroke layer effect backed by a descriptor of keyed records. The constructor keeps that
 * descriptor, and LoadSettings reads it: the fill renderer is picked from the fill-kind record,
 * and each recognized key then sets one property. Property changes reach the descriptor only when
 * WriteSettings copies them back into the same records. ComputeFill produces the stroke pixels for
 * the current alignment with ClipFillLoader, and ApplyFill additionally blends them into the
 * caller's array. CreateDefault builds a new descriptor whose records carry default values for a
 * chosen fill kind.
 */
using SelneNo;

[Tag]
internal sealed class StrokeEffect : EffectDescriptor
{
    private BlendModeKind blendMode;

    /// <summary>
    /// Kept on a 0-255 scale, while the descriptor stores opacity as a percentage. LoadSettings and
    /// WriteSettings convert between the two.
    /// </summary>
    private byte opacity;

    private bool present;

    private bool showInDialog;

    private ClassDefinition descriptor;

    private StrokeAlignment position;

    private bool overprint;

    private int size;

    private PixelRenderer fillRenderer;

    /// <summary>
    /// Starts as true and stays that way unless the descriptor carries the matching record for
    /// LoadSettings to read.
    /// </summary>
    private bool effectEnabled = true;

    /// <summary>Initializes a new instance of the <see cref="StrokeEffect" /> class.</summary>
    /// <param name="a">The stroke.</param>
    public StrokeEffect(KeyedStreamBlock a) : base()
    {
        // The block must actually be a ClassDefinition, because the cast throws
        // InvalidCastException otherwise.
        this.descriptor = (ClassDefinition)a;
        StrokeEffect.LoadSettings(a, this);
    }

    /// <summary>
    /// The fill state lives in the renderer chosen at load time, so reads and writes here go
    /// straight to it rather than to a field of this class.
    /// </summary>
    public FillDescriptor FillSettings { get => this.fillRenderer.GetState(); set => this.fillRenderer.SetState(value); }

    public bool EffectEnabled { get => this.effectEnabled; set => this.effectEnabled = value; }

    public BlendModeKind BlendMode { get => this.blendMode; set => this.blendMode = value; }

    public byte Opacity { get => this.opacity; set => this.opacity = value; }

    public bool Overprint { get => this.overprint; internal set => this.overprint = value; }

    public int Size { get => this.size; internal set => this.size = value; }

    public LayerEffectType Type
    {
        get => LayerEffectType.Stroke;
    }

    public bool Present { get => this.present; set => this.present = value; }
    
    public StrokeAlignment Position { get => this.position; internal set => this.position = value; }

    /// <summary>
    /// This is the renderer's priority value, not a FillKind.
    /// </summary>
    public int FillType => this.fillRenderer.GetPriority();

    public bool ShowInDialog { get => this.showInDialog; set => this.showInDialog = value; }

    internal PixelRenderer GetStore() => this.fillRenderer;

    /// <summary>
    /// Blends the stroke into a in place using BlendMode and Opacity, then returns the same array
    /// and rectangle. If the alignment matches none of the three cases, strokePixels stays null and
    /// a comes back untouched.
    /// </summary>
    public Pair<int[], Rectangle> ApplyFill(int[] a, PsdLayerEffects b, Rectangle c, Point d, Point e, PsdLayer f)
    {
        Pair<int[], Rectangle> strokePixels = null;
        switch (this.position)
        {
            case StrokeAlignment.Inside:
                strokePixels = this.ComputeInsideStroke(a, c, d, e);
                break;
            case StrokeAlignment.Center:
                strokePixels = this.ComputeCenterStroke(a, c, d, e);
                break;
            case StrokeAlignment.Outside:
                strokePixels = this.ComputeOutsideStroke(a, c, d, e);
                break;
        }
        
        if (strokePixels != null)
        {
            PixelCompositor.BlendPixels(a, c, strokePixels.First(), strokePixels.Second(), this.BlendMode, this.Opacity);
        }

        return new Pair<int[], Rectangle>(a, c);
    }

    /// <summary>
    /// Returns only the stroke pixels, without touching a. An alignment outside the three cases
    /// yields an all-zero array of the same length.
    /// </summary>
    public Pair<int[], Rectangle> ComputeFill(int[] a, PsdLayerEffects b, Rectangle c, Point d, Point e, PsdLayer f)
    {
        switch (this.position)
        {
            case StrokeAlignment.Inside:
                return this.ComputeInsideStroke(a, c, d, e);
            case StrokeAlignment.Center:
                return this.ComputeCenterStroke(a, c, d, e);
            case StrokeAlignment.Outside:
                return this.ComputeOutsideStroke(a, c, d, e);
        }

        return new Pair<int[], Rectangle>(new int[a.Length], c);
    }

    private Pair<int[], Rectangle> ComputeInsideStroke(int[] a, Rectangle b, Point c, Point d)
    {
        // The output is a fresh zeroed array the size of the input, and the loader writes the
        // stroke into it.
        int[] pixels = new int[a.Length];

        ClipFillLoader loader = new ClipFillLoader(this.FillSettings, StrokeAlignment.Inside, this.size);
        loader.ProcessTo(b, a, c, d, pixels);

        return new Pair<int[], Rectangle>(pixels, b);
    }

    private Pair<int[], Rectangle> ComputeCenterStroke(int[] a, Rectangle b, Point c, Point d)
    {
        // Splits the width evenly between the two sides as doubles, so size 5 gives 2.5 outside
        // and 2.5 inside with no rounding. Both halves write into the same buffer, the outside
        // half first.
        double num1 = (double)this.size / 2.0;
        double num2 = (double)this.size / 2.0;
        int[] pixels = new int[a.Length];

        ClipFillLoader outsideLoader = new ClipFillLoader(this.FillSettings, StrokeAlignment.Outside, num2);
        outsideLoader.ProcessTo(b, a, c, d, pixels);

        ClipFillLoader insideLoader = new ClipFillLoader(this.FillSettings, StrokeAlignment.Inside, num1);
        // The inside half writes the full fill on edge pixels, so the stroke has no seam there.
        insideLoader.SetShowTransparency(false);
        insideLoader.ProcessTo(b, a, c, d, pixels);

        return new Pair<int[], Rectangle>(pixels, b);
    }

    private Pair<int[], Rectangle> ComputeOutsideStroke(int[] a, Rectangle b, Point c, Point d)
    {
        int[] pixels = new int[a.Length];

        ClipFillLoader loader = new ClipFillLoader(this.FillSettings, StrokeAlignment.Outside, this.size);
        loader.ProcessTo(b, a, c, d, pixels);

        return new Pair<int[], Rectangle>(pixels, b);
    }

    public void WriteSettings()
    {
        // Matches each record by class name and writes back the current property value, leaving
        // records with other names untouched. The fill-kind record is not among those rewritten
        // here.
        foreach (KeyedStreamBlock block in this.descriptor.GetStructures())
        {
            string name = block.GetKeyName().GetClassName();

            if (name == StringDecoder.DecodeString(312980045))
                ((BoolRecord)block).SetFlag(this.effectEnabled);
            else if (name == StringDecoder.DecodeString(312980032))
                ((BoolRecord)block).SetFlag(this.present);
            else if (name == StringDecoder.DecodeString(312980050))
                ((BoolRecord)block).SetFlag(this.showInDialog);
            else if (name == StringDecoder.DecodeString(312980065))
                ((EnumTypeRecord)block).SetEnumName(new ClassIdentifier(PsdDescriptorConverter.FormatColorSpace(this.BlendMode)));
            else if (name == StringDecoder.DecodeString(312980267))
                ((UnitValue2)block).SetValue(this.opacity / 255.0 * 100.0);
            else if (name == StringDecoder.DecodeString(312981480))
                ((UnitValue2)block).SetValue((double)this.size);
            else if (name == StringDecoder.DecodeString(312980532))
                ((EnumTypeRecord)block).SetEnumName(StrokeEffect.FormatPosition(this.position));
            else if (name == StringDecoder.DecodeString(312981503))
                ((BoolRecord)block).SetFlag(this.overprint);
        }

        // The renderer is initialized after the records have been updated.
        this.fillRenderer.Initialize();
    }

    internal static ClassDefinition CreateDefault(FillKind a)
    {
        // The defaults are enabled, present, shown in the dialog, Normal blend, 100 percent
        // opacity, size 2, and no overprint. The position record uses the same identifier that
        // FormatPosition writes for Inside, so a default stroke is inside-aligned.
        var showStroke = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980045))); showStroke.SetFlag(true);
        var present = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980032))); present.SetFlag(true);
        var showInDialog = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980050))); showInDialog.SetFlag(true);
        var blendMode = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980065)), new ClassIdentifier(StringDecoder.DecodeString(312980084)), new ClassIdentifier(PsdDescriptorConverter.FormatColorSpace(BlendModeKind.Normal)));
        var fillKind = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312975129)), new ClassIdentifier(StringDecoder.DecodeString(312975888)), StrokeEffect.FormatFillKind(a));
        var opacity = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980267))); opacity.SetValue(100.0);
        var size = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312981480))); size.SetValue(2.0);
        var position = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980532)), new ClassIdentifier(StringDecoder.DecodeString(312981451)), new ClassIdentifier(StringDecoder.DecodeString(312981470)));
        var overprint = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312981503))); overprint.SetFlag(false);
        
        // Record order in this array does not matter when reading back, because LoadSettings
        // matches records by name.
        ClassDefinition psdEffectSkeleton = new ClassDefinition(
            new ClassIdentifier(StringDecoder.DecodeString(312981391)),
            ClassIdentifier.CreateDefault(), string.Empty,
            new KeyedStreamBlock[] { showStroke, present, showInDialog, blendMode, fillKind, opacity, size, overprint, position }
        );

        // A renderer of the requested kind binds to the new skeleton before it is returned. The
        // renderer itself is not kept.
        StrokeEffect.CreateRenderer(a).BindSource(psdEffectSkeleton);
        return psdEffectSkeleton;
    }    

    private static void LoadSettings(KeyedStreamBlock a, StrokeEffect b)
    {
        var c = (ClassDefinition)a;

        // The renderer must exist before the property loop, and Apply reads its fill state from
        // the same descriptor.
        b.fillRenderer = StrokeEffect.CreateFillRenderer(c);
        b.fillRenderer.Apply(c);

        for (int i = 0; i < c.GetStructures().Length; i++)
        {
            KeyedStreamBlock d = c.GetStructures()[i];

            if (d.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980032)))
            {
                BoolRecord e = (BoolRecord)d;
                b.Present = e.GetFlag();
            }
            else if (d.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980050)))
            {
                BoolRecord f = (BoolRecord)d;
                b.ShowInDialog = f.GetFlag();
            }
            else if (d.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980065)))
            {
                EnumTypeRecord g = (EnumTypeRecord)d;
                b.BlendMode = PsdDescriptorConverter.ParseColorSpace(g);
            }
            else if (d.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980267)))
            {
                UnitValue2 h = (UnitValue2)d;
                // Converts a percentage to a byte with rounding: 100 gives 255.5 and stores 255,
                // and 50 gives 127.5 + 0.5 and stores 128.
                b.Opacity = (byte)(h.GetValue() * 2.55 + 0.5);
            }
            else if (d.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980045)))
            {
                BoolRecord i2 = (BoolRecord)d;
                b.EffectEnabled = i2.GetFlag();
            }
            else if (d.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312981480)))
            {
                UnitValue2 j = (UnitValue2)d;
                // Truncates toward zero, so a stored size of 2.7 becomes 2.
                b.Size = (int)j.GetValue();
            }
            else if (d.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980532)))
            {
                EnumTypeRecord k = (EnumTypeRecord)d;
                b.Position = StrokeEffect.ParsePosition(k.GetEnumName());
            }
            else if (d.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312981503)))
            {
                BoolRecord l = (BoolRecord)d;
                b.Overprint = l.GetFlag();
            }
        }
    }

    private static PixelRenderer CreateFillRenderer(ClassDefinition a)
    {
        PixelRenderer result = null;

        // The first fill-kind record wins. If there is none, the result is null.
        for (int i = 0; i < a.GetStructures().Length; i++)
        {
            KeyedStreamBlock b = a.GetStructures()[i];

            if (b.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312975129)))
            {
                result = StrokeEffect.CreateRenderer(StrokeEffect.ParseFillKind(((EnumTypeRecord)b).GetEnumName()));
                break;
            }
        }

        return result;
    }

    private static PixelRenderer CreateRenderer(FillKind dst)
    {
        switch (dst)
        {
            // A FillKind not listed falls back to a color renderer, the same one Color gets.
            default:
                return new ColorFillRenderer();
            case FillKind.Color:
                return new ColorFillRenderer();
            case FillKind.Gradient:
                return new FillBinding();

            case FillKind.Pattern:
                return new CurvePointHandler();
        }
    }

    /// <summary>
    /// Maps the record name to an alignment. A null name or any unrecognized name becomes Inside.
    /// </summary>
    private static StrokeAlignment ParsePosition(ClassIdentifier value)
    {
        string name = value.GetClassName();


        if (name != null)
        {
            if (!(name == StringDecoder.DecodeString(312981470)))
            {
                if (!(name == StringDecoder.DecodeString(312982487)))
                {
                    if (name == StringDecoder.DecodeString(312982506))
                        return StrokeAlignment.Outside;
                }
                else
                    return StrokeAlignment.Center;
            }
            else
                return StrokeAlignment.Inside;
        }
        return StrokeAlignment.Inside;
    }

    /// <summary>
    /// The inverse of ParsePosition. An alignment outside the three cases writes the default
    /// identifier, which ParsePosition would read back as Inside.
    /// </summary>
    private static ClassIdentifier FormatPosition(StrokeAlignment t)
    {
        switch (t)
        {
            case StrokeAlignment.Inside:
                return new ClassIdentifier(StringDecoder.DecodeString(312981470));
            case StrokeAlignment.Center:
                return new ClassIdentifier(StringDecoder.DecodeString(312982487));
            case StrokeAlignment.Outside:
                return new ClassIdentifier(StringDecoder.DecodeString(312982506));
            default:
                return ClassIdentifier.CreateDefault();
        }
    }

    /// <summary>
    /// A null or unrecognized name becomes Color, matching CreateRenderer's fallback.
    /// </summary>
    private static FillKind ParseFillKind(ClassIdentifier value)
    {
        string name = value.GetClassName();


        if (name != null)
        {
            if (!(name == StringDecoder.DecodeString(312981461)))
            {
                if (!(name == StringDecoder.DecodeString(312980150)))
                {
                    if (name == StringDecoder.DecodeString(312975148))
                    {
                        return FillKind.Pattern;
                    }
                }
                else
                {
                    return FillKind.Gradient;
                }
            }
            else
            {
                return FillKind.Color;
            }
        }
        return FillKind.Color;
    }

    /// <summary>
    /// Any FillKind not listed writes the same identifier as Color.
    /// </summary>
    private static ClassIdentifier FormatFillKind(FillKind t)
    {
        switch (t)
        {
            default:
                return new ClassIdentifier(StringDecoder.DecodeString(312981461));
            case FillKind.Color:
                return new ClassIdentifier(StringDecoder.DecodeString(312981461));
            case FillKind.Gradient:
                return new ClassIdentifier(StringDecoder.DecodeString(312980150));
            case FillKind.Pattern:
                return new ClassIdentifier(StringDecoder.DecodeString(312975148));
        }
    }
}
