/*
 * Keeps a fill as one replaceable provider object, and the provider's Kind() is the fill type.
 * SetFillType swaps in a new provider and tells the owner. The typed getters cast the provider and
 * return null for any other kind, so the color, opacity and gradient accessors check GetFillType
 * before they call into it. ApplyShapeFormat turns a tag-table based ShapeFormat2 into this model:
 * it picks solid, pattern, texture or gradient and builds gradient stops, focus mirroring and
 * linear or rectangular paths. ReadFillProperties fills such a table from a list of byte chunks.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal class FillFormatCore {
    /// <summary>
    /// The current fill. Its Kind() is what GetFillType reports, and null counts as Automatic.
    /// Every kind-specific accessor casts this field, so it must always hold the class that matches
    /// its kind.
    /// </summary>
    internal IFillProvider FillProvider;
    [Tracked]
    internal IFillOwner Owner;
    /// <summary>
    /// Set by ApplyShapeFormat when a background fill with no visible settings is mapped to
    /// Automatic.
    /// </summary>
    internal bool NeedsRefresh;

    internal FillFormatCore(IFillOwner owner) {
        Owner = owner;
    }

    /// <summary>
    /// The fore color reported when the fill has no kind-specific color. The base class returns
    /// Color.Empty, and subclasses may override it.
    /// </summary>
    internal virtual Color GetDefaultColor() {
        return Color.Empty;
    }

    internal Color GetForeColor() {
        // Each case calls only the getter that matches the switched kind, so the cast getter never
        // returns null here. For gradients the fore color is the first stop's color.
        switch (GetFillType()) {
            case FillKind2.Solid:
                return GetSolidFill().ajjo();
            case FillKind2.Pattern:
                return GetPatternFill().LineColor();
            case FillKind2.Gradient:
                return GetGradientFill().aezt()[0].bsuu().bvpw();
            default:
                return GetDefaultColor();
        }
    }

    internal void SetForeColor(Color color) {
        switch (GetFillType()) {
            case FillKind2.Solid:
                GetSolidFill().ajjn(color);
                break;
            case FillKind2.Pattern:
                GetPatternFill().vur(color);
                break;
            case FillKind2.Gradient:
                GetGradientFill().aezt()[0].bsuu().bvpq(color);
                break;
            // None, Automatic, Texture and Group fills are turned into a new solid fill first,
            // which drops the previous provider and its settings, so that there is a provider to
            // take the color.
            default:
                SetFillType(FillKind2.Solid);
                GetSolidFill().ajjn(color);
                break;
        }
    }

    internal Color GetBackColor() {
        switch (GetFillType()) {
            case FillKind2.Solid:
                return GetSolidFill().ajjs();
            case FillKind2.Pattern:
                return GetPatternFill().FillColor();
            case FillKind2.Gradient:
                // A gradient with two or more stops gives the second stop's color. With a single
                // stop, fore and back color are the same first-stop color.
                return GetGradientFill().aezt().Count > 1?GetGradientFill().aezt()[1].bsuu().bvpw():GetGradientFill().aezt()[0].bsuu().bvpw();
            default:
                return Color.Black;
        }
    }

    internal void SetBackColor(Color color) {
        switch (GetFillType()) {
            case FillKind2.Solid:
                GetSolidFill().ajjo(color);
                break;
            case FillKind2.Pattern:
                GetPatternFill().vuq(color);
                break;
            case FillKind2.Gradient:
                // Mirrors GetBackColor: writes the second stop when there is one, otherwise the
                // first, so a one-stop gradient's fore color changes too.
                if (GetGradientFill().aezt().Count > 1)
                    GetGradientFill().aezt()[1].bsuu().bvpq(color);
                else
                    GetGradientFill().aezt()[0].bsuu().bvpq(color);
                break;
            default:
                // As in SetForeColor, a kind without a back color is replaced by a solid fill
                // before the color is set.
                SetFillType(FillKind2.Solid);
                GetSolidFill().ajjo(color);
                break;
        }
    }

    internal double GetTransparency() {
        // Kinds other than solid, texture and pattern report 1. The others report 1 minus the
        // provider's value, for example 0.25 gives 0.75.
        double transparency = 1;
        if (GetFillType() == FillKind2.Solid)
            transparency = 1 - GetSolidFill().ajjt();
        else if (GetFillType() == FillKind2.Texture)
            transparency = 1 - GetPictureFill().bcib();
        else if (GetFillType() == FillKind2.Pattern)
            transparency = 1 - GetPatternFill().LineWidth();
        return transparency;
    }

    internal void SetTransparency(double transparency) {
        // Only solid, texture and pattern fills are written, each with 1 minus the given value.
        // Other kinds are left unchanged.
        if (GetFillType() == FillKind2.Solid)
            GetSolidFill().ajjm(1 - transparency);
        else if (GetFillType() == FillKind2.Texture)
            GetPictureFill().bchs(1 - transparency);
        else if (GetFillType() == FillKind2.Pattern)
            GetPatternFill().vuq(1 - transparency);
    }

    [Obsolete("Use FillFormat.FillType  instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public FillKind2 LegacyFillType {
        // Forwards to GetFillType and SetFillType, so setting it has the same replace-and-notify
        // behavior.
        get {
            return GetFillType();
        }

        set {
            SetFillType(value);
        }
    }

    public FillKind2 GetFillType() {
        // A null provider reports Automatic.
        return FillProvider != null ? FillProvider.Kind() : FillKind2.Automatic;
    }

    public void SetFillType(FillKind2 fillType) {
        // Setting the current kind again returns early, so the existing provider and its settings
        // are kept. Only a real change builds a new, default provider.
        if (GetFillType() == fillType)
            return;
        // The owner is told before the provider is replaced.
        if (Owner != null)
            Owner.aggq(ChangeKind2.Fill, this);
        // Solid, gradient, pattern and texture providers get the workbook from GetOwnerContext. A
        // value that matches no case leaves the old provider in place, after the owner has already
        // been notified.
        switch (fillType) {
            case FillKind2.None:
                FillProvider = new EmptyNode();
                break;
            case FillKind2.Automatic:
                FillProvider = new DefaultMarker();
                break;
            case FillKind2.Solid:
                FillProvider = new SolidFillFormat(this, GetOwnerContext());
                break;
            case FillKind2.Gradient:
                FillProvider = new GradientEditor(this, GetOwnerContext());
                break;
            case FillKind2.Pattern:
                FillProvider = new ShapeFormat(this, GetOwnerContext());
                break;
            case FillKind2.Texture:
                FillProvider = new BinaryResource(GetOwnerContext());
                break;
            case FillKind2.Group:
                FillProvider = new MixedFillFormat();
                break;
        }
    }

    internal FillKind2 GetFillTypeOrNone() {
        // Gives the same result as GetFillType, Automatic included when no provider is set.
        return FillProvider != null ? FillProvider.Kind() : FillKind2.Automatic;
    }

    internal int GetOpacity() {
        // Kinds without an opacity report 100.
        int opacity = 100;
        if (GetFillType() == FillKind2.Solid)
            opacity = GetSolidFill().ajju();
        else if (GetFillType() == FillKind2.Texture)
            opacity = GetPictureFill().bcia();
        else if (GetFillType() == FillKind2.Pattern)
            opacity = GetPatternFill().LineWidthRaw();
        return opacity;
    }

    internal void SetOpacity(int opacity) {
        // Writes the integer opacity to the solid, texture or pattern provider. Gradients are not
        // handled here; SetTransparencyFraction writes their stops itself.
        if (GetFillType() == FillKind2.Solid)
            GetSolidFill().ajjm(opacity);
        else if (GetFillType() == FillKind2.Texture)
            GetPictureFill().bcia(opacity);
        else if (GetFillType() == FillKind2.Pattern)
            GetPatternFill().vuq(opacity);
    }

    public double GetTransparencyFraction() {
        // Converts opacity to a fraction rounded to two places, for example opacity 75 gives (100
        // - 75) / 100 = 0.25.
        return Math.Round((100 - GetOpacity()) / 100.0, 2);
    }

    public void SetTransparencyFraction(double transparency) {
        // Values outside 0 to 1 are rejected with a FormulaException before anything is changed.
        if (transparency < 0.0 || transparency > 1.0)
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187711082));
        // The cast truncates: 0.25 gives 25, so opacity is 75.
        int opacity = 100 -(int) (transparency * 100.0);
        SetOpacity(opacity);
        // SetOpacity has no gradient branch, so for gradients the opacity is instead passed to
        // every stop's bsut. A gradient with no stop list, or an empty one, is left as it is.
        if (GetFillType() != FillKind2.Gradient)
            return;
        GradientEditor gradient = GetGradientFill();
        if (gradient.aezt() == null || gradient.aezt().Count <= 0)
            return;
        for (int index = 0; index < gradient.aezt().Count; ++index)
            gradient.aezt()[index].bsut(opacity);
    }

    [Obsolete("Use FillFormat.FillType instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public PictureFillMode LegacyPictureMode {
        // Only gradient, texture and pattern have their own modes. Solid, Automatic and Group all
        // read back as None.
        get {
            switch (GetFillType()) {
                case FillKind2.Gradient:
                    return PictureFillMode.Gradient;
                case FillKind2.Texture:
                    return PictureFillMode.Texture;
                case FillKind2.Pattern:
                    return PictureFillMode.Pattern;
                case FillKind2.None:
                    return PictureFillMode.None;
                default:
                    return PictureFillMode.None;
            }
        }

        set {
            // Modes that match no case are ignored. Each mapped mode goes through SetFillType, so
            // choosing the current kind keeps its settings.
            switch (value) {
                case PictureFillMode.None:
                    SetFillType(FillKind2.None);
                    break;
                case PictureFillMode.Gradient:
                    SetFillType(FillKind2.Gradient);
                    break;
                case PictureFillMode.Texture:
                    SetFillType(FillKind2.Texture);
                    break;
                case PictureFillMode.Pattern:
                    SetFillType(FillKind2.Pattern);
                    break;
            }
        }
    }

    /// <summary>
    /// These four getters return the provider cast to their kind, or null when the fill is of
    /// another kind. Callers must check the kind or null before using the result.
    /// </summary>
    public GradientEditor GetGradientFill() {
        if (GetFillType() == FillKind2.Gradient)
            return (GradientEditor) FillProvider;
        return null;
    }

    public BinaryResource GetPictureFill() {
        if (GetFillType() == FillKind2.Texture)
            return (BinaryResource) FillProvider;
        return null;
    }

    public SolidFillFormat GetSolidFill() {
        if (GetFillType() == FillKind2.Solid)
            return (SolidFillFormat) FillProvider;
        return null;
    }

    public ShapeFormat GetPatternFill() {
        if (GetFillType() == FillKind2.Pattern)
            return (ShapeFormat) FillProvider;
        return null;
    }

    public GradientShadingType GetGradientShadingType() {
        // All gradient getters throw a FormulaException with the same message when the fill is not
        // a gradient.
        if (GetFillType() != FillKind2.Gradient)
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187709648));
        return GetGradientFill().afah();
    }

    public ColorBand GetGradientDirection() {
        if (GetFillType() != FillKind2.Gradient)
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187709648));
        return GetGradientFill().afak();
    }

    public Color GetGradientFirstColor() {
        if (GetFillType() != FillKind2.Gradient)
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187709648));
        // A gradient whose shading type is None has no first color, so this throws instead.
        if (GetGradientFill().afah() == GradientShadingType.None)
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187709678));
        return GetGradientFill().afac();
    }

    public Color GetGradientLastColor() {
        if (GetFillType() != FillKind2.Gradient)
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187709648));
        GradientShadingType shadingType = GetGradientFill().afah();
        // The last color exists only for shading types other than None and OneColor.
        if (shadingType == GradientShadingType.None || shadingType == GradientShadingType.OneColor)
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187709445));
        return GetGradientFill().afad();
    }

    public double GetGradientAngle() {
        if (GetFillType() != FillKind2.Gradient)
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187709648));
        // Any shading type other than OneColor reports 0.0 here, not the provider's afag value.
        if (GetGradientFill().afah() != GradientShadingType.OneColor)
            return 0.0;
        return GetGradientFill().afag();
    }

    public int GetGradientVariant() {
        if (GetFillType() != FillKind2.Gradient)
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187709648));
        return GetGradientFill().afaj();
    }

    public GradientPreset GetGradientPreset() {
        if (GetFillType() != FillKind2.Gradient)
            throw new FormulaException(ErrorKind.InvalidOperator, StringPool.Lookup(-187709648));
        return GetGradientFill().afai();
    }

    public void SetGradientFill(Color color, double degree, ColorBand band, int variant) {
        // An Unknown band or a variant outside 0 to 4 makes the call do nothing, and no
        // notification is sent.
        if (band == ColorBand.Unknown || variant < 0 || variant > 4)
            return;
        // The owner is notified here, and SetFillType notifies again if the kind actually changes.
        // If the fill is already a gradient, its provider is kept and reconfigured by aezr.
        if (Owner != null)
            Owner.aggq(ChangeKind2.Fill, this);
        SetFillType(FillKind2.Gradient);
        GetGradientFill().aezr(color, degree, band, variant);
    }

    public void SetGradientFillColors(Color color1, Color color2, ColorBand band, int variant) {
        // Unlike SetGradientFill, this does not check band or variant before passing them to aezr.
        if (Owner != null)
            Owner.aggq(ChangeKind2.Fill, this);
        SetFillType(FillKind2.Gradient);
        GetGradientFill().aezr(color1, color2, band, variant);
    }

    public void SetGradientFillStops(Color color1, double value1, Color color2, double value2, ColorBand band, int variant) {
        if (Owner != null)
            Owner.aggq(ChangeKind2.Fill, this);
        SetFillType(FillKind2.Gradient);
        GetGradientFill().aezr(color1, value1, color2, value2, band, variant);
    }

    public void SetPresetGradient(GradientPreset preset, ColorBand band, int variant) {
        // An Unknown preset is ignored with no change and no notification.
        if (preset == GradientPreset.Unknown)
            return;
        if (Owner != null)
            Owner.aggq(ChangeKind2.Fill, this);
        SetFillType(FillKind2.Gradient);
        GetGradientFill().aezr(preset, band, variant);
    }

    public Format GetPictureAlignment() {
        // Non-texture fills report Format.Unknown.
        if (GetFillType() == FillKind2.Texture)
            return GetPictureFill().bchq();
        return Format.Unknown;
    }

    public void SetPictureAlignment(Format alignment) {
        // An Unknown alignment is ignored. Any other value turns the fill into a texture first,
        // which replaces the provider if it was another kind. The owner is notified after the
        // change, not before.
        if (alignment == Format.Unknown)
            return;
        SetFillType(FillKind2.Texture);
        GetPictureFill().bchn(alignment);
        if (Owner == null)
            return;
        Owner.aggq(ChangeKind2.Fill, this);
    }

    public FormatCode2 GetPatternType() {
        // Non-pattern fills report FormatCode2.Unknown.
        if (GetFillType() == FillKind2.Pattern)
            return GetPatternFill().ColorSource();
        return FormatCode2.Unknown;
    }

    public void SetPatternType(FormatCode2 pattern) {
        // Unknown is ignored. Otherwise the fill becomes a pattern before the pattern is set, and
        // the owner is notified afterwards.
        if (pattern == FormatCode2.Unknown)
            return;
        SetFillType(FillKind2.Pattern);
        GetPatternFill().vuq(pattern);
        if (Owner == null)
            return;
        Owner.aggq(ChangeKind2.Fill, this);
    }

    internal void CopyFillFrom(FillFormatCore source, CopyContext context) {
        // A provider of the source's kind is created first (or kept if the kinds already match),
        // and ApplyTo then copies the source provider's settings into it with the given context.
        SetFillType(source.GetFillType());
        if (source.FillProvider == null)
            return;
        if (FillProvider != null)
            FillProvider.ApplyTo(source.FillProvider, context);
    }

    internal bool MatchesFill(FillFormatCore other, ComparisonOptions options) {
        // Fills of different kinds never match. For None, Automatic and Group, matching kinds are
        // enough to count as equal.
        if (GetFillType() != other.GetFillType())
            return false;
        switch (GetFillType()) {
            case FillKind2.Solid:
                if (!GetSolidFill().ajjm(other.GetSolidFill(), options))
                    return false;
                break;
            case FillKind2.Gradient:
                if (!GetGradientFill().aezr(other.GetGradientFill()))
                    return false;
                break;
            case FillKind2.Texture:
                if (!GetPictureFill().bchn(other.GetPictureFill()))
                    return false;
                break;
            case FillKind2.Pattern:
                if (!GetPatternFill().vuq(other.GetPatternFill()))
                    return false;
                break;
        }
        return true;
    }

    internal bool MatchesFillBasic(FillFormatCore other) {
        // A lighter comparison. Solid and gradient fills use their provider checks, texture and
        // pattern fills never match, and the remaining kinds match when the kinds agree.
        if (GetFillType() != other.GetFillType())
            return false;
        switch (GetFillType()) {
            case FillKind2.Solid:
                if (!GetSolidFill().ajjm(other.GetSolidFill()))
                    return false;
                break;
            case FillKind2.Gradient:
                if (!GetGradientFill().aezs(other.GetGradientFill()))
                    return false;
                break;
            case FillKind2.Texture:
                return false;
            case FillKind2.Pattern:
                return false;
        }
        return true;
    }

    internal bool SetFillAlphaValue(int alpha) {
        // Returns false for texture and pattern fills and whenever the solid or gradient provider
        // refuses the alpha. Other kinds return true with no change.
        switch (GetFillType()) {
            case FillKind2.Solid:
                if (!GetSolidFill().ajjn(alpha))
                    return false;
                break;
            case FillKind2.Gradient:
                if (!GetGradientFill().aezr(alpha))
                    return false;
                break;
            case FillKind2.Texture:
                return false;
            case FillKind2.Pattern:
                return false;
        }
        return true;
    }

    public PictureTransformInfo GetPictureEffects() {
        // With no picture data object the effects read as PictureTransformInfo.None.
        if (GetFillType() != FillKind2.Texture || GetPictureFill().bchv() == null)
            return PictureTransformInfo.None;
        return GetPictureFill().bchv().bitm();
    }

    public void SetPictureEffects(PictureTransformInfo effects) {
        // Non-texture fills are left unchanged. A missing picture data object is first created as
        // EmptyPictureData so that bitl has a target.
        if (GetFillType() != FillKind2.Texture)
            return;
        if (GetPictureFill().bchv() == null)
            GetPictureFill().bchn(new EmptyPictureData());
        GetPictureFill().bchv().bitl(effects);
    }

    public double GetPictureTransparency() {
        // Reports 100 when there is no texture or no picture data object.
        if (GetFillType() != FillKind2.Texture || GetPictureFill().bchv() == null)
            return 100;
        return GetPictureFill().bchv().bitn();
    }

    public void SetPictureTransparency(double transparency) {
        // Same rules as SetPictureEffects: texture fills only, with EmptyPictureData created on
        // demand.
        if (GetFillType() != FillKind2.Texture)
            return;
        if (GetPictureFill().bchv() == null)
            GetPictureFill().bchn(new EmptyPictureData());
        GetPictureFill().bchv().bitl(transparency);
    }

    public byte[] GetPictureData() {
        // Non-texture fills give null, not an empty array.
        if (GetFillType() == FillKind2.Texture)
            return GetPictureFill().bchr();
        return (byte[]) null;
    }

    public void SetPictureData(byte[] data) {
        // Switches to a texture fill first, which replaces any other kind, then stores the bytes.
        // The owner is notified afterwards.
        SetFillType(FillKind2.Texture);
        GetPictureFill().bchs(data);
        if (Owner == null)
            return;
        Owner.aggq(ChangeKind2.Fill, this);
    }

    internal void InitializeFillProperties(ShapeFormat2 shapeFormat) {
        // Clears a range of tags from the shape format's table and writes one simple tag. The
        // numbers are used as they stand.
        TagTable table = shapeFormat.asvp();
        table.RemoveRange(384, 447);
        table.Set(385, AccessMode.Simple, 134217793);
    }

    internal void ApplyShapeFormat(ShapeFormat2 shapeFormat, bool force) {
        // Does nothing for a null format. A format for which asvo reports legacy compatibility is
        // skipped unless force is set.
        if (shapeFormat == null || shapeFormat.asvo.IsLegacyCompatibility() && !force)
            return;
        ColorBand band = ColorBand.Unknown;
        // The angle and focus are read before the switch because only the gradient branch uses
        // them. Focus is stored as a whole percentage, for example 0.5 gives 50.
        int angle = (int) shapeFormat.asvy();
        int focus = (int) (shapeFormat.aswb() * 100);
        // When asyt is false the fill becomes None whatever mode the format reports.
        if (!shapeFormat.asyt())
            SetFillType(FillKind2.None);
        else
            switch (shapeFormat.asvq()) {
                case Mode2.Solid:
                    // Solid copies asvr, asvu and asvs into the provider's ajjn, ajjo and ajjm.
                    if (shapeFormat.asyt()) {
                        SetFillType(FillKind2.Solid);
                        GetSolidFill().ajjn(shapeFormat.asvr());
                        GetSolidFill().ajjo(shapeFormat.asvu());
                        GetSolidFill().ajjm(shapeFormat.asvs());
                        break;
                    }
                    SetFillType(FillKind2.None);
                    break;
                case Mode2.Background:
                    if (!shapeFormat.asyt())
                        SetFillType(FillKind2.None);
                    else if (shapeFormat.asvz() || shapeFormat.asvs() != 0.0) {
                        SetFillType(FillKind2.Solid);
                        GetSolidFill().ajjn(shapeFormat.asvr());
                        GetSolidFill().ajjo(shapeFormat.asvu());
                        GetSolidFill().ajjm(shapeFormat.asvs());
                    }
                    else {
                        SetFillType(FillKind2.Automatic);
                        NeedsRefresh = true;
                    }
                    break;
                case Mode2.Pattern:
                    SetPatternType(shapeFormat.aswl());
                    // SetPatternType ignores an Unknown pattern, so the fill may not have become a
                    // pattern, and the colors are set only when it did.
                    if (GetPatternFill() != null) {
                        GetPatternFill().vur(shapeFormat.asvr());
                        GetPatternFill().vuq(shapeFormat.asvu());
                        break;
                    }
                    break;
                case Mode2.Texture:
                case Mode2.Picture:
                    int pictureIndex = shapeFormat.aswg();
                    byte[] bytes = shapeFormat.aswi();
                    // A nonzero picture index is stored one lower, together with bchn's result for
                    // aswh. Without an index, raw bytes are used. With neither, the fill becomes
                    // None.
                    if (pictureIndex != 0) {
                        SetFillType(FillKind2.Texture);
                        GetPictureFill().bchl = pictureIndex - 1;
                        GetPictureFill().bchh = BinaryResource.bchn(shapeFormat.aswh());
                    }
                    else if (bytes != null) {
                        SetFillType(FillKind2.Texture);
                        GetPictureFill().bchn(bytes);
                    }
                    else
                        SetFillType(FillKind2.None);
                    if (GetFillType() == FillKind2.Texture) {
                        // Texture mode gets a DefaultPictureData, while Picture mode passes false
                        // to bchn instead.
                        if (shapeFormat.asvq() == Mode2.Texture)
                            GetPictureFill().bchn(new DefaultPictureData());
                        else
                            GetPictureFill().bchn(false);
                    }
                    break;
                case Mode2.Shade:
                case Mode2.ShadeCenter:
                case Mode2.ShadeShape:
                case Mode2.ShadeScale:
                    // ShadeCenter maps to FromCorner and ShadeShape to FromCenter. Only Shade and
                    // ShadeScale derive a band and adjust the angle. An angle not listed leaves
                    // the band Unknown.
                    if (shapeFormat.asvq() == Mode2.ShadeCenter)
                        band = ColorBand.FromCorner;
                    else if (shapeFormat.asvq() == Mode2.ShadeShape)
                        band = ColorBand.FromCenter;
                    else {
                        switch (angle) {
                            case -135:
                            case 45:
                                band = ColorBand.DiagonalUp;
                                break;
                            case -90:
                            case 90:
                            case 270:
                                band = ColorBand.Vertical;
                                break;
                            case -45:
                            case 135:
                                band = ColorBand.DiagonalDown;
                                break;
                            case 0:
                            case 180:
                                band = ColorBand.Horizontal;
                                break;
                        }
                        // Converts the angle. A non-negative angle becomes 90 - angle, for example
                        // 0 becomes 90 and 180 becomes -90, then 270. A negative angle becomes -90
                        // - angle, for example -45 becomes -45, then 315, and focus changes sign
                        // unless it is 100.
                        if (angle < 0) {
                            angle = -90 - angle;
                            if (focus != 100)
                                focus = -focus;
                        }
                        else
                            angle = 90 - angle;
                        if (angle < 0)
                            angle += 360;
                        // After the +360 step the angle is in 0 to 359 for these inputs, and the
                        // modulo maps 360 to 0.
                        angle %= 360;
                    }
                    SetFillType(FillKind2.Gradient);
                    GradientEditor gradient = GetGradientFill();
                    var stops = gradient.aezt();
                    Color firstColor = shapeFormat.asvr();
                    double firstValue = shapeFormat.asvs();
                    double secondValue = shapeFormat.asvx();
                    Color secondColor = Color.Empty;
                    GradientShadingType shadingType = GradientShadingType.OneColor;
                    double brightness = 0.5;
                    GradientPreset preset = GradientPreset.Unknown;
                    byte[] presetData = (byte[]) null;
                    // One-color shading also counts when the extended option is set together with
                    // every bit of the mask. The second color is then derived from the first color
                    // and a brightness.
                    if (shapeFormat.asyr() == Options.ShadeOneColor || shapeFormat.asyr() == Options.ShadeOneColorExtended && (shapeFormat.asvv() & 268435696) == 268435696) {
                        brightness = 0.5;
                        int shadeFlags = shapeFormat.asvv();
                        // Bits 16 to 23 of the flags give a value from 0 to 255, which is divided
                        // by 512. For example 128 gives 0.25, which is used as is when bit 256 is
                        // set and becomes 0.75 when it is not.
                        if ((shadeFlags & 256) != 0)
                            brightness = ((shadeFlags & 16711680) >> 16) / 512.0;
                        else
                            brightness = 1 - ((shadeFlags & 16711680) >> 16) / 512.0;
                        secondColor = GradientEditor.aezr(firstColor, brightness);
                    }
                    else if (shapeFormat.asyp()) {
                        shadingType = GradientShadingType.Preset;
                        preset = shapeFormat.asyl();
                        presetData = shapeFormat.asyo();
                        // A known preset replaces any raw preset bytes with the table that
                        // ShapeFormat2.asvq gives for it.
                        if (preset != GradientPreset.Unknown)
                            presetData = ShapeFormat2.asvq(preset);
                    }
                    else {
                        shadingType = GradientShadingType.TwoColors;
                        secondColor = shapeFormat.asvu();
                    }
                    if (presetData != null) {
                        Decoder2.bepm(stops, presetData, focus <= 0);
                        short presetKind = BitConverter.ToInt16(presetData, 0);
                        // Raw preset bytes with no known preset whose first Int16 is 2 are treated
                        // as a two-color gradient.
                        if (shadingType == GradientShadingType.Preset && preset == GradientPreset.Unknown && (int) presetKind == 2)
                            shadingType = GradientShadingType.TwoColors;
                    }
                    else {
                        stops = gradient.aezt();
                        CellColor firstCellColor = new CellColor(true);
                        CellColor secondCellColor = new CellColor(true);
                        firstCellColor.anii(ColorModel.Rgb, firstColor.ToArgb());
                        secondCellColor.anii(ColorModel.Rgb, secondColor.ToArgb());
                        GradientStop2 firstStop = new GradientStop2(stops);
                        // With focus at or below zero the two stops are swapped: the second color
                        // and asvx go at position 0 and the first color and asvs at 100.
                        firstStop.bsus = focus <= 0 ? secondCellColor : firstCellColor;
                        firstStop.bsuw(focus <= 0 ? secondValue : firstValue);
                        firstStop.bsut(0.0);
                        stops.srv(firstStop);
                        GradientStop2 lastStop = new GradientStop2(stops);
                        lastStop.bsus = focus <= 0 ? firstCellColor : secondCellColor;
                        lastStop.bsuw(focus <= 0 ? firstValue : secondValue);
                        lastStop.bsut(100.0);
                        stops.srv(lastStop);
                    }
                    // The variant starts as 2 for reversed (focus <= 0) gradients and 1 otherwise.
                    // A negative focus is then moved into range, for example -50 becomes 50.
                    int variant = focus <= 0 ? 2 : 1;
                    if (focus < 0)
                        focus += 100;
                    // Count is taken before the loop, so only the original stops are scaled and
                    // the copies added during the loop are not processed again.
                    int count = stops.Count;
                    // A focus strictly between 0 and 100 adds 2 to the variant. Each stop's
                    // position is scaled into 0 to focus, and each stop but the last gets a copy
                    // at 100 - position * (100 - focus) / 100. For example, with focus 50, stops
                    // at 0 and 100 become 0 and 50, plus a copy of the first stop at 100, which
                    // gives a symmetric gradient.
                    if (focus > 0 && focus < 100) {
                        variant += 2;
                        for (int index = 0; index < count; ++index) {
                            GradientStop2 stop = stops[index];
                            double position = stop.bsut();
                            stop.bsut(stop.bsut() * focus / 100.0);
                            if (index != count - 1) {
                                GradientStop2 mirrored = new GradientStop2(stops);
                                mirrored.bsut(stop, (CopyContext) null);
                                mirrored.bsut(100.0 - position * (100 - focus) / 100.0);
                                stops.srw(count, mirrored);
                            }
                        }
                    }
                    if (band == ColorBand.FromCorner || band == ColorBand.FromCenter) {
                        // A rectangle with all four edges at 0.5 is treated as FromCenter even for
                        // ShadeCenter.
                        if (shapeFormat.aswc() == 0.5 && shapeFormat.aswd() == 0.5 && (shapeFormat.aswe() == 0.5 && shapeFormat.aswf() == 0.5))
                            band = ColorBand.FromCenter;
                        GradientRect rect = new GradientRect();
                        rect.biej = RectangleAlignment.Rectangle;
                        gradient.aezj = rect;
                        // Edges are scaled by LocaleConstants.HundredThousand. Left and top are
                        // taken directly, while the other two are measured from the far side, for
                        // example 0.25 gives 25000 and 100000 - 25000 = 75000.
                        rect.biek = (int) (shapeFormat.aswc() * LocaleConstants.HundredThousand);
                        rect.biel = (int) (shapeFormat.aswd() * LocaleConstants.HundredThousand);
                        rect.bien = LocaleConstants.HundredThousand - (int) (shapeFormat.aswe() * LocaleConstants.HundredThousand);
                        rect.biem = LocaleConstants.HundredThousand - (int) (shapeFormat.aswf() * LocaleConstants.HundredThousand);
                    }
                    else {
                        Version2 linear = new Version2();
                        gradient.aezj = linear;
                        // Linear paths mark IsActive only for ShadeScale and receive the converted
                        // angle.
                        linear.IsActive = shapeFormat.asvq() == Mode2.ShadeScale;
                        gradient.aezr((float) angle);
                    }
                    // The shading type, brightness, band and variant found above are saved on a
                    // new FillInfo, and the preset is stored on the gradient itself.
                    FillInfo fillInfo = new FillInfo();
                    gradient.aezi = fillInfo;
                    fillInfo.apwx = shadingType;
                    fillInfo.apwz = brightness;
                    gradient.aezo = preset;
                    fillInfo.apww = band;
                    fillInfo.apwy = variant;
                    break;
            }
    }

    internal Workbook GetOwnerContext() {
        // The workbook is taken from the owner's aggn and is null when there is no owner.
        if (Owner != null)
            return Owner.aggn;
        return (Workbook) null;
    }

    internal ShapeFormat2 CreateShapeFormat(ArrayList chunks) {
        // A null or empty chunk list gives null and no table is built.
        if (chunks == null || chunks.Count == 0)
            return (ShapeFormat2) null;
        TagTable table = new TagTable(this);
        ShapeFormat2 shapeFormat = new ShapeFormat2(null, table, GetOwnerContext());
        ReadFillProperties(chunks, table);
        return shapeFormat;
    }

    internal static void ReadFillProperties(ArrayList chunks, TagTable table) {
        // The first chunk starts with a header. Its first Int16 shifted right by 4 is the property
        // count, and entries start after the 8-byte header.
        byte[] data = (byte[]) chunks[0];
        int offset = 0;
        int propertyCount = (int) BitConverter.ToInt16(data, offset) >> 4;
        offset += 8;
        // Each entry is 6 bytes, a UInt16 tag and an Int32 value, and variable-length data follows
        // the entries. For example, 3 entries put that data at 8 + 3 * 6 = 26.
        int dataOffset = offset + propertyCount * 6;
        int chunkIndex = 0;
        for (int index = 0; index < propertyCount; ++index) {
            // Stops when an entry would run past the first chunk.
            if (offset + 6 > data.Length)
                break;
            ushort tag = BitConverter.ToUInt16(data, offset);
            int length = BitConverter.ToInt32(data, offset + 2);
            // With the tag's high bit set, the Int32 is a byte length for data read from the data
            // area, which may span several chunks. Zero-length entries are skipped without moving
            // the data position.
            if (((int) tag & 32768) != 0) {
                if (length == 0) {
                    offset += 6;
                    continue;
                }
                // A negative length, or one larger than the bytes left across all remaining
                // chunks, stops parsing. Entries already read are kept in the table.
                if (length < 0 || length > GetRemainingBytes(chunks, dataOffset, chunkIndex))
                    break;
                byte[] value = new byte[length];
                // The returned offset and chunk index carry on where this copy ended, so the next
                // complex value continues from there.
                int[] position = CopyByteChunks(value, dataOffset, chunks, chunkIndex);
                dataOffset = position[0];
                chunkIndex = position[1];
                table.Set(tag, AccessMode.Complex, value);
            }
            else
                table.Set(tag, AccessMode.Simple, length);
            offset += 6;
        }
    }

    private static long GetRemainingBytes(ArrayList chunks, int sourceOffset, int chunkIndex) {
        long remaining = 0;
        for (int index = chunkIndex; index < chunks.Count; ++index) {
            byte[] src = (byte[]) chunks[index];
            // Sums the bytes left from chunkIndex onward, subtracting the start offset only for
            // the first chunk. Math.Max keeps an offset past a chunk's end from making the total
            // smaller.
            remaining += Math.Max(0, src.Length - (index == chunkIndex ? sourceOffset : 0));
        }
        return remaining;
    }

    internal static int[] CopyByteChunks(byte[] target, int sourceOffset, ArrayList chunks, int chunkIndex) {
        // Fills target from the chunks in order and returns {offset, chunk index} for the next
        // read. For example, with chunks of 20 and 30 bytes, offset 16 and a 10-byte target, it
        // copies 4 bytes, then 6 more from chunk 1 and returns {6, 1}.
        int dstOffset = 0;
        int length = 0;
        while (chunkIndex < chunks.Count) {
            byte[] src = (byte[]) chunks[chunkIndex];
            length = src.Length - sourceOffset;
            // A chunk with more bytes left than the target needs is read only partly. When it
            // holds exactly what is needed, the copy also takes the else branch and ends on that
            // chunk with the offset at its end.
            if (target.Length - dstOffset > src.Length - sourceOffset) {
                Array.Copy(src, sourceOffset, target, dstOffset, length);
                sourceOffset = 0;
                dstOffset += length;
            }
            else {
                length = target.Length - dstOffset;
                Array.Copy(src, sourceOffset, target, dstOffset, length);
                sourceOffset += length;
                break;
            }
            ++chunkIndex;
        }
        return new int[2] {
            sourceOffset,
            chunkIndex
        };
    }

    public override bool Equals(object obj) {
        FillFormatCore other = obj as FillFormatCore;
        // When the other object is missing, not a FillFormatCore, or has no provider, the result
        // depends only on whether this fill is Automatic. Otherwise the comparison is passed to a
        // provider's Equals.
        if (other == null || other.FillProvider == null)
            return GetFillType() == FillKind2.Automatic;
        if (FillProvider != null)
            return FillProvider.Equals(other.FillProvider);
        return other.FillProvider.Equals(FillProvider);
    }

    public override int GetHashCode() {
        // Uses the base object hash, not the provider's.
        return base.GetHashCode();
    }
}
