/*
 * Groups several internal helpers used by document loading, table layout and encryption.
 * NativeWindowClass mirrors a native window-class record for interop, and ServiceContainer lazily
 * creates four services and deep-clones them. SignatureGenerator runs data through either a block
 * or a stream cipher. TableProperties stores table formatting in an integer-keyed map and falls
 * back to a static table of defaults. DocumentLoader2 opens a compound document from a stream,
 * parses it and converts the result into a Document. The remaining classes wrap streams, register
 * components or expand column lists.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Loading;
using ZenbeMex.Tables;

/// <summary>
/// Field order is the layout the interop marshaler sees, because structs default to sequential
/// layout; reordering or inserting fields changes the record passed to native code.
/// DebuggerBrowsable Never hides every field from debugger variable views.
/// </summary>
internal struct NativeWindowClass
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ClassStyleFlags ClassStyle;

    /// <summary>
    /// The delegate in this field is marshaled as a native function pointer, so native code calls
    /// back into managed code through it.
    /// </summary>
    [MarshalAs(UnmanagedType.FunctionPtr)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal NativeHandler WindowProc;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int ClassExtraBytes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int WindowExtraBytes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal nint InstanceHandle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal nint IconHandle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal nint CursorHandle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal nint BackgroundHandle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal nint MenuHandle;

    /// <summary>
    /// LPTStr marshals the name in the platform's default character set rather than a fixed ANSI or
    /// Unicode encoding.
    /// </summary>
    [MarshalAs(UnmanagedType.LPTStr)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string ClassName;

    /// <summary>
    /// Computed once during type initialization from a default instance, so it reflects the
    /// marshaled size of the field layout above.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static int StructSize = Marshal.SizeOf(default(NativeWindowClass));
}
/// <summary>
/// Reports no provider kind, so callers branching on the kind take their None path for this
/// provider.
/// </summary>
internal sealed class ProviderBase2 : ProviderBase
{
    public override IRuleStyle GetProviderKind()
    {
        return IRuleStyle.None;
    }
}
/// <summary>
/// Each of the four fields starts null and is created on first use by its getter, so an untouched
/// container allocates nothing.
/// </summary>
internal sealed class ServiceContainer
{
    private ColorLayer textService;

    private ImageService imageService;

    private StyleService styleService;

    private BorderService borderService;

    /// <summary>
    /// Calling this creates the border service if it does not exist yet, which can make a
    /// previously null field non-null.
    /// </summary>
    internal LineFormat ResolveParagraphStyle(RenderContext6 context)
    {
        return GetBorderService().ResolveLineFormat(context);
    }

    internal FillStyle3 ResolveRunStyle(RenderContext6 context)
    {
        return GetImageService().CreateBlock(context);
    }

    internal FormatSet ResolveShapeSpec(IThemeResolver resolver)
    {
        return GetTextService().ResolveFormat(resolver);
    }

    /// <summary>
    /// An empty container yields a fresh instance instead of a copy. Otherwise MemberwiseClone
    /// first copies all four references, and each non-null service is then replaced by its own deep
    /// clone, so the clone and the original never share a service object. Null fields stay null in
    /// the clone.
    /// </summary>
    internal ServiceContainer Clone()
    {
        if (IsEmpty())
        {
            return new ServiceContainer();
        }
        ServiceContainer clone = (ServiceContainer)MemberwiseClone();
        if (textService != null)
        {
            clone.SetTextService((ColorLayer)(object)textService.DeepClone());
        }
        if (imageService != null)
        {
            clone.SetImageService((ImageService)(object)imageService.DeepClone());
        }
        if (styleService != null)
        {
            // Assigns the field directly instead of calling SetStyleService, with the same result.
            clone.styleService = (StyleService)(object)styleService.DeepClone();
        }
        if (borderService != null)
        {
            clone.SetBorderService((BorderService)(object)borderService.DeepClone());
        }
        return clone;
    }

    /// <summary>
    /// Lazy getter: the first call stores a new ColorLayer, and later calls return that same
    /// instance until SetTextService replaces it.
    /// </summary>
    internal ColorLayer GetTextService()
    {
        if (textService == null)
        {
            textService = new ColorLayer();
        }
        return textService;
    }

    /// <summary>
    /// Accepts null, which resets the field so the next GetTextService call creates a fresh
    /// instance.
    /// </summary>
    internal void SetTextService(ColorLayer service)
    {
        textService = service;
    }

    internal ImageService GetImageService()
    {
        if (imageService == null)
        {
            imageService = new ImageService();
        }
        return imageService;
    }

    internal void SetImageService(ImageService service)
    {
        imageService = service;
    }

    internal StyleService GetStyleService()
    {
        if (styleService == null)
        {
            styleService = new StyleService();
        }
        return styleService;
    }

    internal void SetStyleService(StyleService service)
    {
        styleService = service;
    }

    internal BorderService GetBorderService()
    {
        if (borderService == null)
        {
            borderService = new BorderService();
        }
        return borderService;
    }

    internal void SetBorderService(BorderService service)
    {
        borderService = service;
    }

    /// <summary>
    /// True only when every service is either absent or reports itself empty. The border service is
    /// checked last: when the first three pass, its own IsEmpty decides, and null counts as empty.
    /// </summary>
    internal bool IsEmpty()
    {
        if ((textService == null || textService.IsEmpty()) && (imageService == null || imageService.IsEmpty()) && (styleService == null || styleService.IsEmpty()))
        {
            if (borderService != null)
            {
                return borderService.IsEmpty();
            }
            return true;
        }
        return false;
    }
}
/// <summary>
/// Encrypts a byte array using the key parameters and the random source held by the base class.
/// </summary>
internal sealed class SignatureGenerator : FilterBase2
{
    /// <summary>
    /// Kept for compatibility; publicKey is ignored and the call forwards to the two-argument
    /// constructor.
    /// </summary>
    [System.Obsolete("Use constructor without 'publicKey' parameter instead")]
    public SignatureGenerator(ByteSource3 input, KeyParameters2 parameters, KeyParameters2 publicKey)
        : this(input, parameters)
    {
    }

    public SignatureGenerator(ByteSource3 input, KeyParameters2 parameters)
        : base(input, parameters)
    {
    }

    /// <summary>
    /// With a key, the key's trailing byte must be 1 and its lead byte picks the block algorithm.
    /// With a null key, a stream-cipher pipeline is built instead. Either way the buffer writes
    /// into a MemoryBufferWriter, and its bytes come back from ToArray.
    /// </summary>
    public override byte[] Transform(CharsetKey key, byte[] data)
    {
        IByteStream output = new MemoryBufferWriter();
        IStreamBuffer buffer;
        if (key != null)
        {
            // Any other trailing value is rejected before a cipher is built, and the message
            // includes the key's text.
            if (key.TrailByte() != 1)
            {
                throw new System.InvalidOperationException(StringTable2.Lookup(-2077822075) + key);
            }
            buffer = new BlockCipherTransform2(output, ArrayHelper.GetAlgorithm(key.LeadByte()));
        }
        else
        {
            buffer = new StreamCipherTransform(new CipherEngine(new CipherFilter()), output);
        }
        // Initialisation must come before WriteBytes, because the transform needs the key
        // parameters and randomness before it processes data.
        buffer.Write(true, new CipherParameters2(Parameters, Input.GetRandom()));
        buffer.WriteBytes(data, 0, data.Length);
        // Only failures raised while producing the final bytes are wrapped as CodecException2 with
        // code 80. Exceptions from Write or WriteBytes propagate unchanged.
        try
        {
            return buffer.ToArray();
        }
        catch (CryptoException3 ex)
        {
            throw new CodecException2(80, ex);
        }
    }
}
/// <summary>
/// Fills one KqlCollection by passing it to five registration helpers, in a fixed order, during
/// construction.
/// </summary>
internal sealed class ComponentRegistrar
{
    private readonly KqlCollection registry;

    public ComponentRegistrar()
    {
        registry = new KqlCollection();
        RegistrationHelper.RegisterStandard((IComponent)registry);
        RegistrationHelper.RegisterExtended((IComponent)registry);
        RegistrationHelper.RegisterAdditional((IComponent)registry);
        RegistrationHelper.RegisterOptional((IComponent)registry);
        RegistrationHelper.RegisterBase((IComponent)registry);
    }
}
/// <summary>
/// Table formatting stored as integer-keyed values. Each accessor reads or writes one key, and
/// reads through GetValueOrDefault fall back to the static Defaults map. BorderKeys maps each
/// border side to its key so loops can visit all six sides.
/// </summary>
internal sealed class TableProperties : ColumnPropertySource, IIndexedAccessor
{
    private static readonly TableProperties Defaults;

    internal static readonly SortedList<BorderType, int> BorderKeys;

    /// <summary>
    /// Fills Defaults with one entry per supported key, then fills BorderKeys. The border keys 4050
    /// through 4100 in BorderKeys match the six keys given Border defaults at the top.
    /// </summary>
    static TableProperties()
    {
        BorderKeys = new SortedList<BorderType, int>();
        Defaults = new TableProperties();
        Defaults.Put(4050, new Border());
        Defaults.Put(4060, new Border());
        Defaults.Put(4070, new Border());
        Defaults.Put(4080, new Border());
        Defaults.Put(4090, new Border());
        Defaults.Put(4100, new Border());
        Defaults.Put(4330, new Shading());
        Defaults.Put(4005, 11);
        Defaults.Put(4140, TableStyleOptions.Default);
        Defaults.Put(4230, PreferredWidth.Auto);
        Defaults.Put(4240, false);
        Defaults.Put(4340, 0);
        Defaults.Put(4251, PreferredWidth.Auto);
        Defaults.Put(4250, PreferredWidth.Auto);
        Defaults.Put(4260, PreferredWidth.Auto);
        Defaults.Put(4261, PreferredWidth.Auto);
        Defaults.Put(4010, TableAlignment.Left);
        Defaults.Put(4380, false);
        Defaults.Put(4300, 0);
        Defaults.Put(4310, 0);
        Defaults.Put(4020, 0);
        Defaults.Put(4320, 0);
        Defaults.Put(4290, PreferredWidth.Zero);
        Defaults.Put(4120, new HeightSpec(HeightRule.Auto, 0));
        Defaults.Put(4360, true);
        Defaults.Put(4040, false);
        Defaults.Put(4350, true);
        Defaults.Put(4220, 0);
        Defaults.Put(4280, 0);
        Defaults.Put(4210, 0);
        Defaults.Put(4270, 0);
        Defaults.Put(4150, RelativeHorizontalPosition.Column);
        Defaults.Put(4160, RelativeVerticalPosition.Margin);
        Defaults.Put(4170, 0);
        Defaults.Put(4190, 0);
        Defaults.Put(4180, HorizontalAlignment.None);
        Defaults.Put(4200, VerticalAlignment.None);
        Defaults.Put(4500, 0);
        Defaults.Put(4510, 0);
        Defaults.Put(5000, string.Empty);
        Defaults.Put(5010, string.Empty);
        Defaults.Put(4520, false);
        Defaults.Put(5015, 0);
        Defaults.Put(5104, 0);
        Defaults.Put(5105, 0);
        Defaults.Put(5102, 0);
        Defaults.Put(5110, 0);
        Defaults.Put(5112, false);
        Defaults.Put(5108, 0);
        Defaults.Put(5109, 0);
        Defaults.Put(5101, TableAlignment.Left);
        BorderKeys.Add(BorderType.Top, 4050);
        BorderKeys.Add(BorderType.Left, 4060);
        BorderKeys.Add(BorderType.Bottom, 4070);
        BorderKeys.Add(BorderType.Right, 4080);
        BorderKeys.Add(BorderType.Horizontal, 4090);
        BorderKeys.Add(BorderType.Vertical, 4100);
    }

    /// <summary>
    /// Builds a new table's starting formatting: 108 padding on both sides, auto-fit on, a 100
    /// percent preferred width, and a single 4-point auto-colour border on all six sides. These are
    /// explicit values on the instance, separate from the static fallbacks.
    /// </summary>
    internal static TableProperties CreateDefault()
    {
        TableProperties properties = new TableProperties();
        properties.SetLeftPadding(108);
        properties.SetRightPadding(108);
        properties.SetAllowAutoFit(true);
        properties.SetPreferredWidthMode(PreferredWidth.FromPercent(100.0));
        foreach (int key in BorderKeys.Values)
        {
            properties.SetValue(key, new Border(LineStyle.Single, 4.0, ColorValue2.Auto));
        }
        return properties;
    }

    /// <summary>
    /// Removes the six border keys listed in BorderKeys, so later border reads see whatever value
    /// GetValue yields for an absent key.
    /// </summary>
    internal void ClearBorders()
    {
        foreach (int key in BorderKeys.Values)
        {
            Remove(key);
        }
    }

    internal void ClearShading()
    {
        Remove(4330);
    }

    internal int GetIndent()
    {
        return (int)GetValueOrDefault(4005);
    }

    internal void SetIndent(int value)
    {
        SetValue(4005, value);
    }

    internal int GetTopMargin()
    {
        return (int)GetValueOrDefault(4500);
    }

    internal int GetBottomMargin()
    {
        return (int)GetValueOrDefault(4510);
    }

    /// <summary>
    /// Swaps Left and Right for mirrored layout; any other alignment, such as a centred one, is
    /// returned unchanged.
    /// </summary>
    internal static TableAlignment MirrorAlignment(TableAlignment alignment)
    {
        switch (alignment)
        {
            case TableAlignment.Left:
                return TableAlignment.Right;
            case TableAlignment.Right:
                return TableAlignment.Left;
            default:
                return alignment;
        }
    }

    /// <summary>
    /// XOR flips only the Default2003 flag and leaves the other flags alone, so applying it twice
    /// restores the original options.
    /// </summary>
    internal static TableStyleOptions ToggleDefault2003Style(TableStyleOptions options)
    {
        return options ^ TableStyleOptions.Default2003;
    }

    /// <summary>
    /// Two non-floating tables always compare equal, and a floating table never equals a
    /// non-floating one. Only when both float are the overflow flag, relative positions, offset,
    /// wrap distance and alignments compared, returning false at the first difference.
    /// </summary>
    internal bool IsLayoutEquivalent(TableProperties other)
    {
        bool flag = IsFloating();
        bool flag2 = other.IsFloating();
        if (!flag && !flag2)
        {
            return true;
        }
        if (flag != flag2)
        {
            return false;
        }
        if (GetAllowOverflow() != other.GetAllowOverflow())
        {
            return false;
        }
        if (GetRelativeHorizontalPosition() != other.GetRelativeHorizontalPosition())
        {
            return false;
        }
        if (GetRelativeVerticalPosition() != other.GetRelativeVerticalPosition())
        {
            return false;
        }
        if (GetOffset() != other.GetOffset())
        {
            return false;
        }
        if (GetWrapDistance() != other.GetWrapDistance())
        {
            return false;
        }
        if (GetHorizontalAlignment() != other.GetHorizontalAlignment())
        {
            return false;
        }
        if (GetVerticalAlignment() != other.GetVerticalAlignment())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True when any of the six border keys is present, whatever its value.
    /// </summary>
    internal bool HasAnyBorder()
    {
        if (!HasKey(4050) && !HasKey(4060) && !HasKey(4070) && !HasKey(4080) && !HasKey(4090))
        {
            return HasKey(4100);
        }
        return true;
    }

    internal Border GetTopBorder()
    {
        return (Border)GetValue(4050);
    }

    internal Border GetLeftBorder()
    {
        return (Border)GetValue(4060);
    }

    internal Border GetBottomBorder()
    {
        return (Border)GetValue(4070);
    }

    internal Border GetRightBorder()
    {
        return (Border)GetValue(4080);
    }

    internal Border GetHorizontalBorder()
    {
        return (Border)GetValue(4090);
    }

    internal Border GetVerticalBorder()
    {
        return (Border)GetValue(4100);
    }

    internal Shading GetShading()
    {
        return (Shading)GetValue(4330);
    }

    internal void SetShading(Shading shading)
    {
        SetValue(4330, shading);
    }

    internal TableStyleOptions GetStyleOptions()
    {
        return (TableStyleOptions)GetValueOrDefault(4140);
    }

    internal PreferredWidth GetPreferredWidthMode()
    {
        return (PreferredWidth)GetValueOrDefault(4230);
    }

    internal void SetPreferredWidthMode(PreferredWidth width)
    {
        SetValue(4230, width);
    }

    internal bool GetAllowAutoFit()
    {
        return (bool)GetValueOrDefault(4240);
    }

    internal void SetAllowAutoFit(bool value)
    {
        SetValue(4240, value);
    }

    internal TableAlignment GetAlignment()
    {
        return (TableAlignment)GetValueOrDefault(4010);
    }

    internal void SetAlignment(TableAlignment alignment)
    {
        SetValue(4010, alignment);
    }

    internal bool GetIsBidi()
    {
        return (bool)GetValueOrDefault(4380);
    }

    internal void SetIsBidi(bool value)
    {
        SetValue(4380, value);
    }

    internal int GetLeftMargin()
    {
        return (int)GetValueOrDefault(4300);
    }

    internal void SetLeftMargin(int value)
    {
        SetValue(4300, value);
    }

    internal int GetRightMargin()
    {
        return (int)GetValueOrDefault(4310);
    }

    internal void SetRightMargin(int value)
    {
        SetValue(4310, value);
    }

    internal int GetLeftPadding()
    {
        return (int)GetValueOrDefault(4020);
    }

    internal void SetLeftPadding(int value)
    {
        SetValue(4020, value);
    }

    internal int GetRightPadding()
    {
        return (int)GetValueOrDefault(4320);
    }

    internal void SetRightPadding(int value)
    {
        SetValue(4320, value);
    }

    internal PreferredWidth GetPreferredWidth()
    {
        return (PreferredWidth)GetValueOrDefault(4290);
    }

    internal HeightRule GetHeightRule()
    {
        return ((HeightSpec)GetValueOrDefault(4120)).GetRule();
    }

    /// <summary>
    /// Mutates the HeightSpec object returned by GetOwnValue in place rather than storing a new
    /// value; SetHeight below does the same.
    /// </summary>
    internal void SetHeightRule(HeightRule rule)
    {
        ((HeightSpec)GetOwnValue(4120)).SetRule(rule);
    }

    internal int GetHeight()
    {
        return ((HeightSpec)GetValueOrDefault(4120)).GetHeight();
    }

    internal void SetHeight(int height)
    {
        ((HeightSpec)GetOwnValue(4120)).SetHeight(height);
    }

    internal bool GetAllowBreakAcrossPages()
    {
        return (bool)GetValueOrDefault(4360);
    }

    internal bool GetIsLayoutFixed()
    {
        return (bool)GetValueOrDefault(4040);
    }

    internal bool GetAllowOverflow()
    {
        return (bool)GetValueOrDefault(4350);
    }

    internal int GetBorderDistanceBottom()
    {
        return (int)GetValueOrDefault(4220);
    }

    internal int GetBorderDistanceRight()
    {
        return (int)GetValueOrDefault(4280);
    }

    internal int GetBorderDistanceLeft()
    {
        return (int)GetValueOrDefault(4270);
    }

    internal int GetBorderDistanceTop()
    {
        return (int)GetValueOrDefault(4210);
    }

    /// <summary>
    /// Requires the key to be present and its value to differ from Column, the default, so an
    /// explicit Column counts as no position. HasVerticalPosition, HasVerticalAlignment and
    /// HasHorizontalAlignment follow the same pattern with Margin and None.
    /// </summary>
    internal bool HasHorizontalPosition()
    {
        if (HasKey(4150))
        {
            return GetRelativeHorizontalPosition() != RelativeHorizontalPosition.Column;
        }
        return false;
    }

    internal RelativeHorizontalPosition GetRelativeHorizontalPosition()
    {
        return (RelativeHorizontalPosition)GetValueOrDefault(4150);
    }

    internal void SetRelativeHorizontalPosition(RelativeHorizontalPosition position)
    {
        SetValue(4150, position);
    }

    internal bool HasVerticalPosition()
    {
        if (HasKey(4160))
        {
            return GetRelativeVerticalPosition() != RelativeVerticalPosition.Margin;
        }
        return false;
    }

    internal RelativeVerticalPosition GetRelativeVerticalPosition()
    {
        return (RelativeVerticalPosition)GetValueOrDefault(4160);
    }

    internal void SetRelativeVerticalPosition(RelativeVerticalPosition position)
    {
        SetValue(4160, position);
    }

    internal bool HasWrapDistance()
    {
        return HasKey(4190);
    }

    internal int GetWrapDistance()
    {
        return (int)GetValueOrDefault(4190);
    }

    internal void SetWrapDistance(int value)
    {
        SetValue(4190, value);
    }

    internal bool HasVerticalAlignment()
    {
        if (HasKey(4200))
        {
            return GetVerticalAlignment() != VerticalAlignment.None;
        }
        return false;
    }

    internal VerticalAlignment GetVerticalAlignment()
    {
        return (VerticalAlignment)GetValueOrDefault(4200);
    }

    internal bool HasOffset()
    {
        return HasKey(4170);
    }

    internal int GetOffset()
    {
        return (int)GetValueOrDefault(4170);
    }

    internal void SetOffset(int value)
    {
        SetValue(4170, value);
    }

    internal bool HasHorizontalAlignment()
    {
        if (HasKey(4180))
        {
            return GetHorizontalAlignment() != HorizontalAlignment.None;
        }
        return false;
    }

    internal HorizontalAlignment GetHorizontalAlignment()
    {
        return (HorizontalAlignment)GetValueOrDefault(4180);
    }

    /// <summary>
    /// A table floats if it has an offset, a wrap distance, a non-Column horizontal position or a
    /// non-None alignment. Failing those, it floats only when the vertical position is set to
    /// something other than Margin and Page. For example, with no other key present, a vertical
    /// position of Page gives false.
    /// </summary>
    internal bool IsFloating()
    {
        if (!HasOffset())
        {
            if (!HasWrapDistance() && !HasHorizontalPosition() && !HasHorizontalAlignment() && !HasVerticalAlignment())
            {
                return HasVerticalPosition() && GetRelativeVerticalPosition() != RelativeVerticalPosition.Page;
            }
            return true;
        }
        return true;
    }

    internal int GetSpacing()
    {
        return (int)GetValueOrDefault(4340);
    }

    internal void SetSpacing(int value)
    {
        SetValue(4340, value);
    }

    internal LayoutResult GetShadingPattern()
    {
        return (LayoutResult)GetValue(5106);
    }

    internal void SetShadingPattern(LayoutResult pattern)
    {
        SetValue(5106, pattern);
    }

    internal int GetTopCellMargin()
    {
        return (int)GetValueOrDefault(5104);
    }

    internal int GetBottomCellMargin()
    {
        return (int)GetValueOrDefault(5105);
    }

    internal PreferredWidth GetCellWidth()
    {
        return (PreferredWidth)GetValueOrDefault(4250);
    }

    internal void SetCellWidth(PreferredWidth width)
    {
        SetValue(4250, width);
    }

    internal PreferredWidth GetPreferredTableWidth()
    {
        return (PreferredWidth)GetValueOrDefault(4251);
    }

    internal int GetCellWidthValue()
    {
        return ((PreferredWidth)GetValueOrDefault(4250)).GetTwips();
    }

    /// <summary>
    /// Non-positive widths become Auto. For example, 0 or -5 stores Auto, while 1440 stores
    /// FromTwips(1440). SetRowWidthValue uses the same rule for key 4260.
    /// </summary>
    internal void SetCellWidthValue(int width)
    {
        PreferredWidth value = ((width > 0) ? PreferredWidth.FromTwips(width) : PreferredWidth.Auto);
        SetValue(4250, value);
    }

    internal PreferredWidth GetRowWidth()
    {
        return (PreferredWidth)GetValueOrDefault(4260);
    }

    internal void SetRowWidth(PreferredWidth width)
    {
        SetValue(4260, width);
    }

    internal int GetRowWidthValue()
    {
        return ((PreferredWidth)GetValueOrDefault(4260)).GetTwips();
    }

    internal void SetRowWidthValue(int width)
    {
        PreferredWidth value = ((width > 0) ? PreferredWidth.FromTwips(width) : PreferredWidth.Auto);
        SetValue(4260, value);
    }

    internal PreferredWidth GetPreferredWidthByKey(int key)
    {
        return (PreferredWidth)GetValue(key);
    }

    internal string GetStyleName()
    {
        return (string)GetValueOrDefault(5000);
    }

    internal void SetStyleName(string name)
    {
        SetValue(5000, name);
    }

    internal string GetStyleIdentifier()
    {
        return (string)GetValueOrDefault(5010);
    }

    internal void SetStyleIdentifier(string identifier)
    {
        SetValue(5010, identifier);
    }

    internal bool GetIsAutoFormat()
    {
        return (bool)GetValueOrDefault(4520);
    }

    internal void SetIsAutoFormat(bool value)
    {
        SetValue(4520, value);
    }

    internal int GetCellFormatFlags()
    {
        return (int)GetValueOrDefault(5015);
    }

    internal void SetCellFormatFlags(int flags)
    {
        SetValue(5015, flags);
    }

    /// <summary>
    /// Uses the cell's own value at 3090 when present, even if it is 0, and falls back to the
    /// table's left padding only when the cell has none.
    /// </summary>
    internal int ResolveIndent(CellProperties cell)
    {
        object obj = cell.GetValue(3090);
        if (obj == null)
        {
            return GetLeftPadding();
        }
        return (int)obj;
    }

    /// <summary>
    /// Subtracts the offset from the spacing value, so a larger offset leaves less width. For
    /// example, a spacing of 0 with an offset of 108 gives -108.
    /// </summary>
    internal int ComputeAvailableWidth(CellProperties cell, bool borderOnly)
    {
        return GetSpacing() - ComputeOffsetWidth(cell, borderOnly);
    }

    /// <summary>
    /// With borderOnly, returns minus half the left border width. Otherwise it adds the resolved
    /// indent, twice the preferred width in twips when that is positive, and the left border width.
    /// The border term is used only when the indent is 0 or the doubled width is positive, and it
    /// is halved when the doubled width is 0. For example, with a 20-twip border: indent 108 and
    /// width 0 gives 108; indent 0 and width 0 gives 10; indent 108 and width 50 gives 108 + 100 +
    /// 20 = 228.
    /// </summary>
    internal int ComputeOffsetWidth(CellProperties cell, bool borderOnly)
    {
        if (borderOnly)
        {
            return -GetLeftBorderWidth(cell) / 2;
        }
        int num = ResolveIndent(cell);
        int num2 = GetPreferredWidth().ToTwips() * 2;
        int num3 = ((num == 0 || num2 > 0) ? GetLeftBorderWidth(cell) : 0);
        if (num2 == 0)
        {
            num3 /= 2;
        }
        int num4 = ((num2 > 0) ? num2 : 0);
        return num + num4 + num3;
    }

    /// <summary>
    /// The cell's own left border takes priority, then the table's, and 0 is returned when neither
    /// exists. The width is converted from points to twips.
    /// </summary>
    private int GetLeftBorderWidth(CellProperties cell)
    {
        Border border = cell.GetLeftBorder();
        if (border == null)
        {
            border = GetLeftBorder();
        }
        if (border == null)
        {
            return 0;
        }
        return UnitConverter.PointsToTwips(border.GetEffectiveWidth());
    }

    internal CellCollection2 GetCellFormatSettings()
    {
        return (CellCollection2)GetValue(5100);
    }

    /// <summary>
    /// Removes the cell-format entry both here and, when a style is attached, from the style's
    /// properties, so neither source still supplies it.
    /// </summary>
    internal void ClearCellFormat()
    {
        Remove(5100);
        CellStyleInfo styleInfo = GetStyleInfo();
        styleInfo?.GetProperties().Remove(5100);
    }

    /// <summary>
    /// Returns the attached style's properties when a style exists, otherwise this object itself;
    /// the cast assumes the style's property map is a TableProperties.
    /// </summary>
    internal TableProperties GetEffectiveProperties()
    {
        if (!HasStyleInfo())
        {
            return this;
        }
        return (TableProperties)GetStyleInfo().GetProperties();
    }

    /// <summary>
    /// Supplies the static Defaults map as this type's style definitions.
    /// </summary>
    protected override PropertyMap GetStyleDefinitions()
    {
        return Defaults;
    }

    /// <summary>
    /// Reads directly from the shared Defaults map, ignoring any instance values.
    /// </summary>
    internal static object GetDefaultValue(int key)
    {
        return Defaults.GetValueOrDefault(key);
    }

    object IIndexedAccessor.GetValue(int key)
    {
        return GetValue(key);
    }

    object IIndexedAccessor.GetValueOrDefault(int key)
    {
        return GetValueOrDefault(key);
    }

    object IIndexedAccessor.GetDefault(int key)
    {
        return GetDefault(key);
    }

    void IIndexedAccessor.SetValue(int key, object value)
    {
        SetValue(key, value);
    }

    void IIndexedAccessor.Clear()
    {
        Clear();
    }

    /// <summary>
    /// Routes through the interface Clear, so ClearAll and Clear have the same effect here.
    /// </summary>
    void IIndexedAccessor.ClearAll()
    {
        ((IIndexedAccessor)this).Clear();
    }
}
/// <summary>
/// The compound document may already be supplied by the format info; otherwise ImportNodes builds
/// one from the stream on first use.
/// </summary>
internal sealed class DocumentLoader2 : IStreamHolder
{
    private readonly Stream sourceStream;

    private readonly Document document;

    private CompoundDocument compoundDocument;

    internal DocumentLoader2(Stream stream, LoadOptions loadOptions, FileFormatInfo formatInfo, Document document)
    {
        sourceStream = stream;
        this.document = document;
        if (formatInfo != null)
        {
            compoundDocument = formatInfo.GetCompoundDocument();
        }
    }

    /// <summary>
    /// Rewinds to position 0 before opening the compound document, so the stream must be seekable.
    /// A second call reuses the stored compound document and parses and converts it again into the
    /// same Document.
    /// </summary>
    public void ImportNodes()
    {
        if (compoundDocument == null)
        {
            sourceStream.Position = 0L;
            compoundDocument = new CompoundDocument(sourceStream);
        }
        ParsedDocument parsed = new OleParser(compoundDocument).Parse();
        new DocumentConverter(document).ConvertDocument(parsed);
    }

    /// <summary>
    /// Always reports false and never supplies an output stream.
    /// </summary>
    public bool IsFinished()
    {
        return false;
    }

    public Stream OutputStream()
    {
        return null;
    }
}
internal sealed class ReadDocumentSource : IStreamSource<IBufferWriter2>
{
    private readonly ByteSinkStream sinkStream;

    /// <summary>
    /// Wraps the buffer once, so every OpenStream call returns the same stream instance.
    /// </summary>
    public ReadDocumentSource(IStreamBuffer buffer)
    {
        sinkStream = new ByteSinkStream(buffer);
    }

    public Stream OpenStream()
    {
        return sinkStream;
    }

    /// <summary>
    /// Each call creates a new DataVerifier over the sink of the shared stream.
    /// </summary>
    public IBufferWriter2 GetOwner()
    {
        return new DataVerifier(sinkStream.GetSink());
    }
}
internal sealed class ExpandingColumnSorter : ColumnSorterBase
{
    public ExpandingColumnSorter(NodeNavigator navigator, bool enabled)
        : base(navigator, enabled)
    {
    }

    /// <summary>
    /// Collects the related items with no flags set, then appends the given item last, so the
    /// result is never empty.
    /// </summary>
    public override List<ColumnItem> ExpandWithItem(ColumnItem item)
    {
        List<ColumnItem> list = CollectItems(FlagSet05.None, item);
        list.Add(item);
        return list;
    }
}
