/// <summary>
/// Holds 141 lazily created Pen4 objects, one per static field, each built from its own Color2
/// factory call the first time its getter runs. Every GetCachedItem getter checks its field for
/// null. If it is null, the getter builds a Pen4 from the matching Color2 method, calls
/// SetInitialized(false) on it and stores it, so later calls get back that same object. The getters
/// share no state and touch only their own field, so they can be called in any order. Because one
/// object is shared, a change a caller makes to a pen is seen by every later caller of that getter.
/// </summary>
internal sealed class ItemCache
{
    /// <summary>
    /// Each field starts null and is filled only by the getter with the same number; no code in
    /// this class reassigns or clears it afterwards.
    /// </summary>
    private static Pen4 item1;
    private static Pen4 item2;
    private static Pen4 item3;
    private static Pen4 item4;
    private static Pen4 item5;
    private static Pen4 item6;
    private static Pen4 item7;
    private static Pen4 item8;
    private static Pen4 item9;
    private static Pen4 item10;
    private static Pen4 item11;
    private static Pen4 item12;
    private static Pen4 item13;
    private static Pen4 item14;
    private static Pen4 item15;
    private static Pen4 item16;
    private static Pen4 item17;
    private static Pen4 item18;
    private static Pen4 item19;
    private static Pen4 item20;
    private static Pen4 item21;
    private static Pen4 item22;
    private static Pen4 item23;
    private static Pen4 item24;
    private static Pen4 item25;
    private static Pen4 item26;
    private static Pen4 item27;
    private static Pen4 item28;
    private static Pen4 item29;
    private static Pen4 item30;
    private static Pen4 item31;
    private static Pen4 item32;
    private static Pen4 item33;
    private static Pen4 item34;
    private static Pen4 item35;
    private static Pen4 item36;
    private static Pen4 item37;
    private static Pen4 item38;
    private static Pen4 item39;
    private static Pen4 item40;
    private static Pen4 item41;
    private static Pen4 item42;
    private static Pen4 item43;
    private static Pen4 item44;
    private static Pen4 item45;
    private static Pen4 item46;
    private static Pen4 item47;
    private static Pen4 item48;
    private static Pen4 item49;
    private static Pen4 item50;
    private static Pen4 item51;
    private static Pen4 item52;
    private static Pen4 item53;
    private static Pen4 item54;
    private static Pen4 item55;
    private static Pen4 item56;
    private static Pen4 item57;
    private static Pen4 item58;
    private static Pen4 item59;
    private static Pen4 item60;
    private static Pen4 item61;
    private static Pen4 item62;
    private static Pen4 item63;
    private static Pen4 item64;
    private static Pen4 item65;
    private static Pen4 item66;
    private static Pen4 item67;
    private static Pen4 item68;
    private static Pen4 item69;
    private static Pen4 item70;
    private static Pen4 item71;
    private static Pen4 item72;
    private static Pen4 item73;
    private static Pen4 item74;
    private static Pen4 item75;
    private static Pen4 item76;
    private static Pen4 item77;
    private static Pen4 item78;
    private static Pen4 item79;
    private static Pen4 item80;
    private static Pen4 item81;
    private static Pen4 item82;
    private static Pen4 item83;
    private static Pen4 item84;
    private static Pen4 item85;
    private static Pen4 item86;
    private static Pen4 item87;
    private static Pen4 item88;
    private static Pen4 item89;
    private static Pen4 item90;
    private static Pen4 item91;
    private static Pen4 item92;
    private static Pen4 item93;
    private static Pen4 item94;
    private static Pen4 item95;
    private static Pen4 item96;
    private static Pen4 item97;
    private static Pen4 item98;
    private static Pen4 item99;
    private static Pen4 item100;
    private static Pen4 item101;
    private static Pen4 item102;
    private static Pen4 item103;
    private static Pen4 item104;
    private static Pen4 item105;
    private static Pen4 item106;
    private static Pen4 item107;
    private static Pen4 item108;
    private static Pen4 item109;
    private static Pen4 item110;
    private static Pen4 item111;
    private static Pen4 item112;
    private static Pen4 item113;
    private static Pen4 item114;
    private static Pen4 item115;
    private static Pen4 item116;
    private static Pen4 item117;
    private static Pen4 item118;
    private static Pen4 item119;
    private static Pen4 item120;
    private static Pen4 item121;
    private static Pen4 item122;
    private static Pen4 item123;
    private static Pen4 item124;
    private static Pen4 item125;
    private static Pen4 item126;
    private static Pen4 item127;
    private static Pen4 item128;
    private static Pen4 item129;
    private static Pen4 item130;
    private static Pen4 item131;
    private static Pen4 item132;
    private static Pen4 item133;
    private static Pen4 item134;
    private static Pen4 item135;
    private static Pen4 item136;
    private static Pen4 item137;
    private static Pen4 item138;
    private static Pen4 item139;
    private static Pen4 item140;
    private static Pen4 item141;

    /// <summary>
    /// Returns the pen built from Color2.fghj and creates it only on the first call.
    /// </summary>
    public static Pen4 GetCachedItem1()
    {
        // The field is null only until the first call assigns it, because nothing here sets it
        // back to null.
        if (item1 == null)
        {
            // The Color2 factory is called only on this path, so later calls reuse the pen and do
            // not read Color2 again.
            item1 = new Pen4(Color2.fghj());
            // The flag is set once at creation and this class never touches it again; a caller
            // that changes it affects every later caller of this getter.
            item1.SetInitialized(false);
        }

        // Every call after the first returns this same object, so results of this getter compare
        // equal by reference.
        return item1;
    }

    /// <summary>
    /// Lazily builds item2 from Color2.fghk; later calls get the same pen.
    /// </summary>
    public static Pen4 GetCachedItem2()
    {
        if (item2 == null)
        {
            item2 = new Pen4(Color2.fghk());
            item2.SetInitialized(false);
        }

        return item2;
    }

    /// <summary>
    /// Same lazy pattern as GetCachedItem1, using Color2.fghl for item3.
    /// </summary>
    public static Pen4 GetCachedItem3()
    {
        if (item3 == null)
        {
            item3 = new Pen4(Color2.fghl());
            item3.SetInitialized(false);
        }

        return item3;
    }

    /// <summary>
    /// Creates item4 from Color2.fghm on first use and caches it.
    /// </summary>
    public static Pen4 GetCachedItem4()
    {
        if (item4 == null)
        {
            item4 = new Pen4(Color2.fghm());
            item4.SetInitialized(false);
        }

        return item4;
    }

    /// <summary>
    /// Returns the cached pen for Color2.fghn and builds item5 if it is still null.
    /// </summary>
    public static Pen4 GetCachedItem5()
    {
        if (item5 == null)
        {
            item5 = new Pen4(Color2.fghn());
            item5.SetInitialized(false);
        }

        return item5;
    }

    /// <summary>
    /// The first call wraps Color2.fgho in a Pen4 that is stored in item6.
    /// </summary>
    public static Pen4 GetCachedItem6()
    {
        if (item6 == null)
        {
            item6 = new Pen4(Color2.fgho());
            item6.SetInitialized(false);
        }

        return item6;
    }

    /// <summary>
    /// Caches a Pen4 of Color2.fghp in item7 and returns it.
    /// </summary>
    public static Pen4 GetCachedItem7()
    {
        if (item7 == null)
        {
            item7 = new Pen4(Color2.fghp());
            item7.SetInitialized(false);
        }

        return item7;
    }

    /// <summary>
    /// Builds item8 from Color2.fghq once; later calls skip construction.
    /// </summary>
    public static Pen4 GetCachedItem8()
    {
        if (item8 == null)
        {
            item8 = new Pen4(Color2.fghq());
            item8.SetInitialized(false);
        }

        return item8;
    }

    /// <summary>
    /// Returns item9, the shared pen made from Color2.fghr.
    /// </summary>
    public static Pen4 GetCachedItem9()
    {
        if (item9 == null)
        {
            item9 = new Pen4(Color2.fghr());
            item9.SetInitialized(false);
        }

        return item9;
    }

    /// <summary>
    /// Lazily fills item10 from Color2.fghs and applies SetInitialized(false).
    /// </summary>
    public static Pen4 GetCachedItem10()
    {
        if (item10 == null)
        {
            item10 = new Pen4(Color2.fghs());
            item10.SetInitialized(false);
        }

        return item10;
    }

    /// <summary>
    /// Creates item11 from Color2.fght on first request, then reuses it.
    /// </summary>
    public static Pen4 GetCachedItem11()
    {
        if (item11 == null)
        {
            item11 = new Pen4(Color2.fght());
            item11.SetInitialized(false);
        }

        return item11;
    }

    /// <summary>
    /// Single shared pen for Color2.fghu, held in item12.
    /// </summary>
    public static Pen4 GetCachedItem12()
    {
        if (item12 == null)
        {
            item12 = new Pen4(Color2.fghu());
            item12.SetInitialized(false);
        }

        return item12;
    }

    /// <summary>
    /// Builds item13 from Color2.fghv only while the field is null.
    /// </summary>
    public static Pen4 GetCachedItem13()
    {
        if (item13 == null)
        {
            item13 = new Pen4(Color2.fghv());
            item13.SetInitialized(false);
        }

        return item13;
    }

    /// <summary>
    /// Returns item14 and creates it from Color2.fghw the first time.
    /// </summary>
    public static Pen4 GetCachedItem14()
    {
        if (item14 == null)
        {
            item14 = new Pen4(Color2.fghw());
            item14.SetInitialized(false);
        }

        return item14;
    }

    /// <summary>
    /// Lazily caches the Pen4 for Color2.fghx in item15.
    /// </summary>
    public static Pen4 GetCachedItem15()
    {
        if (item15 == null)
        {
            item15 = new Pen4(Color2.fghx());
            item15.SetInitialized(false);
        }

        return item15;
    }

    /// <summary>
    /// The first call constructs item16 from Color2.fghy; later calls return it unchanged.
    /// </summary>
    public static Pen4 GetCachedItem16()
    {
        if (item16 == null)
        {
            item16 = new Pen4(Color2.fghy());
            item16.SetInitialized(false);
        }

        return item16;
    }

    /// <summary>
    /// Returns the one Pen4 built from Color2.fghz, stored in item17.
    /// </summary>
    public static Pen4 GetCachedItem17()
    {
        if (item17 == null)
        {
            item17 = new Pen4(Color2.fghz());
            item17.SetInitialized(false);
        }

        return item17;
    }

    /// <summary>
    /// Creates item18 from Color2.fgia when it is first needed.
    /// </summary>
    public static Pen4 GetCachedItem18()
    {
        if (item18 == null)
        {
            item18 = new Pen4(Color2.fgia());
            item18.SetInitialized(false);
        }

        return item18;
    }

    /// <summary>
    /// Caches the pen for Color2.fgib in item19 after one construction.
    /// </summary>
    public static Pen4 GetCachedItem19()
    {
        if (item19 == null)
        {
            item19 = new Pen4(Color2.fgib());
            item19.SetInitialized(false);
        }

        return item19;
    }

    /// <summary>
    /// Lazily builds item20 from Color2.fgic and returns that instance.
    /// </summary>
    public static Pen4 GetCachedItem20()
    {
        if (item20 == null)
        {
            item20 = new Pen4(Color2.fgic());
            item20.SetInitialized(false);
        }

        return item20;
    }

    /// <summary>
    /// Returns item21, made once from Color2.fgid.
    /// </summary>
    public static Pen4 GetCachedItem21()
    {
        if (item21 == null)
        {
            item21 = new Pen4(Color2.fgid());
            item21.SetInitialized(false);
        }

        return item21;
    }

    /// <summary>
    /// Builds item22 from Color2.fgie on the first call only.
    /// </summary>
    public static Pen4 GetCachedItem22()
    {
        if (item22 == null)
        {
            item22 = new Pen4(Color2.fgie());
            item22.SetInitialized(false);
        }

        return item22;
    }

    /// <summary>
    /// Shared pen for Color2.fgif, created lazily in item23.
    /// </summary>
    public static Pen4 GetCachedItem23()
    {
        if (item23 == null)
        {
            item23 = new Pen4(Color2.fgif());
            item23.SetInitialized(false);
        }

        return item23;
    }

    /// <summary>
    /// Creates item24 from Color2.fgig if it is absent and returns it.
    /// </summary>
    public static Pen4 GetCachedItem24()
    {
        if (item24 == null)
        {
            item24 = new Pen4(Color2.fgig());
            item24.SetInitialized(false);
        }

        return item24;
    }

    /// <summary>
    /// Returns the cached item25 and builds it from Color2.fgih first if needed.
    /// </summary>
    public static Pen4 GetCachedItem25()
    {
        if (item25 == null)
        {
            item25 = new Pen4(Color2.fgih());
            item25.SetInitialized(false);
        }

        return item25;
    }

    /// <summary>
    /// Lazily wraps Color2.fgii in a Pen4 kept in item26.
    /// </summary>
    public static Pen4 GetCachedItem26()
    {
        if (item26 == null)
        {
            item26 = new Pen4(Color2.fgii());
            item26.SetInitialized(false);
        }

        return item26;
    }

    /// <summary>
    /// Builds item27 from Color2.fgij once and reuses it afterwards.
    /// </summary>
    public static Pen4 GetCachedItem27()
    {
        if (item27 == null)
        {
            item27 = new Pen4(Color2.fgij());
            item27.SetInitialized(false);
        }

        return item27;
    }

    /// <summary>
    /// Returns item28, created on first use from Color2.fgik.
    /// </summary>
    public static Pen4 GetCachedItem28()
    {
        if (item28 == null)
        {
            item28 = new Pen4(Color2.fgik());
            item28.SetInitialized(false);
        }

        return item28;
    }

    /// <summary>
    /// Caches the Color2.fgil pen in item29.
    /// </summary>
    public static Pen4 GetCachedItem29()
    {
        if (item29 == null)
        {
            item29 = new Pen4(Color2.fgil());
            item29.SetInitialized(false);
        }

        return item29;
    }

    /// <summary>
    /// The first request builds item30 from Color2.fgim.
    /// </summary>
    public static Pen4 GetCachedItem30()
    {
        if (item30 == null)
        {
            item30 = new Pen4(Color2.fgim());
            item30.SetInitialized(false);
        }

        return item30;
    }

    /// <summary>
    /// Lazily creates item31 from Color2.fgin and returns the same object every time.
    /// </summary>
    public static Pen4 GetCachedItem31()
    {
        if (item31 == null)
        {
            item31 = new Pen4(Color2.fgin());
            item31.SetInitialized(false);
        }

        return item31;
    }

    /// <summary>
    /// Returns the single pen for Color2.fgio held in item32.
    /// </summary>
    public static Pen4 GetCachedItem32()
    {
        if (item32 == null)
        {
            item32 = new Pen4(Color2.fgio());
            item32.SetInitialized(false);
        }

        return item32;
    }

    /// <summary>
    /// Builds item33 from Color2.fgip the first time through.
    /// </summary>
    public static Pen4 GetCachedItem33()
    {
        if (item33 == null)
        {
            item33 = new Pen4(Color2.fgip());
            item33.SetInitialized(false);
        }

        return item33;
    }

    /// <summary>
    /// Creates and caches item34 from Color2.fgiq.
    /// </summary>
    public static Pen4 GetCachedItem34()
    {
        if (item34 == null)
        {
            item34 = new Pen4(Color2.fgiq());
            item34.SetInitialized(false);
        }

        return item34;
    }

    /// <summary>
    /// Returns item35 and constructs it from Color2.fgir only when null.
    /// </summary>
    public static Pen4 GetCachedItem35()
    {
        if (item35 == null)
        {
            item35 = new Pen4(Color2.fgir());
            item35.SetInitialized(false);
        }

        return item35;
    }

    /// <summary>
    /// Lazily builds the Color2.fgis pen into item36.
    /// </summary>
    public static Pen4 GetCachedItem36()
    {
        if (item36 == null)
        {
            item36 = new Pen4(Color2.fgis());
            item36.SetInitialized(false);
        }

        return item36;
    }

    /// <summary>
    /// Shared pen for Color2.fgit, created once in item37.
    /// </summary>
    public static Pen4 GetCachedItem37()
    {
        if (item37 == null)
        {
            item37 = new Pen4(Color2.fgit());
            item37.SetInitialized(false);
        }

        return item37;
    }

    /// <summary>
    /// Builds item38 from Color2.fgiu on first call.
    /// </summary>
    public static Pen4 GetCachedItem38()
    {
        if (item38 == null)
        {
            item38 = new Pen4(Color2.fgiu());
            item38.SetInitialized(false);
        }

        return item38;
    }

    /// <summary>
    /// Returns item39, made lazily from Color2.fgiv.
    /// </summary>
    public static Pen4 GetCachedItem39()
    {
        if (item39 == null)
        {
            item39 = new Pen4(Color2.fgiv());
            item39.SetInitialized(false);
        }

        return item39;
    }

    /// <summary>
    /// Creates item40 from Color2.fgiw when first asked for it.
    /// </summary>
    public static Pen4 GetCachedItem40()
    {
        if (item40 == null)
        {
            item40 = new Pen4(Color2.fgiw());
            item40.SetInitialized(false);
        }

        return item40;
    }

    /// <summary>
    /// Caches the pen for Color2.fgix in item41.
    /// </summary>
    public static Pen4 GetCachedItem41()
    {
        if (item41 == null)
        {
            item41 = new Pen4(Color2.fgix());
            item41.SetInitialized(false);
        }

        return item41;
    }

    /// <summary>
    /// Lazily fills item42 from Color2.fgiy.
    /// </summary>
    public static Pen4 GetCachedItem42()
    {
        if (item42 == null)
        {
            item42 = new Pen4(Color2.fgiy());
            item42.SetInitialized(false);
        }

        return item42;
    }

    /// <summary>
    /// Returns the one pen built from Color2.fgiz, kept in item43.
    /// </summary>
    public static Pen4 GetCachedItem43()
    {
        if (item43 == null)
        {
            item43 = new Pen4(Color2.fgiz());
            item43.SetInitialized(false);
        }

        return item43;
    }

    /// <summary>
    /// Builds item44 from Color2.fgja once, then reuses it.
    /// </summary>
    public static Pen4 GetCachedItem44()
    {
        if (item44 == null)
        {
            item44 = new Pen4(Color2.fgja());
            item44.SetInitialized(false);
        }

        return item44;
    }

    /// <summary>
    /// Creates item45 from Color2.fgjb on first use.
    /// </summary>
    public static Pen4 GetCachedItem45()
    {
        if (item45 == null)
        {
            item45 = new Pen4(Color2.fgjb());
            item45.SetInitialized(false);
        }

        return item45;
    }

    /// <summary>
    /// Returns item46, the cached pen of Color2.fgjc.
    /// </summary>
    public static Pen4 GetCachedItem46()
    {
        if (item46 == null)
        {
            item46 = new Pen4(Color2.fgjc());
            item46.SetInitialized(false);
        }

        return item46;
    }

    /// <summary>
    /// Lazily constructs item47 from Color2.fgjd.
    /// </summary>
    public static Pen4 GetCachedItem47()
    {
        if (item47 == null)
        {
            item47 = new Pen4(Color2.fgjd());
            item47.SetInitialized(false);
        }

        return item47;
    }

    /// <summary>
    /// Builds item48 from Color2.fgje only while the field is empty.
    /// </summary>
    public static Pen4 GetCachedItem48()
    {
        if (item48 == null)
        {
            item48 = new Pen4(Color2.fgje());
            item48.SetInitialized(false);
        }

        return item48;
    }

    /// <summary>
    /// Caches a Pen4 of Color2.fgjf in item49.
    /// </summary>
    public static Pen4 GetCachedItem49()
    {
        if (item49 == null)
        {
            item49 = new Pen4(Color2.fgjf());
            item49.SetInitialized(false);
        }

        return item49;
    }

    /// <summary>
    /// Returns item50 and builds it from Color2.fgjg the first time.
    /// </summary>
    public static Pen4 GetCachedItem50()
    {
        if (item50 == null)
        {
            item50 = new Pen4(Color2.fgjg());
            item50.SetInitialized(false);
        }

        return item50;
    }

    /// <summary>
    /// Lazily creates the Color2.fgjh pen in item51.
    /// </summary>
    public static Pen4 GetCachedItem51()
    {
        if (item51 == null)
        {
            item51 = new Pen4(Color2.fgjh());
            item51.SetInitialized(false);
        }

        return item51;
    }

    /// <summary>
    /// Single shared pen for Color2.fgji, stored in item52.
    /// </summary>
    public static Pen4 GetCachedItem52()
    {
        if (item52 == null)
        {
            item52 = new Pen4(Color2.fgji());
            item52.SetInitialized(false);
        }

        return item52;
    }

    /// <summary>
    /// Builds item53 from Color2.fgjj on first request.
    /// </summary>
    public static Pen4 GetCachedItem53()
    {
        if (item53 == null)
        {
            item53 = new Pen4(Color2.fgjj());
            item53.SetInitialized(false);
        }

        return item53;
    }

    /// <summary>
    /// Returns the cached item54 made from Color2.fgjk.
    /// </summary>
    public static Pen4 GetCachedItem54()
    {
        if (item54 == null)
        {
            item54 = new Pen4(Color2.fgjk());
            item54.SetInitialized(false);
        }

        return item54;
    }

    /// <summary>
    /// Creates item55 from Color2.fgjl once.
    /// </summary>
    public static Pen4 GetCachedItem55()
    {
        if (item55 == null)
        {
            item55 = new Pen4(Color2.fgjl());
            item55.SetInitialized(false);
        }

        return item55;
    }

    /// <summary>
    /// Lazily caches Color2.fgjm as a pen in item56.
    /// </summary>
    public static Pen4 GetCachedItem56()
    {
        if (item56 == null)
        {
            item56 = new Pen4(Color2.fgjm());
            item56.SetInitialized(false);
        }

        return item56;
    }

    /// <summary>
    /// Returns item57 and constructs it from Color2.fgjn if needed.
    /// </summary>
    public static Pen4 GetCachedItem57()
    {
        if (item57 == null)
        {
            item57 = new Pen4(Color2.fgjn());
            item57.SetInitialized(false);
        }

        return item57;
    }

    /// <summary>
    /// Builds item58 from Color2.fgjo the first time only.
    /// </summary>
    public static Pen4 GetCachedItem58()
    {
        if (item58 == null)
        {
            item58 = new Pen4(Color2.fgjo());
            item58.SetInitialized(false);
        }

        return item58;
    }

    /// <summary>
    /// Shared pen for Color2.fgjp, held in item59.
    /// </summary>
    public static Pen4 GetCachedItem59()
    {
        if (item59 == null)
        {
            item59 = new Pen4(Color2.fgjp());
            item59.SetInitialized(false);
        }

        return item59;
    }

    /// <summary>
    /// Creates item60 from Color2.fgjq on first use.
    /// </summary>
    public static Pen4 GetCachedItem60()
    {
        if (item60 == null)
        {
            item60 = new Pen4(Color2.fgjq());
            item60.SetInitialized(false);
        }

        return item60;
    }

    /// <summary>
    /// Lazily builds item61 from Color2.fgjr.
    /// </summary>
    public static Pen4 GetCachedItem61()
    {
        if (item61 == null)
        {
            item61 = new Pen4(Color2.fgjr());
            item61.SetInitialized(false);
        }

        return item61;
    }

    /// <summary>
    /// Returns item62, created once from Color2.fgjs.
    /// </summary>
    public static Pen4 GetCachedItem62()
    {
        if (item62 == null)
        {
            item62 = new Pen4(Color2.fgjs());
            item62.SetInitialized(false);
        }

        return item62;
    }

    /// <summary>
    /// Caches the pen for Color2.fgjt in item63.
    /// </summary>
    public static Pen4 GetCachedItem63()
    {
        if (item63 == null)
        {
            item63 = new Pen4(Color2.fgjt());
            item63.SetInitialized(false);
        }

        return item63;
    }

    /// <summary>
    /// Builds item64 from Color2.fgju when it is first needed.
    /// </summary>
    public static Pen4 GetCachedItem64()
    {
        if (item64 == null)
        {
            item64 = new Pen4(Color2.fgju());
            item64.SetInitialized(false);
        }

        return item64;
    }

    /// <summary>
    /// Returns the single Color2.fgjv pen held in item65.
    /// </summary>
    public static Pen4 GetCachedItem65()
    {
        if (item65 == null)
        {
            item65 = new Pen4(Color2.fgjv());
            item65.SetInitialized(false);
        }

        return item65;
    }

    /// <summary>
    /// Lazily creates item66 from Color2.fgjw.
    /// </summary>
    public static Pen4 GetCachedItem66()
    {
        if (item66 == null)
        {
            item66 = new Pen4(Color2.fgjw());
            item66.SetInitialized(false);
        }

        return item66;
    }

    /// <summary>
    /// Builds item67 from Color2.fgjx once.
    /// </summary>
    public static Pen4 GetCachedItem67()
    {
        if (item67 == null)
        {
            item67 = new Pen4(Color2.fgjx());
            item67.SetInitialized(false);
        }

        return item67;
    }

    /// <summary>
    /// Builds item68 from Color2.fgjz, while GetCachedItem69 uses fgjy; this pairing runs opposite
    /// to the letter order of the neighbouring getters, so keep it when editing.
    /// </summary>
    public static Pen4 GetCachedItem68()
    {
        if (item68 == null)
        {
            item68 = new Pen4(Color2.fgjz());
            item68.SetInitialized(false);
        }

        return item68;
    }

    /// <summary>
    /// Creates item69 from Color2.fgjy, the name that GetCachedItem68 skips.
    /// </summary>
    public static Pen4 GetCachedItem69()
    {
        if (item69 == null)
        {
            item69 = new Pen4(Color2.fgjy());
            item69.SetInitialized(false);
        }

        return item69;
    }

    /// <summary>
    /// Returns item70, made lazily from Color2.fgka.
    /// </summary>
    public static Pen4 GetCachedItem70()
    {
        if (item70 == null)
        {
            item70 = new Pen4(Color2.fgka());
            item70.SetInitialized(false);
        }

        return item70;
    }

    /// <summary>
    /// Builds item71 from Color2.fgkb on first call.
    /// </summary>
    public static Pen4 GetCachedItem71()
    {
        if (item71 == null)
        {
            item71 = new Pen4(Color2.fgkb());
            item71.SetInitialized(false);
        }

        return item71;
    }

    /// <summary>
    /// Caches the Color2.fgkc pen in item72.
    /// </summary>
    public static Pen4 GetCachedItem72()
    {
        if (item72 == null)
        {
            item72 = new Pen4(Color2.fgkc());
            item72.SetInitialized(false);
        }

        return item72;
    }

    /// <summary>
    /// Lazily constructs item73 from Color2.fgkd.
    /// </summary>
    public static Pen4 GetCachedItem73()
    {
        if (item73 == null)
        {
            item73 = new Pen4(Color2.fgkd());
            item73.SetInitialized(false);
        }

        return item73;
    }

    /// <summary>
    /// Returns item74 and creates it from Color2.fgke if it is absent.
    /// </summary>
    public static Pen4 GetCachedItem74()
    {
        if (item74 == null)
        {
            item74 = new Pen4(Color2.fgke());
            item74.SetInitialized(false);
        }

        return item74;
    }

    /// <summary>
    /// Builds item75 from Color2.fgkf once and reuses it.
    /// </summary>
    public static Pen4 GetCachedItem75()
    {
        if (item75 == null)
        {
            item75 = new Pen4(Color2.fgkf());
            item75.SetInitialized(false);
        }

        return item75;
    }

    /// <summary>
    /// Shared pen for Color2.fgkg, stored in item76.
    /// </summary>
    public static Pen4 GetCachedItem76()
    {
        if (item76 == null)
        {
            item76 = new Pen4(Color2.fgkg());
            item76.SetInitialized(false);
        }

        return item76;
    }

    /// <summary>
    /// Creates item77 from Color2.fgkh on first request.
    /// </summary>
    public static Pen4 GetCachedItem77()
    {
        if (item77 == null)
        {
            item77 = new Pen4(Color2.fgkh());
            item77.SetInitialized(false);
        }

        return item77;
    }

    /// <summary>
    /// Lazily fills item78 from Color2.fgki.
    /// </summary>
    public static Pen4 GetCachedItem78()
    {
        if (item78 == null)
        {
            item78 = new Pen4(Color2.fgki());
            item78.SetInitialized(false);
        }

        return item78;
    }

    /// <summary>
    /// Returns the cached item79 built from Color2.fgkj.
    /// </summary>
    public static Pen4 GetCachedItem79()
    {
        if (item79 == null)
        {
            item79 = new Pen4(Color2.fgkj());
            item79.SetInitialized(false);
        }

        return item79;
    }

    /// <summary>
    /// Builds item80 from Color2.fgkk only while it is null.
    /// </summary>
    public static Pen4 GetCachedItem80()
    {
        if (item80 == null)
        {
            item80 = new Pen4(Color2.fgkk());
            item80.SetInitialized(false);
        }

        return item80;
    }

    /// <summary>
    /// Caches a Pen4 of Color2.fgkl in item81.
    /// </summary>
    public static Pen4 GetCachedItem81()
    {
        if (item81 == null)
        {
            item81 = new Pen4(Color2.fgkl());
            item81.SetInitialized(false);
        }

        return item81;
    }

    /// <summary>
    /// Returns item82 and constructs it from Color2.fgkm the first time.
    /// </summary>
    public static Pen4 GetCachedItem82()
    {
        if (item82 == null)
        {
            item82 = new Pen4(Color2.fgkm());
            item82.SetInitialized(false);
        }

        return item82;
    }

    /// <summary>
    /// Lazily creates item83 from Color2.fgkn.
    /// </summary>
    public static Pen4 GetCachedItem83()
    {
        if (item83 == null)
        {
            item83 = new Pen4(Color2.fgkn());
            item83.SetInitialized(false);
        }

        return item83;
    }

    /// <summary>
    /// Builds item84 from Color2.fgko once.
    /// </summary>
    public static Pen4 GetCachedItem84()
    {
        if (item84 == null)
        {
            item84 = new Pen4(Color2.fgko());
            item84.SetInitialized(false);
        }

        return item84;
    }

    /// <summary>
    /// Single shared pen for Color2.fgkp in item85.
    /// </summary>
    public static Pen4 GetCachedItem85()
    {
        if (item85 == null)
        {
            item85 = new Pen4(Color2.fgkp());
            item85.SetInitialized(false);
        }

        return item85;
    }

    /// <summary>
    /// Creates item86 from Color2.fgkq on first use.
    /// </summary>
    public static Pen4 GetCachedItem86()
    {
        if (item86 == null)
        {
            item86 = new Pen4(Color2.fgkq());
            item86.SetInitialized(false);
        }

        return item86;
    }

    /// <summary>
    /// Returns item87, made once from Color2.fgkr.
    /// </summary>
    public static Pen4 GetCachedItem87()
    {
        if (item87 == null)
        {
            item87 = new Pen4(Color2.fgkr());
            item87.SetInitialized(false);
        }

        return item87;
    }

    /// <summary>
    /// Lazily caches the Color2.fgks pen in item88.
    /// </summary>
    public static Pen4 GetCachedItem88()
    {
        if (item88 == null)
        {
            item88 = new Pen4(Color2.fgks());
            item88.SetInitialized(false);
        }

        return item88;
    }

    /// <summary>
    /// Builds item89 from Color2.fgkt the first time through.
    /// </summary>
    public static Pen4 GetCachedItem89()
    {
        if (item89 == null)
        {
            item89 = new Pen4(Color2.fgkt());
            item89.SetInitialized(false);
        }

        return item89;
    }

    /// <summary>
    /// Returns the pen for Color2.fgku kept in item90.
    /// </summary>
    public static Pen4 GetCachedItem90()
    {
        if (item90 == null)
        {
            item90 = new Pen4(Color2.fgku());
            item90.SetInitialized(false);
        }

        return item90;
    }

    /// <summary>
    /// Creates item91 from Color2.fgkv when first needed.
    /// </summary>
    public static Pen4 GetCachedItem91()
    {
        if (item91 == null)
        {
            item91 = new Pen4(Color2.fgkv());
            item91.SetInitialized(false);
        }

        return item91;
    }

    /// <summary>
    /// Lazily builds item92 from Color2.fgkw.
    /// </summary>
    public static Pen4 GetCachedItem92()
    {
        if (item92 == null)
        {
            item92 = new Pen4(Color2.fgkw());
            item92.SetInitialized(false);
        }

        return item92;
    }

    /// <summary>
    /// Caches the Color2.fgkx pen in item93.
    /// </summary>
    public static Pen4 GetCachedItem93()
    {
        if (item93 == null)
        {
            item93 = new Pen4(Color2.fgkx());
            item93.SetInitialized(false);
        }

        return item93;
    }

    /// <summary>
    /// Returns item94 and builds it from Color2.fgky on first call.
    /// </summary>
    public static Pen4 GetCachedItem94()
    {
        if (item94 == null)
        {
            item94 = new Pen4(Color2.fgky());
            item94.SetInitialized(false);
        }

        return item94;
    }

    /// <summary>
    /// Builds item95 from Color2.fgkz once and reuses it.
    /// </summary>
    public static Pen4 GetCachedItem95()
    {
        if (item95 == null)
        {
            item95 = new Pen4(Color2.fgkz());
            item95.SetInitialized(false);
        }

        return item95;
    }

    /// <summary>
    /// Shared pen for Color2.fgla, created lazily in item96.
    /// </summary>
    public static Pen4 GetCachedItem96()
    {
        if (item96 == null)
        {
            item96 = new Pen4(Color2.fgla());
            item96.SetInitialized(false);
        }

        return item96;
    }

    /// <summary>
    /// Creates item97 from Color2.fglb on first request.
    /// </summary>
    public static Pen4 GetCachedItem97()
    {
        if (item97 == null)
        {
            item97 = new Pen4(Color2.fglb());
            item97.SetInitialized(false);
        }

        return item97;
    }

    /// <summary>
    /// Returns item98, the cached pen of Color2.fglc.
    /// </summary>
    public static Pen4 GetCachedItem98()
    {
        if (item98 == null)
        {
            item98 = new Pen4(Color2.fglc());
            item98.SetInitialized(false);
        }

        return item98;
    }

    /// <summary>
    /// Lazily constructs item99 from Color2.fgld.
    /// </summary>
    public static Pen4 GetCachedItem99()
    {
        if (item99 == null)
        {
            item99 = new Pen4(Color2.fgld());
            item99.SetInitialized(false);
        }

        return item99;
    }

    /// <summary>
    /// Builds item100 from Color2.fgle only while it is empty.
    /// </summary>
    public static Pen4 GetCachedItem100()
    {
        if (item100 == null)
        {
            item100 = new Pen4(Color2.fgle());
            item100.SetInitialized(false);
        }

        return item100;
    }

    /// <summary>
    /// Caches a Pen4 of Color2.fglf in item101.
    /// </summary>
    public static Pen4 GetCachedItem101()
    {
        if (item101 == null)
        {
            item101 = new Pen4(Color2.fglf());
            item101.SetInitialized(false);
        }

        return item101;
    }

    /// <summary>
    /// Returns item102 and creates it from Color2.fglg if needed.
    /// </summary>
    public static Pen4 GetCachedItem102()
    {
        if (item102 == null)
        {
            item102 = new Pen4(Color2.fglg());
            item102.SetInitialized(false);
        }

        return item102;
    }

    /// <summary>
    /// Lazily fills item103 from Color2.fglh.
    /// </summary>
    public static Pen4 GetCachedItem103()
    {
        if (item103 == null)
        {
            item103 = new Pen4(Color2.fglh());
            item103.SetInitialized(false);
        }

        return item103;
    }

    /// <summary>
    /// Builds item104 from Color2.fgli once.
    /// </summary>
    public static Pen4 GetCachedItem104()
    {
        if (item104 == null)
        {
            item104 = new Pen4(Color2.fgli());
            item104.SetInitialized(false);
        }

        return item104;
    }

    /// <summary>
    /// Single shared pen for Color2.fglj, held in item105.
    /// </summary>
    public static Pen4 GetCachedItem105()
    {
        if (item105 == null)
        {
            item105 = new Pen4(Color2.fglj());
            item105.SetInitialized(false);
        }

        return item105;
    }

    /// <summary>
    /// Creates item106 from Color2.fglk on first use.
    /// </summary>
    public static Pen4 GetCachedItem106()
    {
        if (item106 == null)
        {
            item106 = new Pen4(Color2.fglk());
            item106.SetInitialized(false);
        }

        return item106;
    }

    /// <summary>
    /// Returns item107, made lazily from Color2.fgll.
    /// </summary>
    public static Pen4 GetCachedItem107()
    {
        if (item107 == null)
        {
            item107 = new Pen4(Color2.fgll());
            item107.SetInitialized(false);
        }

        return item107;
    }

    /// <summary>
    /// Caches the Color2.fglm pen in item108.
    /// </summary>
    public static Pen4 GetCachedItem108()
    {
        if (item108 == null)
        {
            item108 = new Pen4(Color2.fglm());
            item108.SetInitialized(false);
        }

        return item108;
    }

    /// <summary>
    /// Builds item109 from Color2.fgln the first time.
    /// </summary>
    public static Pen4 GetCachedItem109()
    {
        if (item109 == null)
        {
            item109 = new Pen4(Color2.fgln());
            item109.SetInitialized(false);
        }

        return item109;
    }

    /// <summary>
    /// Lazily creates item110 from Color2.fglo.
    /// </summary>
    public static Pen4 GetCachedItem110()
    {
        if (item110 == null)
        {
            item110 = new Pen4(Color2.fglo());
            item110.SetInitialized(false);
        }

        return item110;
    }

    /// <summary>
    /// Returns the cached item111 built from Color2.fglp.
    /// </summary>
    public static Pen4 GetCachedItem111()
    {
        if (item111 == null)
        {
            item111 = new Pen4(Color2.fglp());
            item111.SetInitialized(false);
        }

        return item111;
    }

    /// <summary>
    /// Builds item112 from Color2.fglq once.
    /// </summary>
    public static Pen4 GetCachedItem112()
    {
        if (item112 == null)
        {
            item112 = new Pen4(Color2.fglq());
            item112.SetInitialized(false);
        }

        return item112;
    }

    /// <summary>
    /// Creates item113 from Color2.fglr on first request.
    /// </summary>
    public static Pen4 GetCachedItem113()
    {
        if (item113 == null)
        {
            item113 = new Pen4(Color2.fglr());
            item113.SetInitialized(false);
        }

        return item113;
    }

    /// <summary>
    /// Builds item114 from Color2.fglt; no getter in this class uses fgls.
    /// </summary>
    public static Pen4 GetCachedItem114()
    {
        if (item114 == null)
        {
            item114 = new Pen4(Color2.fglt());
            item114.SetInitialized(false);
        }

        return item114;
    }

    /// <summary>
    /// Returns item115 and constructs it from Color2.fglu if it is null.
    /// </summary>
    public static Pen4 GetCachedItem115()
    {
        if (item115 == null)
        {
            item115 = new Pen4(Color2.fglu());
            item115.SetInitialized(false);
        }

        return item115;
    }

    /// <summary>
    /// Lazily caches Color2.fglv as a pen in item116.
    /// </summary>
    public static Pen4 GetCachedItem116()
    {
        if (item116 == null)
        {
            item116 = new Pen4(Color2.fglv());
            item116.SetInitialized(false);
        }

        return item116;
    }

    /// <summary>
    /// Builds item117 from Color2.fglw on first call.
    /// </summary>
    public static Pen4 GetCachedItem117()
    {
        if (item117 == null)
        {
            item117 = new Pen4(Color2.fglw());
            item117.SetInitialized(false);
        }

        return item117;
    }

    /// <summary>
    /// Shared pen for Color2.fglx, stored in item118.
    /// </summary>
    public static Pen4 GetCachedItem118()
    {
        if (item118 == null)
        {
            item118 = new Pen4(Color2.fglx());
            item118.SetInitialized(false);
        }

        return item118;
    }

    /// <summary>
    /// Creates item119 from Color2.fgly once.
    /// </summary>
    public static Pen4 GetCachedItem119()
    {
        if (item119 == null)
        {
            item119 = new Pen4(Color2.fgly());
            item119.SetInitialized(false);
        }

        return item119;
    }

    /// <summary>
    /// Returns item120, made lazily from Color2.fglz.
    /// </summary>
    public static Pen4 GetCachedItem120()
    {
        if (item120 == null)
        {
            item120 = new Pen4(Color2.fglz());
            item120.SetInitialized(false);
        }

        return item120;
    }

    /// <summary>
    /// Lazily builds item121 from Color2.fgma.
    /// </summary>
    public static Pen4 GetCachedItem121()
    {
        if (item121 == null)
        {
            item121 = new Pen4(Color2.fgma());
            item121.SetInitialized(false);
        }

        return item121;
    }

    /// <summary>
    /// Caches the Color2.fgmb pen in item122.
    /// </summary>
    public static Pen4 GetCachedItem122()
    {
        if (item122 == null)
        {
            item122 = new Pen4(Color2.fgmb());
            item122.SetInitialized(false);
        }

        return item122;
    }

    /// <summary>
    /// Builds item123 from Color2.fgmc the first time only.
    /// </summary>
    public static Pen4 GetCachedItem123()
    {
        if (item123 == null)
        {
            item123 = new Pen4(Color2.fgmc());
            item123.SetInitialized(false);
        }

        return item123;
    }

    /// <summary>
    /// Returns item124 and creates it from Color2.fgmd when needed.
    /// </summary>
    public static Pen4 GetCachedItem124()
    {
        if (item124 == null)
        {
            item124 = new Pen4(Color2.fgmd());
            item124.SetInitialized(false);
        }

        return item124;
    }

    /// <summary>
    /// Creates item125 from Color2.fgme on first use.
    /// </summary>
    public static Pen4 GetCachedItem125()
    {
        if (item125 == null)
        {
            item125 = new Pen4(Color2.fgme());
            item125.SetInitialized(false);
        }

        return item125;
    }

    /// <summary>
    /// Lazily fills item126 from Color2.fgmf.
    /// </summary>
    public static Pen4 GetCachedItem126()
    {
        if (item126 == null)
        {
            item126 = new Pen4(Color2.fgmf());
            item126.SetInitialized(false);
        }

        return item126;
    }

    /// <summary>
    /// Returns the single pen for Color2.fgmg held in item127.
    /// </summary>
    public static Pen4 GetCachedItem127()
    {
        if (item127 == null)
        {
            item127 = new Pen4(Color2.fgmg());
            item127.SetInitialized(false);
        }

        return item127;
    }

    /// <summary>
    /// Builds item128 from Color2.fgmh once and reuses it.
    /// </summary>
    public static Pen4 GetCachedItem128()
    {
        if (item128 == null)
        {
            item128 = new Pen4(Color2.fgmh());
            item128.SetInitialized(false);
        }

        return item128;
    }

    /// <summary>
    /// Caches a Pen4 of Color2.fgmi in item129.
    /// </summary>
    public static Pen4 GetCachedItem129()
    {
        if (item129 == null)
        {
            item129 = new Pen4(Color2.fgmi());
            item129.SetInitialized(false);
        }

        return item129;
    }

    /// <summary>
    /// Creates item130 from Color2.fgmj on first request.
    /// </summary>
    public static Pen4 GetCachedItem130()
    {
        if (item130 == null)
        {
            item130 = new Pen4(Color2.fgmj());
            item130.SetInitialized(false);
        }

        return item130;
    }

    /// <summary>
    /// Returns item131, made once from Color2.fgmk.
    /// </summary>
    public static Pen4 GetCachedItem131()
    {
        if (item131 == null)
        {
            item131 = new Pen4(Color2.fgmk());
            item131.SetInitialized(false);
        }

        return item131;
    }

    /// <summary>
    /// Lazily constructs item132 from Color2.fgml.
    /// </summary>
    public static Pen4 GetCachedItem132()
    {
        if (item132 == null)
        {
            item132 = new Pen4(Color2.fgml());
            item132.SetInitialized(false);
        }

        return item132;
    }

    /// <summary>
    /// Builds item133 from Color2.fgmm when it is first needed.
    /// </summary>
    public static Pen4 GetCachedItem133()
    {
        if (item133 == null)
        {
            item133 = new Pen4(Color2.fgmm());
            item133.SetInitialized(false);
        }

        return item133;
    }

    /// <summary>
    /// Builds item134 from Color2.fghi, which comes before fghj in letter order even though this
    /// getter sits near the end of the class.
    /// </summary>
    public static Pen4 GetCachedItem134()
    {
        if (item134 == null)
        {
            item134 = new Pen4(Color2.fghi());
            item134.SetInitialized(false);
        }

        return item134;
    }

    /// <summary>
    /// Creates item135 from Color2.fgmn once.
    /// </summary>
    public static Pen4 GetCachedItem135()
    {
        if (item135 == null)
        {
            item135 = new Pen4(Color2.fgmn());
            item135.SetInitialized(false);
        }

        return item135;
    }

    /// <summary>
    /// Returns item136 and builds it from Color2.fgmo on first call.
    /// </summary>
    public static Pen4 GetCachedItem136()
    {
        if (item136 == null)
        {
            item136 = new Pen4(Color2.fgmo());
            item136.SetInitialized(false);
        }

        return item136;
    }

    /// <summary>
    /// Lazily caches the Color2.fgmp pen in item137.
    /// </summary>
    public static Pen4 GetCachedItem137()
    {
        if (item137 == null)
        {
            item137 = new Pen4(Color2.fgmp());
            item137.SetInitialized(false);
        }

        return item137;
    }

    /// <summary>
    /// Builds item138 from Color2.fgmq the first time.
    /// </summary>
    public static Pen4 GetCachedItem138()
    {
        if (item138 == null)
        {
            item138 = new Pen4(Color2.fgmq());
            item138.SetInitialized(false);
        }

        return item138;
    }

    /// <summary>
    /// Shared pen for Color2.fgmr, stored in item139.
    /// </summary>
    public static Pen4 GetCachedItem139()
    {
        if (item139 == null)
        {
            item139 = new Pen4(Color2.fgmr());
            item139.SetInitialized(false);
        }

        return item139;
    }

    /// <summary>
    /// Creates item140 from Color2.fgms on first use.
    /// </summary>
    public static Pen4 GetCachedItem140()
    {
        if (item140 == null)
        {
            item140 = new Pen4(Color2.fgms());
            item140.SetInitialized(false);
        }

        return item140;
    }

    /// <summary>
    /// Last cached pen: item141, built from Color2.fgmt on first request.
    /// </summary>
    public static Pen4 GetCachedItem141()
    {
        if (item141 == null)
        {
            item141 = new Pen4(Color2.fgmt());
            item141.SetInitialized(false);
        }

        return item141;
    }
}
