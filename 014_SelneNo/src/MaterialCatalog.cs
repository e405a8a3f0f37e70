/*
 * Holds one material record as 91 numbered fields: 85 single typed property objects, each built in
 * the constructor with a group code, and six lists of double-valued properties that start empty.
 * Callers read and replace these through matching Get/Set pairs, and no method here interprets,
 * converts or checks a value, so whatever a setter stores is exactly what the next getter returns.
 * The fields are the only state the methods share, and no getter or setter depends on another
 * having run first. Accept passes the whole object to a RecordVisitor, which then reads these
 * fields through the getters.
 */
using System.Collections.Generic;
using static ObjectType;
[Tag]
internal sealed partial class MaterialCatalog : EntityWithChildren
{
    /// <summary>
    /// Every numbered field gets a non-null starting value here, so a fresh catalog never returns
    /// null from a getter; only a Set call can put null into a field.
    /// </summary>
    public MaterialCatalog()
    {
        // The style reference is set first, but none of the assignments below read it or any other
        // field, so reordering them would not change the value any field receives.
        SetStyleRef(MATERIAL);
        // The field prefix always matches the value type: Text holds StringProperty, Image
        // ShortProperty, Sound DoubleProperty, Font IntProperty, Shape BoolProperty. Each property
        // object is built with its own group code, so TextBinding1 starts tied to Cad001 and
        // TextBinding2 to Cad002.
        TextBinding1 = new StringProperty(CadGroupCode.Cad001);
        TextBinding2 = new StringProperty(CadGroupCode.Cad002);
        // The short-valued fields take their codes from several ranges: this run uses Cad070 to
        // Cad079, later runs use Cad170 to Cad179 and Cad270 to Cad276.
        ImageBinding3 = new ShortProperty(CadGroupCode.Cad070);
        SoundBinding4 = new DoubleProperty(CadGroupCode.Cad040);
        FontBinding5 = new IntProperty(CadGroupCode.Cad090);
        ImageBinding6 = new ShortProperty(CadGroupCode.Cad071);
        SoundBinding7 = new DoubleProperty(CadGroupCode.Cad041);
        FontBinding8 = new IntProperty(CadGroupCode.Cad091);
        SoundBinding9 = new DoubleProperty(CadGroupCode.Cad042);
        ImageBinding10 = new ShortProperty(CadGroupCode.Cad072);
        TextBinding11 = new StringProperty(CadGroupCode.Cad003);
        ImageBinding12 = new ShortProperty(CadGroupCode.Cad073);
        ImageBinding13 = new ShortProperty(CadGroupCode.Cad074);
        ImageBinding14 = new ShortProperty(CadGroupCode.Cad075);
        // First of six lists (15, 26, 33, 41, 48, 56) built empty and with no group code; the
        // constructor adds no entries, so each starts with a Count of zero.
        SoundBindingList15 = new List<DoubleProperty>();
        SoundBinding16 = new DoubleProperty(CadGroupCode.Cad044);
        ImageBinding17 = new ShortProperty(CadGroupCode.Cad076);
        SoundBinding18 = new DoubleProperty(CadGroupCode.Cad045);
        FontBinding19 = new IntProperty(CadGroupCode.Cad092);
        SoundBinding20 = new DoubleProperty(CadGroupCode.Cad046);
        ImageBinding21 = new ShortProperty(CadGroupCode.Cad077);
        TextBinding22 = new StringProperty(CadGroupCode.Cad004);
        ImageBinding23 = new ShortProperty(CadGroupCode.Cad078);
        ImageBinding24 = new ShortProperty(CadGroupCode.Cad079);
        ImageBinding25 = new ShortProperty(CadGroupCode.Cad170);
        SoundBindingList26 = new List<DoubleProperty>();
        SoundBinding27 = new DoubleProperty(CadGroupCode.Cad048);
        ImageBinding28 = new ShortProperty(CadGroupCode.Cad171);
        TextBinding29 = new StringProperty(CadGroupCode.Cad006);
        ImageBinding30 = new ShortProperty(CadGroupCode.Cad172);
        ImageBinding31 = new ShortProperty(CadGroupCode.Cad173);
        ImageBinding32 = new ShortProperty(CadGroupCode.Cad174);
        SoundBindingList33 = new List<DoubleProperty>();
        // SoundBinding34 and SoundBinding35 take consecutive codes Cad140 and Cad141, the start of
        // the Cad14x run that continues with Cad143, Cad145, Cad146 and Cad148.
        SoundBinding34 = new DoubleProperty(CadGroupCode.Cad140);
        SoundBinding35 = new DoubleProperty(CadGroupCode.Cad141);
        ImageBinding36 = new ShortProperty(CadGroupCode.Cad175);
        TextBinding37 = new StringProperty(CadGroupCode.Cad007);
        ImageBinding38 = new ShortProperty(CadGroupCode.Cad176);
        ImageBinding39 = new ShortProperty(CadGroupCode.Cad177);
        ImageBinding40 = new ShortProperty(CadGroupCode.Cad178);
        SoundBindingList41 = new List<DoubleProperty>();
        SoundBinding42 = new DoubleProperty(CadGroupCode.Cad143);
        ImageBinding43 = new ShortProperty(CadGroupCode.Cad179);
        TextBinding44 = new StringProperty(CadGroupCode.Cad008);
        // Cad270 is also given to ImageBinding63 and ImageBinding85, so a group code does not
        // single out one field here; only the field itself tells these three apart.
        ImageBinding45 = new ShortProperty(CadGroupCode.Cad270);
        // Cad271 is shared with ImageBinding64 and with FontBinding78, which wraps it in an
        // IntProperty instead of a ShortProperty, so the same code appears under two value types
        // in this class.
        ImageBinding46 = new ShortProperty(CadGroupCode.Cad271);
        ImageBinding47 = new ShortProperty(CadGroupCode.Cad272);
        SoundBindingList48 = new List<DoubleProperty>();
        SoundBinding49 = new DoubleProperty(CadGroupCode.Cad145);
        SoundBinding50 = new DoubleProperty(CadGroupCode.Cad146);
        ImageBinding51 = new ShortProperty(CadGroupCode.Cad273);
        TextBinding52 = new StringProperty(CadGroupCode.Cad009);
        ImageBinding53 = new ShortProperty(CadGroupCode.Cad274);
        ImageBinding54 = new ShortProperty(CadGroupCode.Cad275);
        ImageBinding55 = new ShortProperty(CadGroupCode.Cad276);
        SoundBindingList56 = new List<DoubleProperty>();
        // SoundBinding57 to SoundBinding60 take Cad460 to Cad463 in order; the run then goes on
        // with Cad464, Cad465, Cad468 and Cad469 on later fields.
        SoundBinding57 = new DoubleProperty(CadGroupCode.Cad460);
        SoundBinding58 = new DoubleProperty(CadGroupCode.Cad461);
        SoundBinding59 = new DoubleProperty(CadGroupCode.Cad462);
        SoundBinding60 = new DoubleProperty(CadGroupCode.Cad463);
        // The four BoolProperty fields use Cad290 to Cad293 but not in field order: ShapeBinding61
        // gets Cad290, ShapeBinding73 Cad293, ShapeBinding77 Cad291 and ShapeBinding81 Cad292.
        ShapeBinding61 = new BoolProperty(CadGroupCode.Cad290);
        SoundBinding62 = new DoubleProperty(CadGroupCode.Cad464);
        ImageBinding63 = new ShortProperty(CadGroupCode.Cad270);
        ImageBinding64 = new ShortProperty(CadGroupCode.Cad271);
        SoundBinding65 = new DoubleProperty(CadGroupCode.Cad465);
        // SoundBinding66 reuses Cad042 from SoundBinding9, and the next five lines repeat the
        // codes of ImageBinding10, TextBinding11 and ImageBinding12 to 14 (Cad072, Cad003, Cad073
        // to Cad075). They are still separate objects, so setting one field never changes its
        // twin.
        SoundBinding66 = new DoubleProperty(CadGroupCode.Cad042);
        ImageBinding67 = new ShortProperty(CadGroupCode.Cad072);
        TextBinding68 = new StringProperty(CadGroupCode.Cad003);
        ImageBinding69 = new ShortProperty(CadGroupCode.Cad073);
        ImageBinding70 = new ShortProperty(CadGroupCode.Cad074);
        ImageBinding71 = new ShortProperty(CadGroupCode.Cad075);
        SoundBinding72 = new DoubleProperty(CadGroupCode.Cad043);
        ShapeBinding73 = new BoolProperty(CadGroupCode.Cad293);
        // ImageBinding74 and ImageBinding75 reuse Cad272 and Cad273, the codes already held by
        // ImageBinding47 and ImageBinding51.
        ImageBinding74 = new ShortProperty(CadGroupCode.Cad272);
        ImageBinding75 = new ShortProperty(CadGroupCode.Cad273);
        TextBinding76 = new StringProperty(CadGroupCode.Cad300);
        ShapeBinding77 = new BoolProperty(CadGroupCode.Cad291);
        FontBinding78 = new IntProperty(CadGroupCode.Cad271);
        SoundBinding79 = new DoubleProperty(CadGroupCode.Cad469);
        TextBinding80 = new StringProperty(CadGroupCode.Cad301);
        ShapeBinding81 = new BoolProperty(CadGroupCode.Cad292);
        FontBinding82 = new IntProperty(CadGroupCode.Cad062);
        FontBinding83 = new IntProperty(CadGroupCode.Cad420);
        TextBinding84 = new StringProperty(CadGroupCode.Cad430);
        ImageBinding85 = new ShortProperty(CadGroupCode.Cad270);
        SoundBinding86 = new DoubleProperty(CadGroupCode.Cad148);
        // FontBinding87 reuses Cad090, the same code FontBinding5 got at the top of the
        // constructor.
        FontBinding87 = new IntProperty(CadGroupCode.Cad090);
        SoundBinding88 = new DoubleProperty(CadGroupCode.Cad468);
        FontBinding89 = new IntProperty(CadGroupCode.Cad093);
        FontBinding90 = new IntProperty(CadGroupCode.Cad094);
        // Last assignment; fields 1 to 91 each receive exactly one value in this constructor.
        ImageBinding91 = new ShortProperty(CadGroupCode.Cad282);
    }
    /// <summary>
    /// Each Get method here returns its field directly, with no copy, default or lazy creation, so
    /// the result is whatever the constructor or the last Set call stored.
    /// </summary>
    public StringProperty GetTextBinding1()
    {
        return TextBinding1;
    }
    /// <summary>
    /// Replaces the whole StringProperty object without checking it. The Cad001 code chosen in the
    /// constructor belongs to the old object, so after this call the field carries whatever code
    /// the new object was built with, or null if null was passed.
    /// </summary>
    public void SetTextBinding1(StringProperty value)
    {
        TextBinding1 = value;
    }
    public StringProperty GetTextBinding2()
    {
        return TextBinding2;
    }
    public void SetTextBinding2(StringProperty value)
    {
        TextBinding2 = value;
    }
    /// <summary>
    /// ImageBinding3 is the first short-valued field; its getter and setter follow the same pattern
    /// as the text pair above.
    /// </summary>
    public ShortProperty GetImageBinding3()
    {
        return ImageBinding3;
    }
    public void SetImageBinding3(ShortProperty value)
    {
        ImageBinding3 = value;
    }
    public DoubleProperty GetSoundBinding4()
    {
        return SoundBinding4;
    }
    /// <summary>
    /// Like every setter here, there is no type-code check, so a DoubleProperty built with any code
    /// can be stored in SoundBinding4.
    /// </summary>
    public void SetSoundBinding4(DoubleProperty value)
    {
        SoundBinding4 = value;
    }
    public IntProperty GetFontBinding5()
    {
        return FontBinding5;
    }
    public void SetFontBinding5(IntProperty value)
    {
        FontBinding5 = value;
    }
    public ShortProperty GetImageBinding6()
    {
        return ImageBinding6;
    }
    public void SetImageBinding6(ShortProperty value)
    {
        ImageBinding6 = value;
    }
    public DoubleProperty GetSoundBinding7()
    {
        return SoundBinding7;
    }
    public void SetSoundBinding7(DoubleProperty value)
    {
        SoundBinding7 = value;
    }
    public IntProperty GetFontBinding8()
    {
        return FontBinding8;
    }
    /// <summary>
    /// FontBinding8 started on Cad091; one step on from FontBinding5 on Cad090, and FontBinding19
    /// continues the run with Cad092.
    /// </summary>
    public void SetFontBinding8(IntProperty value)
    {
        FontBinding8 = value;
    }
    public DoubleProperty GetSoundBinding9()
    {
        return SoundBinding9;
    }
    public void SetSoundBinding9(DoubleProperty value)
    {
        SoundBinding9 = value;
    }
    public ShortProperty GetImageBinding10()
    {
        return ImageBinding10;
    }
    public void SetImageBinding10(ShortProperty value)
    {
        ImageBinding10 = value;
    }
    public StringProperty GetTextBinding11()
    {
        return TextBinding11;
    }
    public void SetTextBinding11(StringProperty value)
    {
        TextBinding11 = value;
    }
    public ShortProperty GetImageBinding12()
    {
        return ImageBinding12;
    }
    public void SetImageBinding12(ShortProperty value)
    {
        ImageBinding12 = value;
    }
    public ShortProperty GetImageBinding13()
    {
        return ImageBinding13;
    }
    public void SetImageBinding13(ShortProperty value)
    {
        ImageBinding13 = value;
    }
    public ShortProperty GetImageBinding14()
    {
        return ImageBinding14;
    }
    public void SetImageBinding14(ShortProperty value)
    {
        ImageBinding14 = value;
    }
    /// <summary>
    /// Returns the list object itself, since List&lt;T&gt; is a reference type; adding or removing
    /// entries through the result changes this catalog's contents directly.
    /// </summary>
    public List<DoubleProperty> GetSoundBindingList15()
    {
        return SoundBindingList15;
    }
    /// <summary>
    /// Swaps in a different list. A caller still holding the old list no longer affects the
    /// catalog, and a null argument is stored as given, so later calls to GetSoundBindingList15
    /// return null.
    /// </summary>
    public void SetSoundBindingList15(List<DoubleProperty> value)
    {
        SoundBindingList15 = value;
    }
    public DoubleProperty GetSoundBinding16()
    {
        return SoundBinding16;
    }
    public void SetSoundBinding16(DoubleProperty value)
    {
        SoundBinding16 = value;
    }
    public ShortProperty GetImageBinding17()
    {
        return ImageBinding17;
    }
    public void SetImageBinding17(ShortProperty value)
    {
        ImageBinding17 = value;
    }
    public DoubleProperty GetSoundBinding18()
    {
        return SoundBinding18;
    }
    public void SetSoundBinding18(DoubleProperty value)
    {
        SoundBinding18 = value;
    }
    public IntProperty GetFontBinding19()
    {
        return FontBinding19;
    }
    public void SetFontBinding19(IntProperty value)
    {
        FontBinding19 = value;
    }
    public DoubleProperty GetSoundBinding20()
    {
        return SoundBinding20;
    }
    public void SetSoundBinding20(DoubleProperty value)
    {
        SoundBinding20 = value;
    }
    public ShortProperty GetImageBinding21()
    {
        return ImageBinding21;
    }
    public void SetImageBinding21(ShortProperty value)
    {
        ImageBinding21 = value;
    }
    public StringProperty GetTextBinding22()
    {
        return TextBinding22;
    }
    public void SetTextBinding22(StringProperty value)
    {
        TextBinding22 = value;
    }
    public ShortProperty GetImageBinding23()
    {
        return ImageBinding23;
    }
    public void SetImageBinding23(ShortProperty value)
    {
        ImageBinding23 = value;
    }
    public ShortProperty GetImageBinding24()
    {
        return ImageBinding24;
    }
    public void SetImageBinding24(ShortProperty value)
    {
        ImageBinding24 = value;
    }
    public ShortProperty GetImageBinding25()
    {
        return ImageBinding25;
    }
    public void SetImageBinding25(ShortProperty value)
    {
        ImageBinding25 = value;
    }
    /// <summary>
    /// Same sharing rule as SoundBindingList15: the caller gets the stored list, and changes to it
    /// are changes to the catalog.
    /// </summary>
    public List<DoubleProperty> GetSoundBindingList26()
    {
        return SoundBindingList26;
    }
    public void SetSoundBindingList26(List<DoubleProperty> value)
    {
        SoundBindingList26 = value;
    }
    public DoubleProperty GetSoundBinding27()
    {
        return SoundBinding27;
    }
    public void SetSoundBinding27(DoubleProperty value)
    {
        SoundBinding27 = value;
    }
    public ShortProperty GetImageBinding28()
    {
        return ImageBinding28;
    }
    public void SetImageBinding28(ShortProperty value)
    {
        ImageBinding28 = value;
    }
    public StringProperty GetTextBinding29()
    {
        return TextBinding29;
    }
    public void SetTextBinding29(StringProperty value)
    {
        TextBinding29 = value;
    }
    public ShortProperty GetImageBinding30()
    {
        return ImageBinding30;
    }
    public void SetImageBinding30(ShortProperty value)
    {
        ImageBinding30 = value;
    }
    public ShortProperty GetImageBinding31()
    {
        return ImageBinding31;
    }
    public void SetImageBinding31(ShortProperty value)
    {
        ImageBinding31 = value;
    }
    public ShortProperty GetImageBinding32()
    {
        return ImageBinding32;
    }
    public void SetImageBinding32(ShortProperty value)
    {
        ImageBinding32 = value;
    }
    /// <summary>
    /// Returns the stored third list; it holds no entries until some caller adds them through this
    /// reference.
    /// </summary>
    public List<DoubleProperty> GetSoundBindingList33()
    {
        return SoundBindingList33;
    }
    public void SetSoundBindingList33(List<DoubleProperty> value)
    {
        SoundBindingList33 = value;
    }
    public DoubleProperty GetSoundBinding34()
    {
        return SoundBinding34;
    }
    public void SetSoundBinding34(DoubleProperty value)
    {
        SoundBinding34 = value;
    }
    public DoubleProperty GetSoundBinding35()
    {
        return SoundBinding35;
    }
    public void SetSoundBinding35(DoubleProperty value)
    {
        SoundBinding35 = value;
    }
    public ShortProperty GetImageBinding36()
    {
        return ImageBinding36;
    }
    public void SetImageBinding36(ShortProperty value)
    {
        ImageBinding36 = value;
    }
    public StringProperty GetTextBinding37()
    {
        return TextBinding37;
    }
    public void SetTextBinding37(StringProperty value)
    {
        TextBinding37 = value;
    }
    public ShortProperty GetImageBinding38()
    {
        return ImageBinding38;
    }
    public void SetImageBinding38(ShortProperty value)
    {
        ImageBinding38 = value;
    }
    public ShortProperty GetImageBinding39()
    {
        return ImageBinding39;
    }
    public void SetImageBinding39(ShortProperty value)
    {
        ImageBinding39 = value;
    }
    public ShortProperty GetImageBinding40()
    {
        return ImageBinding40;
    }
    public void SetImageBinding40(ShortProperty value)
    {
        ImageBinding40 = value;
    }
    /// <summary>
    /// The fourth list follows the same pattern: no copy, so the caller edits the catalog's own
    /// list.
    /// </summary>
    public List<DoubleProperty> GetSoundBindingList41()
    {
        return SoundBindingList41;
    }
    public void SetSoundBindingList41(List<DoubleProperty> value)
    {
        SoundBindingList41 = value;
    }
    public DoubleProperty GetSoundBinding42()
    {
        return SoundBinding42;
    }
    public void SetSoundBinding42(DoubleProperty value)
    {
        SoundBinding42 = value;
    }
    public ShortProperty GetImageBinding43()
    {
        return ImageBinding43;
    }
    public void SetImageBinding43(ShortProperty value)
    {
        ImageBinding43 = value;
    }
    public StringProperty GetTextBinding44()
    {
        return TextBinding44;
    }
    public void SetTextBinding44(StringProperty value)
    {
        TextBinding44 = value;
    }
    public ShortProperty GetImageBinding45()
    {
        return ImageBinding45;
    }
    public void SetImageBinding45(ShortProperty value)
    {
        ImageBinding45 = value;
    }
    public ShortProperty GetImageBinding46()
    {
        return ImageBinding46;
    }
    public void SetImageBinding46(ShortProperty value)
    {
        ImageBinding46 = value;
    }
    public ShortProperty GetImageBinding47()
    {
        return ImageBinding47;
    }
    public void SetImageBinding47(ShortProperty value)
    {
        ImageBinding47 = value;
    }
    /// <summary>
    /// Returns the fifth list unchanged; the catalog itself never adds to or clears it.
    /// </summary>
    public List<DoubleProperty> GetSoundBindingList48()
    {
        return SoundBindingList48;
    }
    public void SetSoundBindingList48(List<DoubleProperty> value)
    {
        SoundBindingList48 = value;
    }
    public DoubleProperty GetSoundBinding49()
    {
        return SoundBinding49;
    }
    public void SetSoundBinding49(DoubleProperty value)
    {
        SoundBinding49 = value;
    }
    public DoubleProperty GetSoundBinding50()
    {
        return SoundBinding50;
    }
    public void SetSoundBinding50(DoubleProperty value)
    {
        SoundBinding50 = value;
    }
    public ShortProperty GetImageBinding51()
    {
        return ImageBinding51;
    }
    public void SetImageBinding51(ShortProperty value)
    {
        ImageBinding51 = value;
    }
    public StringProperty GetTextBinding52()
    {
        return TextBinding52;
    }
    public void SetTextBinding52(StringProperty value)
    {
        TextBinding52 = value;
    }
    public ShortProperty GetImageBinding53()
    {
        return ImageBinding53;
    }
    public void SetImageBinding53(ShortProperty value)
    {
        ImageBinding53 = value;
    }
    public ShortProperty GetImageBinding54()
    {
        return ImageBinding54;
    }
    public void SetImageBinding54(ShortProperty value)
    {
        ImageBinding54 = value;
    }
    public ShortProperty GetImageBinding55()
    {
        return ImageBinding55;
    }
    public void SetImageBinding55(ShortProperty value)
    {
        ImageBinding55 = value;
    }
    /// <summary>
    /// Sixth and last list field; its contents come only from callers adding entries through this
    /// getter or from a list passed to the setter.
    /// </summary>
    public List<DoubleProperty> GetSoundBindingList56()
    {
        return SoundBindingList56;
    }
    public void SetSoundBindingList56(List<DoubleProperty> value)
    {
        SoundBindingList56 = value;
    }
    public DoubleProperty GetSoundBinding57()
    {
        return SoundBinding57;
    }
    public void SetSoundBinding57(DoubleProperty value)
    {
        SoundBinding57 = value;
    }
    public DoubleProperty GetSoundBinding58()
    {
        return SoundBinding58;
    }
    public void SetSoundBinding58(DoubleProperty value)
    {
        SoundBinding58 = value;
    }
    public DoubleProperty GetSoundBinding59()
    {
        return SoundBinding59;
    }
    public void SetSoundBinding59(DoubleProperty value)
    {
        SoundBinding59 = value;
    }
    public DoubleProperty GetSoundBinding60()
    {
        return SoundBinding60;
    }
    public void SetSoundBinding60(DoubleProperty value)
    {
        SoundBinding60 = value;
    }
    /// <summary>
    /// ShapeBinding61 is the first boolean field; only four fields use BoolProperty.
    /// </summary>
    public BoolProperty GetShapeBinding61()
    {
        return ShapeBinding61;
    }
    public void SetShapeBinding61(BoolProperty value)
    {
        ShapeBinding61 = value;
    }
    public DoubleProperty GetSoundBinding62()
    {
        return SoundBinding62;
    }
    public void SetSoundBinding62(DoubleProperty value)
    {
        SoundBinding62 = value;
    }
    /// <summary>
    /// ImageBinding63 shares Cad270 with ImageBinding45 and ImageBinding85, yet each getter returns
    /// its own field, so callers must pick the field rather than rely on the code.
    /// </summary>
    public ShortProperty GetImageBinding63()
    {
        return ImageBinding63;
    }
    public void SetImageBinding63(ShortProperty value)
    {
        ImageBinding63 = value;
    }
    public ShortProperty GetImageBinding64()
    {
        return ImageBinding64;
    }
    public void SetImageBinding64(ShortProperty value)
    {
        ImageBinding64 = value;
    }
    public DoubleProperty GetSoundBinding65()
    {
        return SoundBinding65;
    }
    public void SetSoundBinding65(DoubleProperty value)
    {
        SoundBinding65 = value;
    }
    public DoubleProperty GetSoundBinding66()
    {
        return SoundBinding66;
    }
    public void SetSoundBinding66(DoubleProperty value)
    {
        SoundBinding66 = value;
    }
    /// <summary>
    /// ImageBinding67 mirrors ImageBinding10 in code only; the two getters return different
    /// objects.
    /// </summary>
    public ShortProperty GetImageBinding67()
    {
        return ImageBinding67;
    }
    public void SetImageBinding67(ShortProperty value)
    {
        ImageBinding67 = value;
    }
    public StringProperty GetTextBinding68()
    {
        return TextBinding68;
    }
    public void SetTextBinding68(StringProperty value)
    {
        TextBinding68 = value;
    }
    public ShortProperty GetImageBinding69()
    {
        return ImageBinding69;
    }
    public void SetImageBinding69(ShortProperty value)
    {
        ImageBinding69 = value;
    }
    public ShortProperty GetImageBinding70()
    {
        return ImageBinding70;
    }
    public void SetImageBinding70(ShortProperty value)
    {
        ImageBinding70 = value;
    }
    public ShortProperty GetImageBinding71()
    {
        return ImageBinding71;
    }
    public void SetImageBinding71(ShortProperty value)
    {
        ImageBinding71 = value;
    }
    public DoubleProperty GetSoundBinding72()
    {
        return SoundBinding72;
    }
    public void SetSoundBinding72(DoubleProperty value)
    {
        SoundBinding72 = value;
    }
    public BoolProperty GetShapeBinding73()
    {
        return ShapeBinding73;
    }
    public void SetShapeBinding73(BoolProperty value)
    {
        ShapeBinding73 = value;
    }
    public ShortProperty GetImageBinding74()
    {
        return ImageBinding74;
    }
    public void SetImageBinding74(ShortProperty value)
    {
        ImageBinding74 = value;
    }
    public ShortProperty GetImageBinding75()
    {
        return ImageBinding75;
    }
    public void SetImageBinding75(ShortProperty value)
    {
        ImageBinding75 = value;
    }
    public StringProperty GetTextBinding76()
    {
        return TextBinding76;
    }
    public void SetTextBinding76(StringProperty value)
    {
        TextBinding76 = value;
    }
    public BoolProperty GetShapeBinding77()
    {
        return ShapeBinding77;
    }
    public void SetShapeBinding77(BoolProperty value)
    {
        ShapeBinding77 = value;
    }
    /// <summary>
    /// FontBinding78 is the one IntProperty whose code, Cad271, also appears on ShortProperty
    /// fields; a caller reading it gets an IntProperty regardless.
    /// </summary>
    public IntProperty GetFontBinding78()
    {
        return FontBinding78;
    }
    public void SetFontBinding78(IntProperty value)
    {
        FontBinding78 = value;
    }
    public DoubleProperty GetSoundBinding79()
    {
        return SoundBinding79;
    }
    public void SetSoundBinding79(DoubleProperty value)
    {
        SoundBinding79 = value;
    }
    public StringProperty GetTextBinding80()
    {
        return TextBinding80;
    }
    public void SetTextBinding80(StringProperty value)
    {
        TextBinding80 = value;
    }
    public BoolProperty GetShapeBinding81()
    {
        return ShapeBinding81;
    }
    public void SetShapeBinding81(BoolProperty value)
    {
        ShapeBinding81 = value;
    }
    public IntProperty GetFontBinding82()
    {
        return FontBinding82;
    }
    public void SetFontBinding82(IntProperty value)
    {
        FontBinding82 = value;
    }
    /// <summary>
    /// FontBinding83 started on Cad420, outside the Cad09x run used by most other int fields, as
    /// does FontBinding82 on Cad062.
    /// </summary>
    public IntProperty GetFontBinding83()
    {
        return FontBinding83;
    }
    public void SetFontBinding83(IntProperty value)
    {
        FontBinding83 = value;
    }
    /// <summary>
    /// TextBinding84 started on Cad430; together with TextBinding76 and TextBinding80 (Cad300,
    /// Cad301) it is one of the three text fields whose codes fall outside Cad001 to Cad009.
    /// </summary>
    public StringProperty GetTextBinding84()
    {
        return TextBinding84;
    }
    public void SetTextBinding84(StringProperty value)
    {
        TextBinding84 = value;
    }
    public ShortProperty GetImageBinding85()
    {
        return ImageBinding85;
    }
    public void SetImageBinding85(ShortProperty value)
    {
        ImageBinding85 = value;
    }
    public DoubleProperty GetSoundBinding86()
    {
        return SoundBinding86;
    }
    public void SetSoundBinding86(DoubleProperty value)
    {
        SoundBinding86 = value;
    }
    public IntProperty GetFontBinding87()
    {
        return FontBinding87;
    }
    public void SetFontBinding87(IntProperty value)
    {
        FontBinding87 = value;
    }
    public DoubleProperty GetSoundBinding88()
    {
        return SoundBinding88;
    }
    public void SetSoundBinding88(DoubleProperty value)
    {
        SoundBinding88 = value;
    }
    public IntProperty GetFontBinding89()
    {
        return FontBinding89;
    }
    public void SetFontBinding89(IntProperty value)
    {
        FontBinding89 = value;
    }
    public IntProperty GetFontBinding90()
    {
        return FontBinding90;
    }
    public void SetFontBinding90(IntProperty value)
    {
        FontBinding90 = value;
    }
    /// <summary>
    /// ImageBinding91 is the last field and the only one on Cad282.
    /// </summary>
    public ShortProperty GetImageBinding91()
    {
        return ImageBinding91;
    }
    public void SetImageBinding91(ShortProperty value)
    {
        ImageBinding91 = value;
    }
    /// <summary>
    /// Passes this object to the visitor's VisitRecord107 method typed as MaterialCatalog, so the
    /// visitor gets the concrete type without a cast; what is done with the fields, and in what
    /// order, is decided entirely by the visitor.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord107(this);
    }
}
