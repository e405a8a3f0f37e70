/*
 * Holds one image element's settings as typed property columns and three-component vectors, each
 * tied to numeric group codes, and writes them out as a coded field sequence. The constructor
 * makes the scalar columns through ColumnFactory, builds each vector from three codes, and passes
 * seven of the vectors to SaveTo along with this element. The paired getters and setters either
 * hand out a column object itself or read and write its Value. WriteContent then walks the same
 * state in a fixed order between an opening "300" field and a closing "301" field, and hands a
 * nested block to the ImageRecordWriter held in details.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class ImageSettings : StyledElement {
    /// <summary>
    /// Each vector field gets one group code per component from the constructor, and the number of
    /// each code matches the field code WriteContent emits for that component, so position (Cad010,
    /// Cad020, Cad030) goes out as "10", "20" and "30".
    /// </summary>
    private Vector3D position;
    private Vector3D skew;
    private Vector3D dimensions;
    private Vector3D crop;
    /// <summary>
    /// Its WriteContent runs between the "297" field and the two flag fields. If SetDetails stores
    /// null, WriteContent throws when it reaches that call.
    /// </summary>
    private ImageRecordWriter details;
    private Vector3D padding;
    private Vector3D margin;
    private Vector3D bounds;
    /// <summary>
    /// Origin, offset and scale are the only vectors not passed to SaveTo in the constructor, and
    /// the only ones WriteContent guards with an IsSet check.
    /// </summary>
    private Vector3D origin;
    private Vector3D offset;
    private Vector3D scale;
    /// <summary>
    /// The order of steps matters only for the vectors: each is rebuilt from its codes before
    /// SaveTo is called on it, so SaveTo receives the coded instance rather than the empty one.
    /// </summary>
    public ImageSettings() {
        // Each scalar column's group code matches the code string WriteContent writes it under.
        // For example, viu comes from Cad040, is read through Sharpness and goes out as "40".
        viu = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad040);
        viv = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad041);
        vix = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad042);
        viy = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad043);
        vji = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad090);
        vjl = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad091);
        vjn = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad092);
        viw = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad140);
        vjd = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad141);
        viz = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad142);
        vja = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad143);
        vjw = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad144);
        vjc = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad145);
        vjb = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad045);
        vis = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad290);
        vjj = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad291);
        vjk = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad292);
        vju = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad293);
        vka = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad294);
        vkb = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad295);
        vkc = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad296);
        vkh = (StringProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad341);
        // Built from codes 14/24/34, 15/25/35 and 16/26/36, the same numbers WriteContent uses in
        // its three guarded blocks.
        origin = new Vector3D();
        origin = new Vector3D(CadGroupCode.Cad014, CadGroupCode.Cad024, CadGroupCode.Cad034);
        offset = new Vector3D();
        offset = new Vector3D(CadGroupCode.Cad015, CadGroupCode.Cad025, CadGroupCode.Cad035);
        scale = new Vector3D();
        scale = new Vector3D(CadGroupCode.Cad016, CadGroupCode.Cad026, CadGroupCode.Cad036);
        vkl = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad046);
        vkm = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad093);
        // Starts empty, so a new instance writes no "47" fields until doubles are added to this
        // list through the reference Items returns.
        vkn = new List<DoubleProperty>();
        vkg = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad297);
        vje = (StringProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad304);
        vjf = (StringProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad340);
        vjg = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad170);
        vjo = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad171);
        vit = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad172);
        vjm = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad173);
        vjt = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad174);
        vjv = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad175);
        vjx = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad176);
        vjy = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad177);
        vjz = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad044);
        dimensions = new Vector3D();
        dimensions = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        // The same decoded string and this element go to SaveTo for every one of the seven vectors
        // registered here.
        dimensions.SaveTo(StringDecoder.DecodeString(312964060), this);
        position = new Vector3D();
        position = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        position.SaveTo(StringDecoder.DecodeString(312964060), this);
        skew = new Vector3D();
        skew = new Vector3D(CadGroupCode.Cad012, CadGroupCode.Cad022, CadGroupCode.Cad032);
        skew.SaveTo(StringDecoder.DecodeString(312964060), this);
        crop = new Vector3D();
        crop = new Vector3D(CadGroupCode.Cad013, CadGroupCode.Cad023, CadGroupCode.Cad033);
        crop.SaveTo(StringDecoder.DecodeString(312964060), this);
        padding = new Vector3D();
        padding = new Vector3D(CadGroupCode.Cad110, CadGroupCode.Cad120, CadGroupCode.Cad130);
        padding.SaveTo(StringDecoder.DecodeString(312964060), this);
        margin = new Vector3D();
        margin = new Vector3D(CadGroupCode.Cad111, CadGroupCode.Cad121, CadGroupCode.Cad131);
        margin.SaveTo(StringDecoder.DecodeString(312964060), this);
        bounds = new Vector3D();
        bounds = new Vector3D(CadGroupCode.Cad112, CadGroupCode.Cad122, CadGroupCode.Cad132);
        bounds.SaveTo(StringDecoder.DecodeString(312964060), this);
        // Made from codes 272 and 273. BaseFlag and ExtraFlag expose them, and WriteContent passes
        // them to WriteOptional just before the closing field.
        vko = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad272);
        vkp = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad273);
        // Starts as a new writer, so WriteContent always has a nested block to call unless
        // SetDetails replaces it.
        details = new ImageRecordWriter();
    }
    /// <summary>
    /// Getters like this return the column object itself, so a caller who changes that object
    /// changes what WriteContent later writes. The matching setter swaps the reference and does not
    /// copy values.
    /// </summary>
    public ShortProperty ExtraFlag() {
        return vkp;
    }
    public void SetExtraFlag(ShortProperty value) {
        vkp = value;
    }
    public ShortProperty BaseFlag() {
        return vko;
    }
    public void SetBaseFlag(ShortProperty value) {
        vko = value;
    }
    public StringProperty Header() {
        return vkh;
    }
    public void SetHeader(StringProperty value) {
        vkh = value;
    }
    public Vector3D Origin() {
        return origin;
    }
    public void SetOrigin(Vector3D value) {
        origin = value;
    }
    public Vector3D Offset2() {
        return offset;
    }
    public void SetOffset(Vector3D value) {
        offset = value;
    }
    public Vector3D Scale2() {
        return scale;
    }
    public void SetScale(Vector3D value) {
        scale = value;
    }
    public DoubleProperty Opacity() {
        return vkl;
    }
    public void SetOpacity(DoubleProperty value) {
        vkl = value;
    }
    public IntProperty Label2() {
        return vkm;
    }
    public void SetLabel(IntProperty value) {
        vkm = value;
    }
    /// <summary>
    /// The list is returned by reference. Adding to it adds one "47" field per entry on the next
    /// write, in list order.
    /// </summary>
    public List<DoubleProperty> Items() {
        return vkn;
    }
    /// <summary>
    /// A null list makes the foreach in WriteContent throw, so pass an empty list to write no "47"
    /// fields.
    /// </summary>
    public void SetItems(List<DoubleProperty> value) {
        vkn = value;
    }
    /// <summary>
    /// This getter and setter pair works on vkg.Value, so the column object the constructor made
    /// from Cad297 stays in place. The getter and setter pairs of the same kind are Sharpness,
    /// Threshold, Density, Contrast, Compression, Precision, Align, Rotation and IsHidden, and
    /// WriteContent writes each of them with WriteField.
    /// </summary>
    public bool IsVisible() {
        return vkg.Value;
    }
    public void SetIsVisible(bool value) {
        vkg.Value = value;
    }
    public Vector3D Bounds() {
        return bounds;
    }
    public void SetBounds(Vector3D value) {
        bounds = value;
    }
    public Vector3D Margin() {
        return margin;
    }
    public void SetMargin(Vector3D value) {
        margin = value;
    }
    public Vector3D Padding() {
        return padding;
    }
    public void SetPadding(Vector3D value) {
        padding = value;
    }
    public BoolProperty EnableShadow() {
        return vka;
    }
    public void SetEnableShadow(BoolProperty value) {
        vka = value;
    }
    public BoolProperty EnableBlur() {
        return vkb;
    }
    public void SetEnableBlur(BoolProperty value) {
        vkb = value;
    }
    public BoolProperty EnableGlow() {
        return vkc;
    }
    public void SetEnableGlow(BoolProperty value) {
        vkc = value;
    }
    public DoubleProperty Weight2() {
        return vjz;
    }
    public void SetWeight(DoubleProperty value) {
        vjz = value;
    }
    /// <summary>
    /// Setting a value writes into vjy, the column made from Cad177, and WriteContent emits it as
    /// "177".
    /// </summary>
    public short Rotation() {
        return vjy.Value;
    }
    public void SetRotation(short value) {
        vjy.Value = value;
    }
    public short Align() {
        return vjx.Value;
    }
    public void SetAlign(short value) {
        vjx.Value = value;
    }
    public bool IsHidden() {
        return vis.Value;
    }
    public void SetIsHidden(bool value) {
        vis.Value = value;
    }
    public ShortProperty Direction() {
        return vit;
    }
    public void SetDirection(ShortProperty value) {
        vit = value;
    }
    public ShortProperty Thickness() {
        return vjm;
    }
    public void SetThickness(ShortProperty value) {
        vjm = value;
    }
    public BoolProperty UseAlpha() {
        return vjj;
    }
    public void SetUseAlpha(BoolProperty value) {
        vjj = value;
    }
    public BoolProperty UseClip() {
        return vjk;
    }
    public void SetUseClip(BoolProperty value) {
        vjk = value;
    }
    public StringProperty Effect() {
        return vje;
    }
    public void SetEffect(StringProperty value) {
        vje = value;
    }
    public ShortProperty Level2() {
        return vjg;
    }
    public void SetLevel(ShortProperty value) {
        vjg = value;
    }
    public StringProperty Filter() {
        return vjf;
    }
    public void SetFilter(StringProperty value) {
        vjf = value;
    }
    public DoubleProperty Tolerance() {
        return viy;
    }
    public void SetTolerance(DoubleProperty value) {
        viy = value;
    }
    public DoubleProperty Spacing2() {
        return vja;
    }
    public void SetSpacing(DoubleProperty value) {
        vja = value;
    }
    public DoubleProperty Gamma() {
        return vjw;
    }
    public void SetGamma(DoubleProperty value) {
        vjw = value;
    }
    public DoubleProperty Brightness() {
        return vjd;
    }
    public void SetBrightness(DoubleProperty value) {
        vjd = value;
    }
    public IntProperty Caption() {
        return vjn;
    }
    public void SetCaption(IntProperty value) {
        vjn = value;
    }
    /// <summary>
    /// Contrast reads vjc, made from Cad145, and WriteContent writes it as "145" right after
    /// Density's "140".
    /// </summary>
    public double Contrast() {
        return vjc.Value;
    }
    public void SetContrast(double value) {
        vjc.Value = value;
    }
    public BoolProperty EnableSmoothing() {
        return vju;
    }
    public void SetEnableSmoothing(BoolProperty value) {
        vju = value;
    }
    public DoubleProperty Saturation() {
        return viz;
    }
    public void SetSaturation(DoubleProperty value) {
        viz = value;
    }
    public DoubleProperty Hue() {
        return vjb;
    }
    public void SetHue(DoubleProperty value) {
        vjb = value;
    }
    /// <summary>
    /// Sharpness sits on viu (Cad040) and is the first value written after the opening "300" field.
    /// </summary>
    public double Sharpness() {
        return viu.Value;
    }
    public void SetSharpness(double value) {
        viu.Value = value;
    }
    public DoubleProperty Exposure() {
        return vix;
    }
    public void SetExposure(DoubleProperty value) {
        vix = value;
    }
    public double Threshold() {
        return viv.Value;
    }
    public void SetThreshold(double value) {
        viv.Value = value;
    }
    public double Density() {
        return viw.Value;
    }
    public void SetDensity(double value) {
        viw.Value = value;
    }
    public Vector3D Position() {
        return position;
    }
    public void SetPosition(Vector3D value) {
        position = value;
    }
    public Vector3D Dimensions() {
        return dimensions;
    }
    public void SetDimensions(Vector3D value) {
        dimensions = value;
    }
    public Vector3D Skew() {
        return skew;
    }
    public void SetSkew(Vector3D value) {
        skew = value;
    }
    public Vector3D Crop() {
        return crop;
    }
    public void SetCrop(Vector3D value) {
        crop = value;
    }
    /// <summary>
    /// Returns the nested writer that WriteContent calls directly, so changes made to it show up in
    /// the output.
    /// </summary>
    public ImageRecordWriter Details() {
        return details;
    }
    public void SetDetails(ImageRecordWriter value) {
        details = value;
    }
    public IntProperty Title() {
        return vji;
    }
    public void SetTitle(IntProperty value) {
        vji = value;
    }
    public IntProperty Description() {
        return vjl;
    }
    public void SetDescription(IntProperty value) {
        vjl = value;
    }
    public ShortProperty Quality() {
        return vjo;
    }
    public void SetQuality(ShortProperty value) {
        vjo = value;
    }
    public short Compression() {
        return vjt.Value;
    }
    public void SetCompression(short value) {
        vjt.Value = value;
    }
    public short Precision() {
        return vjv.Value;
    }
    public void SetPrecision(short value) {
        vjv.Value = value;
    }
    /// <summary>
    /// Emits the element as code and value pairs through the DocumentWriter, in a fixed order. Some
    /// fields go straight through WriteField. Others, handed over as whole column objects, go
    /// through WriteOptional, and three vector blocks depend on an IsSet check. Every call passes
    /// AutoCadVersion.NONE with 3 and 1.
    /// </summary>
    internal override void WriteContent(DocumentWriter writer, SelneNo.StreamContainer container) {
        // The opening "300" field carries a decoded string and comes before all other output. The
        // closing "301" field at the end uses a different decoded string.
        writer.WriteField(container, "300", StringDecoder.DecodeString(312964069), AutoCadVersion.NONE, 3, 1);
        // These scalar fields and the position components are written through WriteField from
        // plain values, with no check on whether they were ever set, so defaults are written too.
        writer.WriteField(container, "40", Sharpness(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "10", Position().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "20", Position().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "30", Position().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "41", Threshold(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "140", Density(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "145", Contrast(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "174", Compression(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "175", Precision(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "176", Align(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "177", Rotation(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "290", IsHidden(), AutoCadVersion.NONE, 3, 1);
        // From here on each column goes to WriteOptional as an object, not as a value. The order
        // of these calls sets the order of the fields written.
        writer.WriteOptional(container, Effect());
        // Dimensions, skew and crop each contribute their X binding, their Y binding and their
        // backing value, in that order, not three plain coordinates.
        writer.WriteOptional(container, Dimensions().GetXBinding());
        writer.WriteOptional(container, Dimensions().GetYBinding());
        writer.WriteOptional(container, Dimensions().GetBackingValue());
        writer.WriteOptional(container, Filter());
        writer.WriteOptional(container, Skew().GetXBinding());
        writer.WriteOptional(container, Skew().GetYBinding());
        writer.WriteOptional(container, Skew().GetBackingValue());
        writer.WriteOptional(container, Crop().GetXBinding());
        writer.WriteOptional(container, Crop().GetYBinding());
        writer.WriteOptional(container, Crop().GetBackingValue());
        writer.WriteOptional(container, Exposure());
        writer.WriteOptional(container, Tolerance());
        writer.WriteOptional(container, Weight2());
        writer.WriteOptional(container, Hue());
        writer.WriteOptional(container, Level2());
        writer.WriteOptional(container, Title());
        writer.WriteOptional(container, Quality());
        writer.WriteOptional(container, Direction());
        writer.WriteOptional(container, Description());
        writer.WriteOptional(container, Brightness());
        writer.WriteOptional(container, Caption());
        writer.WriteOptional(container, UseAlpha());
        writer.WriteOptional(container, UseClip());
        writer.WriteOptional(container, Thickness());
        writer.WriteOptional(container, EnableSmoothing());
        writer.WriteOptional(container, Saturation());
        writer.WriteOptional(container, Spacing2());
        writer.WriteOptional(container, EnableShadow());
        writer.WriteOptional(container, Gamma());
        writer.WriteOptional(container, EnableBlur());

        // Unlike its neighbours, EnableGlow goes through WriteField under "296" after a cast to
        // ValueDescriptorBase, matching its construction from Cad296.
        writer.WriteField(container, "296", (ValueDescriptorBase)EnableGlow(), AutoCadVersion.NONE, 3, 1);
        writer.WriteOptional(container, Header());
        // Only the X binding's IsSet decides the whole block. If Y or Z were set but X was not,
        // none of "14", "24" or "34" is written. If X is set, all three are written together.
        if (Origin().GetXBinding().IsSet) {
            writer.WriteField(container, "14", Origin().X, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, "24", Origin().Y, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, "34", Origin().Z, AutoCadVersion.NONE, 3, 1);
        }
        if (Offset2().GetXBinding().IsSet) {
            writer.WriteField(container, "15", Offset2().X, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, "25", Offset2().Y, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, "35", Offset2().Z, AutoCadVersion.NONE, 3, 1);
        }
        if (Scale2().GetXBinding().IsSet) {
            writer.WriteField(container, "16", Scale2().X, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, "26", Scale2().Y, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, "36", Scale2().Z, AutoCadVersion.NONE, 3, 1);
        }
        writer.WriteOptional(container, Opacity());
        writer.WriteOptional(container, Label2());
        // Each entry is written under the same code "47", so the count of "47" fields equals
        // Items().Count, and an empty list writes nothing.
        foreach (var item in Items()) {
            writer.WriteField(container, "47", (ValueDescriptorBase)item, AutoCadVersion.NONE, 3, 1);
        }
        // Padding, margin and bounds are written without any IsSet check, each as three fields
        // such as "110", "120" and "130". Their codes match the groups the constructor used for
        // them.
        writer.WriteField(container, "110", Padding().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "120", Padding().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "130", Padding().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "111", Margin().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "121", Margin().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "131", Margin().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "112", Bounds().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "122", Bounds().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, "132", Bounds().Z, AutoCadVersion.NONE, 3, 1);
        // IsVisible is written as "297" from vkg.Value, placed after the vectors and before the
        // nested block.
        writer.WriteField(container, "297", IsVisible(), AutoCadVersion.NONE, 3, 1);
        // The nested writer gets the same DocumentWriter and container, so its fields land inline
        // between "297" and the two flags.
        Details().WriteContent(writer, container);
        writer.WriteOptional(container, BaseFlag());
        writer.WriteOptional(container, ExtraFlag());
        // The closing field comes last so that the nested block and the flags stay inside the span
        // opened by "300".
        writer.WriteField(container, "301", StringDecoder.DecodeString(312678069), AutoCadVersion.NONE, 3, 1);
    }
}
