/// <summary>
/// Holds sixty static builders. Each builder creates a new CellStyle3 for the workbook it is given,
/// using a fixed set of CellFormat7 objects. Every builder follows the same path. It constructs
/// each format against the workbook and stores it in a local array slot through a post-incremented
/// index. It then configures the format with bmjm overloads, sometimes after bmkp().tip(true).
/// Finally it creates the style from workbook.bcyq() and a pooled string, and registers every slot
/// with AddStep under its own Context3 value. The class has no fields, so builders share no state
/// and can be called in any order. Every ColorModel cast here is 4, every BorderStyle4 cast is 1,
/// and every AddStep passes 1 as its middle argument.
/// </summary>
internal sealed class TableStyleFactory {
  /// <summary>
  /// Builds a seven-format style. Slots 0 and 1 pass 0 after (ColorModel)4 with
  /// -0.1499984740745262, and every later call passes 1 with 0d. BuildTileSet02 to 07 keep this
  /// exact call shape and change only these numbers and the style key.
  /// </summary>
  internal static CellStyle3 BuildTileSet01(Workbook3 workbook) {
    // The array length must equal the number of stores below. index starts at 0, and
    // formats[index++] writes slot 0 and leaves index at 1. The seventh store therefore fills slot
    // 6 and leaves index at 7, and an eighth store would throw IndexOutOfRangeException.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 receive identical calls: the BorderStyle4 overload, then the four-argument
    // overload with first arguments 1 and 2. They are still two separate objects, so editing this
    // block leaves slot 1 as it is.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    // Slots 2 to 5 each start with bmkp().tip(true) and the plain first-argument-0 call. Slots 2
    // and 3 stop there, which makes them configured alike.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4 adds a pooled-string call with first argument 5. Slot 5 below differs only by using
    // first argument 0 in that call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    // Slot 6 has no bmkp().tip(true). It combines the plain call with both pooled-string calls
    // that slots 4 and 5 make separately, in the order 5 then 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    // The style is created only after all formats exist. The formats reach it solely through the
    // AddStep calls, because the array is a local that is dropped on return.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188260814));
    // Steps are added from the last slot to the first: Context3 0 takes slot 6, 9 takes 5, 10
    // takes 4, 8 takes 3, 7 takes 2, 5 takes 1, and 3 takes 0. When editing, keep each slot paired
    // with its Context3 value.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet01, with 4 after (ColorModel)4 in every call. The paired calls in
  /// slots 0 and 1 pass 0.7999816888943144, and the plain first-argument-0 calls in slots 2 to 6
  /// pass -0.249977111117893 instead of 0d.
  /// </summary>
  internal static CellStyle3 BuildTileSet02(Workbook3 workbook) {
    // Seven slots. After the last formats[index++] store, index equals 7, the array length.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,4,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,4,0.7999816888943144);
    // Slots 2 and 3 repeat the same two calls. They start out configured alike but are registered
    // under different Context3 values, 7 and 8.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,4,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,4,-0.249977111117893);
    // Slot 4 passes -0.249977111117893 on its plain call and 0d on its pooled-string call, so the
    // two doubles differ within one format.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,4,-0.249977111117893);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,4,-0.249977111117893);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    // Slot 6 skips bmkp().tip(true). It carries the plain call and then the pooled-string calls
    // for first arguments 5 and 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,4,-0.249977111117893);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    // Apart from its pooled key, this construction is the same as in BuildTileSet01.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188260853));
    // Same pairing as BuildTileSet01: Context3 0 to slot 6, down to Context3 3 to slot 0.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Follows the BuildTileSet02 pattern with 5 after (ColorModel)4 throughout. The doubles
  /// 0.7999816888943144, -0.249977111117893 and 0d stay in the same positions.
  /// </summary>
  internal static CellStyle3 BuildTileSet03(Workbook3 workbook) {
    // Slots fill in creation order, so reordering the blocks below changes which format each
    // Context3 value receives.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,5,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,5,0.7999816888943144);
    // This block becomes slot 2, which is registered under Context3 7 at the end of the method.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,5,-0.249977111117893);
    // Slot 3 is registered under Context3 8 and has the same calls as slot 2.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,5,-0.249977111117893);
    // Slot 4, under Context3 10, adds the pooled-string call with first argument 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,5,-0.249977111117893);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    // Slot 5, under Context3 9, uses first argument 0 in its pooled-string call instead.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,5,-0.249977111117893);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    // Slot 6, under Context3 0, combines both pooled-string calls and makes no bmkp() call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,5,-0.249977111117893);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    // Only the pooled key passed to CellStyle3 distinguishes this construction from the other
    // builders.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188260640));
    // Registration runs backward through the slots, starting with slot 6 under Context3 0.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same shape as BuildTileSet02, with 6 after (ColorModel)4. Slots 0 and 1 each make one
  /// BorderStyle4 call and two four-argument calls, with first arguments 1 and 2.
  /// </summary>
  internal static CellStyle3 BuildTileSet04(Workbook3 workbook) {
    // After the last store, index is 7, which matches the array length.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,6,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,6,0.7999816888943144);
    // Slots 2 and 3 pass 6 with -0.249977111117893. Their only difference is the Context3 they
    // receive, 7 or 8.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,6,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,6,-0.249977111117893);
    // Every pooled-string call in this method uses key -187867528, starting with slot 4's call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,6,-0.249977111117893);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,6,-0.249977111117893);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    // Unlike slots 2 to 5, slot 6 never calls bmkp().
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,6,-0.249977111117893);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    // The style pairs the workbook's bcyq() result with this method's pooled key.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188260615));
    // There are seven AddStep calls, one per slot. A slot left out here would be built but never
    // reach the returned style.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same pattern as BuildTileSet02, with 7 after (ColorModel)4. Every bmjm call that takes a
  /// ColorModel passes 7, through either the four- or the five-argument overload.
  /// </summary>
  internal static CellStyle3 BuildTileSet05(Workbook3 workbook) {
    // Seven slots, filled 0 through 6 by the post-increment.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slot 0, like slot 1, makes no bmkp() call and no first-argument-0 call.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,7,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,7,0.7999816888943144);
    // Slot 2, registered under Context3 7, makes just one tip(true) call and one plain call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,7,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,7,-0.249977111117893);
    // Slot 4 mixes two doubles: -0.249977111117893 on its plain call and 0d on its pooled-string
    // call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,7,-0.249977111117893);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,7,-0.249977111117893);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    // Slot 6 repeats the pooled-string calls of slots 4 and 5, first argument 5 and then 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,7,-0.249977111117893);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    // Each call creates a new CellStyle3, so callers never share a style object returned by this
    // method.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188260650));
    // Builders 01 through 07 all use this same slot-to-Context3 pairing.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same pattern as BuildTileSet02, with 8 after (ColorModel)4. Apart from that int and the style
  /// key, the two methods are the same.
  /// </summary>
  internal static CellStyle3 BuildTileSet06(Workbook3 workbook) {
    // Each call allocates a new array and new formats, so styles from separate calls share no
    // CellFormat7 instances.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,8,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,8,0.7999816888943144);
    // Slots 2 and 3 carry the same settings.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,8,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,8,-0.249977111117893);
    // Slot 4 differs from slot 5 only in the first argument of its pooled-string call, 5 versus 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,8,-0.249977111117893);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,8,-0.249977111117893);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    // Slot 6 carries no bmkp().tip(true) call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,8,-0.249977111117893);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    // The pooled key for this style is -188260689.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188260689));
    // This builder uses Context3 values 0, 9, 10, 8, 7, 5 and 3, each once. It does not use 1, 2,
    // 4 or 6.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Last of the builders that follow BuildTileSet02, with 9 after (ColorModel)4 throughout.
  /// </summary>
  internal static CellStyle3 BuildTileSet07(Workbook3 workbook) {
    // index is a local variable, so every call starts again at slot 0.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 pass 0.7999816888943144, the only positive double in this method.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,9,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,9,0.7999816888943144);
    // The plain first-argument-0 calls in slots 2 to 6 all pass -0.249977111117893.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,9,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,9,-0.249977111117893);
    // Slot 4 uses first argument 5 in its pooled-string call, and slot 5 uses 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,9,-0.249977111117893);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,9,-0.249977111117893);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    // Slot 6 makes both pooled-string calls, 5 first and then 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,9,-0.249977111117893);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    // This construction passes the pooled key -188260732.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188260732));
    // Steps are registered from the last slot to the first, so slot 0 ends up under Context3 3.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Builds a nine-format style, two slots more than the seven-slot builders, and uses two extra
  /// Context3 values, 6 and 4. Every call passes 1 after (ColorModel)4 except slot 7's plain call,
  /// which passes 0, and every double is 0d. BuildTileSet09 to 14 share this layout.
  /// </summary>
  internal static CellStyle3 BuildTileSet08(Workbook3 workbook) {
    // Nine slots. The ninth formats[index++] store writes slot 8 and leaves index at 9. Shrinking
    // the array to 7 would make the eighth store throw.
    CellFormat7[] formats=new CellFormat7[9];
    int index=0;
    // Slots 0 and 1 each hold a single pooled-string call with first argument 3.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    // Slots 2 and 3 each hold a single pooled-string call with first argument 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    // Slots 4 and 5 make bmkp().tip(true) and the plain first-argument-0 call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6 is the only slot here that uses the second pooled key, -187816304.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 7 alone combines bmkp().tip(true), the BorderStyle4 overload and the paired calls with
    // first arguments 1 and 2. Its plain call passes 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    // Slot 8 adds pooled-string calls for first arguments 3, 4, 5 and 0 on top of the plain call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    // The style construction takes pooled key -188260707.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188260707));
    // Nine steps: Context3 0 takes slot 8, 9 takes 7, 10 takes 6, 8 takes 5, 7 takes 4, 5 takes 3,
    // 6 takes 2, 3 takes 1, and 4 takes 0. The alike slot pairs 0/1 and 2/3 still land under
    // different Context3 values.
    style.AddStep((Context3)0,1,formats[8]);
    style.AddStep((Context3)9,1,formats[7]);
    style.AddStep((Context3)10,1,formats[6]);
    style.AddStep((Context3)8,1,formats[5]);
    style.AddStep((Context3)7,1,formats[4]);
    style.AddStep((Context3)5,1,formats[3]);
    style.AddStep((Context3)6,1,formats[2]);
    style.AddStep((Context3)3,1,formats[1]);
    style.AddStep((Context3)4,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same nine-format layout as BuildTileSet08, with 4 after (ColorModel)4 in the pooled-string
  /// calls and in slot 7's paired calls. The plain first-argument-0 calls keep 1, or 0 in slot 7.
  /// </summary>
  internal static CellStyle3 BuildTileSet09(Workbook3 workbook) {
    // Nine slots, so index reaches 9.
    CellFormat7[] formats=new CellFormat7[9];
    int index=0;
    // Slots 0 to 3 hold only pooled-string calls, each passing 4.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    // Slots 2 and 3 use first argument 5, where slots 0 and 1 use 3.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    // Slots 4 to 6 keep 1 on their plain call, although the method's other calls use 4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6 passes 1 on its plain call and 4 on its pooled-string call under key -187816304.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,4,0d);
    // Slot 7 makes the plain call with 0, then the BorderStyle4 overload, then two paired calls
    // with 4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0d);
    format.bmjm(2,(ColorModel)4,4,0d);
    // Slot 8's plain call uses 1, and its four pooled-string calls use 4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    // The pooled key here is -188264086.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264086));
    // Same nine-step pairing as BuildTileSet08.
    style.AddStep((Context3)0,1,formats[8]);
    style.AddStep((Context3)9,1,formats[7]);
    style.AddStep((Context3)10,1,formats[6]);
    style.AddStep((Context3)8,1,formats[5]);
    style.AddStep((Context3)7,1,formats[4]);
    style.AddStep((Context3)5,1,formats[3]);
    style.AddStep((Context3)6,1,formats[2]);
    style.AddStep((Context3)3,1,formats[1]);
    style.AddStep((Context3)4,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet09, with 5 in place of 4. The 1 and 0 values on the plain calls
  /// stay as they are.
  /// </summary>
  internal static CellStyle3 BuildTileSet10(Workbook3 workbook) {
    // index rises from 0 to 9 over the nine stores.
    CellFormat7[] formats=new CellFormat7[9];
    int index=0;
    // Slots 0 and 1 are distinct objects with the same single call, and they end up under Context3
    // 4 and 3.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    // Slots 2 and 3 end up under Context3 6 and 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    // Slots 4 and 5 end up under Context3 7 and 8.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6, under Context3 10, is the only slot that uses key -187816304.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,5,0d);
    // Slot 7, under Context3 9, passes 0 on its plain call and 5 on its paired calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0d);
    format.bmjm(2,(ColorModel)4,5,0d);
    // Slot 8, under Context3 0, calls the pooled-string overload for first arguments 3, 4, 5 and
    // 0, in that order.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    // The style takes pooled key -188264125.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264125));
    // AddStep order is Context3 0, 9, 10, 8, 7, 5, 6, 3, 4, matching slots 8 down to 0.
    style.AddStep((Context3)0,1,formats[8]);
    style.AddStep((Context3)9,1,formats[7]);
    style.AddStep((Context3)10,1,formats[6]);
    style.AddStep((Context3)8,1,formats[5]);
    style.AddStep((Context3)7,1,formats[4]);
    style.AddStep((Context3)5,1,formats[3]);
    style.AddStep((Context3)6,1,formats[2]);
    style.AddStep((Context3)3,1,formats[1]);
    style.AddStep((Context3)4,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet09, with 6 after (ColorModel)4 wherever BuildTileSet09 passes 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet11(Workbook3 workbook) {
    // Adding a slot requires raising this size together with adding a store and an AddStep.
    CellFormat7[] formats=new CellFormat7[9];
    int index=0;
    // Pooled key -187867528 serves slots 0 to 3 and slot 8.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    // Slots 4, 5 and 6 pass 1 with 0d on their plain call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6 adds the -187816304 pooled call with 6.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,6,0d);
    // Slot 7 passes 0 on its plain call and 6 on its two paired calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0d);
    format.bmjm(2,(ColorModel)4,6,0d);
    // Slot 8 passes 6 in its four pooled-string calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    // This builder's style key is -188264101.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264101));
    // The nine Context3 values are all different, so each slot maps to exactly one of them.
    style.AddStep((Context3)0,1,formats[8]);
    style.AddStep((Context3)9,1,formats[7]);
    style.AddStep((Context3)10,1,formats[6]);
    style.AddStep((Context3)8,1,formats[5]);
    style.AddStep((Context3)7,1,formats[4]);
    style.AddStep((Context3)5,1,formats[3]);
    style.AddStep((Context3)6,1,formats[2]);
    style.AddStep((Context3)3,1,formats[1]);
    style.AddStep((Context3)4,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet09, with 7 after (ColorModel)4 in the pooled-string calls and slot
  /// 7's paired calls.
  /// </summary>
  internal static CellStyle3 BuildTileSet12(Workbook3 workbook) {
    // Nine slots are filled here, two more than in the seven-slot builders.
    CellFormat7[] formats=new CellFormat7[9];
    int index=0;
    // Slots 0 and 1 use first argument 3 in their only call.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    // Slots 2 and 3 use first argument 5 in their only call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    // Slots 4 and 5 each call bmkp().tip(true) and then the plain call with 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6 uses the same plain call as slots 4 and 5, plus a -187816304 call with 7.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,7,0d);
    // Slot 7 passes 0 on its plain call and 7 on the paired calls that follow the BorderStyle4
    // overload.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0d);
    format.bmjm(2,(ColorModel)4,7,0d);
    // Slot 8 passes 1 on its plain call and 7 on its four pooled-string calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    // The style key passed here is -188264141.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264141));
    // Pairing: Context3 0 to slot 8, 6 to slot 2, and 4 to slot 0, with the rest as in
    // BuildTileSet08.
    style.AddStep((Context3)0,1,formats[8]);
    style.AddStep((Context3)9,1,formats[7]);
    style.AddStep((Context3)10,1,formats[6]);
    style.AddStep((Context3)8,1,formats[5]);
    style.AddStep((Context3)7,1,formats[4]);
    style.AddStep((Context3)5,1,formats[3]);
    style.AddStep((Context3)6,1,formats[2]);
    style.AddStep((Context3)3,1,formats[1]);
    style.AddStep((Context3)4,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet09, with 8 after (ColorModel)4 in the pooled-string calls and in
  /// slot 7's paired calls.
  /// </summary>
  internal static CellStyle3 BuildTileSet13(Workbook3 workbook) {
    // Nine stores leave index at 9, the array length.
    CellFormat7[] formats=new CellFormat7[9];
    int index=0;
    // Slots 0 to 3 each make one pooled-string call with 8.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    // Slots 4 and 5 are configured alike: tip(true) and the plain call with 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6 combines slot 4's calls with a -187816304 pooled call passing 8.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,8,0d);
    // Slot 7 is the only slot in this method that calls the BorderStyle4 overload.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0d);
    format.bmjm(2,(ColorModel)4,8,0d);
    // Slot 8 makes four pooled-string calls under key -187867528, each passing 8.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    // The pooled key here is -188264181.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264181));
    // Nine AddStep calls, one for each slot.
    style.AddStep((Context3)0,1,formats[8]);
    style.AddStep((Context3)9,1,formats[7]);
    style.AddStep((Context3)10,1,formats[6]);
    style.AddStep((Context3)8,1,formats[5]);
    style.AddStep((Context3)7,1,formats[4]);
    style.AddStep((Context3)5,1,formats[3]);
    style.AddStep((Context3)6,1,formats[2]);
    style.AddStep((Context3)3,1,formats[1]);
    style.AddStep((Context3)4,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet09, with 9 after (ColorModel)4 in the pooled-string calls and in
  /// slot 7's paired calls.
  /// </summary>
  internal static CellStyle3 BuildTileSet14(Workbook3 workbook) {
    // Nine slots, indexed 0 to 8.
    CellFormat7[] formats=new CellFormat7[9];
    int index=0;
    // Slots 0 and 1 use first argument 3 with 9, and slots 2 and 3 use first argument 5 with 9.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    // Slots 4 to 6 keep 1 with 0d on their plain call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6's extra call uses key -187816304 and passes 9.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,9,0d);
    // Slot 7: plain call with 0, the BorderStyle4 overload, then paired calls with 9.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0d);
    format.bmjm(2,(ColorModel)4,9,0d);
    // Slot 8 makes pooled-string calls for first arguments 3, 4, 5 and 0, each passing 9.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    // This style takes pooled key -188263965.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263965));
    // Same nine-step mapping as the other nine-slot builders, with Context3 4 last.
    style.AddStep((Context3)0,1,formats[8]);
    style.AddStep((Context3)9,1,formats[7]);
    style.AddStep((Context3)10,1,formats[6]);
    style.AddStep((Context3)8,1,formats[5]);
    style.AddStep((Context3)7,1,formats[4]);
    style.AddStep((Context3)5,1,formats[3]);
    style.AddStep((Context3)6,1,formats[2]);
    style.AddStep((Context3)3,1,formats[1]);
    style.AddStep((Context3)4,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Builds seven formats with the Context3 set of BuildTileSet01 but a different slot layout. Slot
  /// 5 uses pooled key -187867351, and slot 6 makes six pooled-string calls with first arguments 3,
  /// 4, 5, 0, 8 and 7. Slots 0 and 1 pass 0 with -0.1499984740745262, and every other call passes 1
  /// with 0d. BuildTileSet16 to 21 share this layout.
  /// </summary>
  internal static CellStyle3 BuildTileSet15(Workbook3 workbook) {
    // Seven slots. index ends at 7.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 each make the BorderStyle4 call, then calls with first arguments 1 and 2.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    // Slots 2 and 3 each make bmkp().tip(true) and the plain call with 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4 adds a pooled-string call under key -187816304 with first argument 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 5 adds a pooled-string call under key -187867351 with first argument 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // Slot 6 makes no bmkp() call. Its six pooled-string calls all use key -187867528, with first
    // arguments in the order 3, 4, 5, 0, 8, 7.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    // The style string comes from key -188263941.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263941));
    // Slot 6 goes to Context3 0, down to slot 0 going to Context3 3, as in BuildTileSet01.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet15, with 4 after (ColorModel)4 in slots 0 and 1 (now with
  /// 0.7999816888943144) and in every pooled-string call. The plain first-argument-0 calls keep 1
  /// with 0d.
  /// </summary>
  internal static CellStyle3 BuildTileSet16(Workbook3 workbook) {
    // Seven slots, filled in block order.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Only slots 0 and 1 carry a nonzero double in this method.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,4,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,4,0.7999816888943144);
    // Slots 2 and 3 are identical. Unlike BuildTileSet02, their plain call passes 1 with 0d.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4 uses key -187816304 with 4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,4,0d);
    // Slot 5 uses key -187867351 with 4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,4,0d);
    // Slot 6 makes the plain call with 1, then six calls under key -187867528 with 4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,4,0d);
    // The pooled key here is -188263981.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263981));
    // Uses the usual seven-context pairing.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet16, with 5 after (ColorModel)4 in slots 0 and 1 and in the
  /// pooled-string calls.
  /// </summary>
  internal static CellStyle3 BuildTileSet17(Workbook3 workbook) {
    // index runs from 0 to 7 across the seven stores.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 pass 5 with 0.7999816888943144 on both paired calls.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,5,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,5,0.7999816888943144);
    // Slots 2 to 5 pass 1 on their plain call, independent of this method's 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4's pooled call uses key -187816304 and first argument 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,5,0d);
    // Slot 5's pooled call uses key -187867351 and first argument 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,5,0d);
    // Slot 6's six pooled calls pass 5 with 0d, and the last two use first arguments 8 and 7.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,5,0d);
    // The style takes key -188264021.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264021));
    // Context3 0 receives slot 6, the format with the most calls.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet16, with 6 after (ColorModel)4 outside the plain calls.
  /// </summary>
  internal static CellStyle3 BuildTileSet18(Workbook3 workbook) {
    // Seven slots are allocated, one for each AddStep below.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 pass 6 with 0.7999816888943144.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,6,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,6,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4 is the only slot here that uses key -187816304.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,6,0d);
    // Slot 5 is the only slot here that uses key -187867351.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,6,0d);
    // Slot 6 uses key -187867528 for all six of its pooled calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,6,0d);
    // A new style is built on every call, with key -188264061.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264061));
    // Seven steps, with Context3 values 0, 9, 10, 8, 7, 5 and 3.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet16, with 7 after (ColorModel)4 outside the plain calls.
  /// </summary>
  internal static CellStyle3 BuildTileSet19(Workbook3 workbook) {
    // index is 7 once slot 6 is stored.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,7,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,7,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4, under Context3 10, adds the -187816304 call with 7.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,7,0d);
    // Slot 5, under Context3 9, adds the -187867351 call with first argument 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,7,0d);
    // Slot 6, under Context3 0, makes the plain call with 1 and then six pooled calls with 7.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,7,0d);
    // This builder's style key is -188264037.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264037));
    // Registration order runs from slot 6 down to slot 0.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet16, with 8 after (ColorModel)4 outside the plain calls.
  /// </summary>
  internal static CellStyle3 BuildTileSet20(Workbook3 workbook) {
    // A fresh seven-slot array is used, never shared between calls.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,8,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,8,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4 passes 8 on its pooled call and 1 on its plain call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,8,0d);
    // Slot 5 passes 8 on its -187867351 call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,8,0d);
    // Slot 6 passes 8 with 0d on all six pooled-string calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,8,0d);
    // The style string comes from key -188264333.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264333));
    // Each Context3 value is paired with exactly one slot.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet16, with 9 after (ColorModel)4 outside the plain calls. This is the
  /// last builder in this family.
  /// </summary>
  internal static CellStyle3 BuildTileSet21(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,9,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,9,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4 adds a -187816304 call passing 9.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,9,0d);
    // Slot 5 adds a -187867351 call passing 9.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,9,0d);
    // Slot 6's pooled calls use first arguments 3, 4, 5, 0, 8, 7, each passing 9.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,9,0d);
    // The pooled key here is -188264373.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264373));
    // Same pairing as BuildTileSet15.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Builds seven formats. Slot 5 combines bmkp().tip(true) with the BorderStyle4 overload and
  /// paired calls, and slot 6 makes five pooled-string calls with first arguments 3, 4, 5, 0 and 7,
  /// with no 8. Slots 0 and 1 pass 0 with -0.1499984740745262. Every other call passes 1, except
  /// slot 5's plain call, which passes 0. BuildTileSet23 to 28 follow this layout.
  /// </summary>
  internal static CellStyle3 BuildTileSet22(Workbook3 workbook) {
    // Seven slots. index reaches 7.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 match BuildTileSet15's first two slots call for call.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    // Slots 2 and 3 make bmkp().tip(true) and the plain call with 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4 adds a -187816304 pooled call with first argument 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 5's plain call passes 0, while its paired calls after the BorderStyle4 overload pass 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    // Slot 6 makes five pooled calls under key -187867528. First argument 8, which BuildTileSet15
    // uses, is absent here.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    // The style takes key -188264413.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264413));
    // Standard seven-step pairing, Context3 0 first.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet22, with 4 after (ColorModel)4 in every call except the plain ones.
  /// Slots 0 and 1 pass 0.7999816888943144, and slot 6's pooled-string calls pass
  /// 0.3999755851924192.
  /// </summary>
  internal static CellStyle3 BuildTileSet23(Workbook3 workbook) {
    // Seven slots, filled in order.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 pass 4 with 0.7999816888943144 on their paired calls.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,4,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,4,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4's -187816304 call passes 4 with 0d.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,4,0d);
    // Slot 5 keeps 0 on its plain call and passes 4 with 0d on the paired calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0d);
    format.bmjm(2,(ColorModel)4,4,0d);
    // Slot 6's plain call passes 1 with 0d, while its five pooled-string calls pass 4 with
    // 0.3999755851924192.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,4,0.3999755851924192);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,4,0.3999755851924192);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,4,0.3999755851924192);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,4,0.3999755851924192);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,4,0.3999755851924192);
    // The pooled key for this style is -188264389.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264389));
    // Slot-to-context pairing is the same as in BuildTileSet22.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet23, with 5 in place of 4. The doubles 0.7999816888943144 and
  /// 0.3999755851924192 stay in their slots.
  /// </summary>
  internal static CellStyle3 BuildTileSet24(Workbook3 workbook) {
    // Seven slots, indexed 0 to 6.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 pass 5 on both paired calls.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,5,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,5,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,5,0d);
    // Slot 5: plain call with 0, then the BorderStyle4 overload, then paired calls with 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0d);
    format.bmjm(2,(ColorModel)4,5,0d);
    // Slot 6: plain call with 1, then five pooled calls with 5 and 0.3999755851924192.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,5,0.3999755851924192);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,5,0.3999755851924192);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,5,0.3999755851924192);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,5,0.3999755851924192);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,5,0.3999755851924192);
    // This construction uses key -188264429.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264429));
    // Seven steps, in reverse slot order.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet23, with 6 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet25(Workbook3 workbook) {
    // index ends at 7, matching the array length.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,6,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,6,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,6,0d);
    // Slot 5, under Context3 9, pairs bmkp().tip(true) with the BorderStyle4 overload and paired
    // calls passing 6.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0d);
    format.bmjm(2,(ColorModel)4,6,0d);
    // Slot 6, under Context3 0, makes five pooled calls with first arguments 3, 4, 5, 0 and 7,
    // each passing 6.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,6,0.3999755851924192);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,6,0.3999755851924192);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,6,0.3999755851924192);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,6,0.3999755851924192);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,6,0.3999755851924192);
    // The style key is -188264213.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264213));
    // Each of the seven slots gets one AddStep.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet23, with 7 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet26(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,7,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,7,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,7,0d);
    // Slot 5's paired calls pass 7 with 0d.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0d);
    format.bmjm(2,(ColorModel)4,7,0d);
    // Slot 6's pooled calls pass 7 with 0.3999755851924192. Its plain call still passes 1 with 0d.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,7,0.3999755851924192);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,7,0.3999755851924192);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,7,0.3999755851924192);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,7,0.3999755851924192);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,7,0.3999755851924192);
    // The pooled key here is -188264253.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264253));
    // Same pairing as BuildTileSet22.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet23, with 8 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet27(Workbook3 workbook) {
    // One slot per format, seven in all.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,8,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,8,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,8,0d);
    // Slot 5 is the only slot here besides slots 0 and 1 that calls the BorderStyle4 overload.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0d);
    format.bmjm(2,(ColorModel)4,8,0d);
    // Slot 6 passes 8 with 0.3999755851924192 on five pooled calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,8,0.3999755851924192);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,8,0.3999755851924192);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,8,0.3999755851924192);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,8,0.3999755851924192);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,8,0.3999755851924192);
    // The style string comes from key -188264229.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264229));
    // Context3 0 receives slot 6, and Context3 3 receives slot 0.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet23, with 9 in place of 4. This is the last builder in this family.
  /// </summary>
  internal static CellStyle3 BuildTileSet28(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,9,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,9,0.7999816888943144);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,9,0d);
    // Slot 5: plain call with 0, the BorderStyle4 overload, then paired calls with 9.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0d);
    format.bmjm(2,(ColorModel)4,9,0d);
    // Slot 6: plain call with 1, then five pooled calls with 9 and 0.3999755851924192.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,9,0.3999755851924192);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,9,0.3999755851924192);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,9,0.3999755851924192);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,9,0.3999755851924192);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,9,0.3999755851924192);
    // The pooled key for this style is -188264269.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264269));
    // Seven steps in reverse slot order.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Builds seven formats. Slots 2 to 5 all repeat the sequence bmkp().tip(true), the plain call,
  /// the BorderStyle4 overload and the paired calls. They differ only in a trailing pooled-string
  /// call under key -187867571: first argument 5 in slot 4, 0 in slot 5, and none in slots 2 and 3.
  /// Slots 0 and 1 pass 0 with -0.3499862666707358. BuildTileSet30 to 35 use this layout.
  /// </summary>
  internal static CellStyle3 BuildTileSet29(Workbook3 workbook) {
    // Seven slots; index stops at 7.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 pass -0.3499862666707358 on both paired calls.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.3499862666707358);
    format.bmjm(2,(ColorModel)4,0,-0.3499862666707358);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.3499862666707358);
    format.bmjm(2,(ColorModel)4,0,-0.3499862666707358);
    // Slots 2 and 3 make the plain call with 0 and the paired calls with 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    // Slot 3 repeats slot 2's calls exactly.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    // Slot 4 adds a -187867571 call with first argument 5, passing 0 with 0d.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    // Slot 5 adds the same pooled call with first argument 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    // Slot 6 makes no bmkp() call. It makes the plain call with 1, paired calls with 0 and
    // -0.1499984740745262, then pooled calls with first arguments 8 and 7 under key -187867528.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    // The style takes key -188264309.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188264309));
    // The usual seven-context pairing.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet29, with 4 in place of the border ints. Slots 0 and 1 pass 4 with
  /// 0.5999938962981048, slots 2 to 5 pass 4 with 0d on their paired calls, and slot 6 passes 4
  /// with 0.7999816888943144.
  /// </summary>
  internal static CellStyle3 BuildTileSet30(Workbook3 workbook) {
    // Seven slots, one per AddStep.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 each pass 0.5999938962981048 twice.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,4,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,4,0.5999938962981048);
    // Slots 2 and 3 make the plain call with 0 and paired calls with 4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0d);
    format.bmjm(2,(ColorModel)4,4,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0d);
    format.bmjm(2,(ColorModel)4,4,0d);
    // Slot 4's -187867571 call passes 0, not 4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0d);
    format.bmjm(2,(ColorModel)4,4,0d);
    format.bmjm(5,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    // Slot 5 differs from slot 4 only in that pooled call's first argument, 0 instead of 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0d);
    format.bmjm(2,(ColorModel)4,4,0d);
    format.bmjm(0,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    // Slot 6's paired calls pass 4 with 0.7999816888943144, and its pooled calls pass 0 with 0d.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,4,0.7999816888943144);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    // This builder's style key is -188055685.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188055685));
    // Steps are registered from slot 6 down to slot 0.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet30, with 5 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet31(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,5,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,5,0.5999938962981048);
    // Slots 2 and 3 pass 5 on their paired calls and 0 on their plain call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0d);
    format.bmjm(2,(ColorModel)4,5,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0d);
    format.bmjm(2,(ColorModel)4,5,0d);
    // Slots 4 and 5 keep the -187867571 pooled call with 0, for first arguments 5 and 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0d);
    format.bmjm(2,(ColorModel)4,5,0d);
    format.bmjm(5,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0d);
    format.bmjm(2,(ColorModel)4,5,0d);
    format.bmjm(0,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    // Slot 6: plain call with 1, paired calls with 5 and 0.7999816888943144, then pooled calls 8
    // and 7.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,5,0.7999816888943144);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    // The style key here is -188263581.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263581));
    // Same pairing as BuildTileSet29.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet30, with 6 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet32(Workbook3 workbook) {
    // index reaches 7 after slot 6.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,6,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,6,0.5999938962981048);
    // Slots 2 to 5 share the bmkp().tip(true), plain, BorderStyle4 and paired sequence, passing 6.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0d);
    format.bmjm(2,(ColorModel)4,6,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0d);
    format.bmjm(2,(ColorModel)4,6,0d);
    // Slot 4 adds first argument 5 under key -187867571.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0d);
    format.bmjm(2,(ColorModel)4,6,0d);
    format.bmjm(5,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0d);
    format.bmjm(2,(ColorModel)4,6,0d);
    format.bmjm(0,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    // Slot 6's paired calls pass 6 with 0.7999816888943144.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,6,0.7999816888943144);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    // The style takes key -188263558.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263558));
    // Seven AddStep calls, one per slot.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet30, with 7 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet33(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,7,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,7,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0d);
    format.bmjm(2,(ColorModel)4,7,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0d);
    format.bmjm(2,(ColorModel)4,7,0d);
    // Slot 4, under Context3 10, makes the shared sequence plus a -187867571 call with first
    // argument 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0d);
    format.bmjm(2,(ColorModel)4,7,0d);
    format.bmjm(5,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0d);
    format.bmjm(2,(ColorModel)4,7,0d);
    format.bmjm(0,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    // Slot 6, under Context3 0, passes 7 with 0.7999816888943144 on its paired calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,7,0.7999816888943144);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    // The pooled key is -188263587.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263587));
    // Reverse slot order, as in the other seven-slot builders.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet30, with 8 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet34(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,8,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,8,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0d);
    format.bmjm(2,(ColorModel)4,8,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0d);
    format.bmjm(2,(ColorModel)4,8,0d);
    // Slot 4 passes 8 on its paired calls and 0 on its pooled call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0d);
    format.bmjm(2,(ColorModel)4,8,0d);
    format.bmjm(5,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0d);
    format.bmjm(2,(ColorModel)4,8,0d);
    format.bmjm(0,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    // Slot 6 passes 8 on its paired calls and 0 on its pooled 8 and 7 calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,8,0.7999816888943144);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    // This construction uses key -188263628.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263628));
    // Each Context3 value is used once.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet30, with 9 in place of 4. This is the last builder in this family.
  /// </summary>
  internal static CellStyle3 BuildTileSet35(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,9,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,9,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0d);
    format.bmjm(2,(ColorModel)4,9,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0d);
    format.bmjm(2,(ColorModel)4,9,0d);
    // Slot 4 passes 9 on its paired calls and adds the -187867571 call with first argument 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0d);
    format.bmjm(2,(ColorModel)4,9,0d);
    format.bmjm(5,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0d);
    format.bmjm(2,(ColorModel)4,9,0d);
    format.bmjm(0,StringPool.Lookup(-187867571),(ColorModel)4,0,0d);
    // Slot 6: paired calls with 9 and 0.7999816888943144, then pooled calls for first arguments 8
    // and 7.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,9,0.7999816888943144);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,0,0d);
    // The style key is -188263665.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263665));
    // Same pairing as BuildTileSet29.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Builds seven formats. Slot 4 holds only one pooled-string call and no bmkp(). Slots 2, 3 and 5
  /// share the sequence of plain call with 0, BorderStyle4 overload and paired calls, and slot 6
  /// mixes keys -187867528 and -187867351. Every call passes 1 after (ColorModel)4, except in slots
  /// 0 and 1 (0 with -0.1499984740745262) and on the plain calls of slots 2, 3 and 5 (0).
  /// </summary>
  internal static CellStyle3 BuildTileSet36(Workbook3 workbook) {
    // Seven slots; index ends at 7.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 make the BorderStyle4 call and paired calls with 0 and -0.1499984740745262.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    // Slots 2 and 3 make bmkp().tip(true), the plain call with 0, then the BorderStyle4 overload
    // and paired calls with 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    // Slot 4, under Context3 10, makes a single call with key -187816304.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 5 repeats slot 2's calls and adds a -187867351 call with first argument 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // In slot 6, first arguments 3 and 4 use key -187867528, 5 and 0 use -187867351, and 8 and 7
    // return to -187867528.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    // The style takes key -188263450.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263450));
    // Usual seven-context pairing.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same as BuildTileSet36 for slots 0 to 5, except that the paired calls in slots 2, 3 and 5 pass
  /// 4. Slot 6 is reduced to the plain call and two pooled-string calls under key -187867351.
  /// BuildTileSet38 to 41 and 43 repeat this with 5, 6, 7, 8 and 9.
  /// </summary>
  internal static CellStyle3 BuildTileSet37(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    // Slots 2 and 3 pass 0 on the plain call and 4 on the paired calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0d);
    format.bmjm(2,(ColorModel)4,4,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0d);
    format.bmjm(2,(ColorModel)4,4,0d);
    // Slot 4's only call, under key -187816304, keeps 1 rather than 4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 5 passes 4 on its paired calls and 1 on its -187867351 call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0d);
    format.bmjm(2,(ColorModel)4,4,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // Slot 6 makes no calls with first arguments 3, 4, 8 or 7, only 5 and 0 under key -187867351.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // The pooled key here is -188263431.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263431));
    // Same pairing as BuildTileSet36.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet37, with 5 on the paired calls of slots 2, 3 and 5.
  /// </summary>
  internal static CellStyle3 BuildTileSet38(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0d);
    format.bmjm(2,(ColorModel)4,5,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0d);
    format.bmjm(2,(ColorModel)4,5,0d);
    // Slot 4 makes no bmkp() call and just one -187816304 call with 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 5's paired calls pass 5, and its pooled call passes 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0d);
    format.bmjm(2,(ColorModel)4,5,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // Slot 6's three calls all pass 1 after (ColorModel)4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // The style key is -188263472.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263472));
    // Seven steps, Context3 0 first.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet37, with 6 on the paired calls of slots 2, 3 and 5.
  /// </summary>
  internal static CellStyle3 BuildTileSet39(Workbook3 workbook) {
    // index ends at 7.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0d);
    format.bmjm(2,(ColorModel)4,6,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0d);
    format.bmjm(2,(ColorModel)4,6,0d);
    // Slot 4 stays a single-call format.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 5's paired calls pass 6.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0d);
    format.bmjm(2,(ColorModel)4,6,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // Slot 6 makes the plain call and then the -187867351 calls for first arguments 5 and 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // This style uses key -188263509.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263509));
    // Reverse slot order, as in BuildTileSet36.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet37, with 7 on the paired calls of slots 2, 3 and 5.
  /// </summary>
  internal static CellStyle3 BuildTileSet40(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0d);
    format.bmjm(2,(ColorModel)4,7,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0d);
    format.bmjm(2,(ColorModel)4,7,0d);
    // Slot 4 is registered under Context3 10.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 5 is registered under Context3 9, with paired calls passing 7.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0d);
    format.bmjm(2,(ColorModel)4,7,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // Slot 6 is registered under Context3 0, and all its calls pass 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // The pooled key is -188263550.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263550));
    // Each Context3 value receives one slot.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet37, with 8 on the paired calls of slots 2, 3 and 5.
  /// </summary>
  internal static CellStyle3 BuildTileSet41(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0d);
    format.bmjm(2,(ColorModel)4,8,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0d);
    format.bmjm(2,(ColorModel)4,8,0d);
    // Slot 4 makes a single -187816304 call with 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 5's paired calls pass 8.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0d);
    format.bmjm(2,(ColorModel)4,8,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // Slot 6 makes three calls, all passing 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // The style takes key -188263835.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263835));
    // Same pairing as BuildTileSet36.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Builds seven formats. Slots 2, 3 and 5 are configured alike, with bmkp().tip(true) and one
  /// plain call with 1. Slot 4 adds a pooled-string call under key -187867351, and slot 6 combines
  /// the BorderStyle4 overload, paired calls with 0 and -0.1499984740745262, and six pooled calls
  /// under -187867528. Slots 0 and 1 pass 0 with -0.3499862666707358.
  /// </summary>
  internal static CellStyle3 BuildTileSet42(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 pass -0.3499862666707358 on both paired calls.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.3499862666707358);
    format.bmjm(2,(ColorModel)4,0,-0.3499862666707358);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.3499862666707358);
    format.bmjm(2,(ColorModel)4,0,-0.3499862666707358);
    // Slots 2 and 3 make only tip(true) and the plain call with 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4 adds a -187867351 call with first argument 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // Slot 5 matches slots 2 and 3 call for call, although it is registered under Context3 9.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6 makes no bmkp() call. It makes pooled calls for first arguments 3, 4, 5, 0, 8 and 7,
    // each passing 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,1,0d);
    // The pooled key here is -188263812.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263812));
    // Usual seven-step pairing.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet37, with 9 on the paired calls of slots 2, 3 and 5.
  /// </summary>
  internal static CellStyle3 BuildTileSet43(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0d);
    format.bmjm(2,(ColorModel)4,9,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0d);
    format.bmjm(2,(ColorModel)4,9,0d);
    // Slot 4 makes only its -187816304 call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 5's paired calls pass 9, and its pooled call passes 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0d);
    format.bmjm(2,(ColorModel)4,9,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // Slot 6 makes the plain call and two -187867351 calls, all passing 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,1,0d);
    // The style key is -188263849.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263849));
    // Same pairing as BuildTileSet36.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet42, with 4 wherever BuildTileSet42 passes 0 on paired and pooled
  /// calls. Slots 0 and 1 pass 0.5999938962981048, slot 6's paired calls pass 0.7999816888943144,
  /// and its six pooled calls pass 0.3999755851924192. Plain calls keep 1 with 0d. BuildTileSet45
  /// to 49 repeat this with 5 to 9.
  /// </summary>
  internal static CellStyle3 BuildTileSet44(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 pass 4 with 0.5999938962981048.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,4,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,4,0.5999938962981048);
    // Slots 2 and 3 make tip(true) and the plain call with 1 only.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4's -187867351 call passes 4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,4,0d);
    // Slot 5 is identical to slots 2 and 3.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6 carries three different doubles: 0d on the plain call, 0.7999816888943144 on the
    // paired calls, and 0.3999755851924192 on the pooled calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,4,0.7999816888943144);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,4,0.3999755851924192);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,4,0.3999755851924192);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,4,0.3999755851924192);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,4,0.3999755851924192);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,4,0.3999755851924192);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,4,0.3999755851924192);
    // The style takes key -188263890.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263890));
    // Seven steps in reverse slot order.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet44, with 5 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet45(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,5,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,5,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4 adds a -187867351 call with first argument 5 and 5 after (ColorModel)4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,5,0d);
    // Slot 5 carries only tip(true) and the plain call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6 passes 5 on its paired calls and on all six pooled calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,5,0.7999816888943144);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,5,0.3999755851924192);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,5,0.3999755851924192);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,5,0.3999755851924192);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,5,0.3999755851924192);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,5,0.3999755851924192);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,5,0.3999755851924192);
    // The pooled key is -188263935.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263935));
    // Same pairing as BuildTileSet44.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet44, with 6 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet46(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,6,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,6,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4's extra pooled call passes 6.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,6,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6: plain call with 1, paired calls with 6 and 0.7999816888943144, then six pooled calls
    // with 6 and 0.3999755851924192.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,6,0.7999816888943144);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,6,0.3999755851924192);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,6,0.3999755851924192);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,6,0.3999755851924192);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,6,0.3999755851924192);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,6,0.3999755851924192);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,6,0.3999755851924192);
    // This style uses key -188263912.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263912));
    // Seven AddStep calls, Context3 0 first.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet44, with 7 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet47(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,7,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,7,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4, under Context3 10, adds a pooled call passing 7.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,7,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6, under Context3 0, passes 7 on its paired calls and on its pooled calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,7,0.7999816888943144);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,7,0.3999755851924192);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,7,0.3999755851924192);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,7,0.3999755851924192);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,7,0.3999755851924192);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,7,0.3999755851924192);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,7,0.3999755851924192);
    // The style key is -188263693.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263693));
    // Usual seven-context pairing.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet44, with 8 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet48(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,8,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,8,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4 passes 8 on its -187867351 call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,8,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6 passes 8 on its paired and pooled calls and 1 on its plain call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,8,0.7999816888943144);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,8,0.3999755851924192);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,8,0.3999755851924192);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,8,0.3999755851924192);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,8,0.3999755851924192);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,8,0.3999755851924192);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,8,0.3999755851924192);
    // The pooled key here is -188263734.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263734));
    // Reverse slot order.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet44, with 9 in place of 4. This is the last builder in this family.
  /// </summary>
  internal static CellStyle3 BuildTileSet49(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,9,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,9,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4 passes 9 on its pooled call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,9,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 6's six pooled calls pass 9 with 0.3999755851924192.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,9,0.7999816888943144);
    format.bmjm(3,StringPool.Lookup(-187867528),(ColorModel)4,9,0.3999755851924192);
    format.bmjm(4,StringPool.Lookup(-187867528),(ColorModel)4,9,0.3999755851924192);
    format.bmjm(5,StringPool.Lookup(-187867528),(ColorModel)4,9,0.3999755851924192);
    format.bmjm(0,StringPool.Lookup(-187867528),(ColorModel)4,9,0.3999755851924192);
    format.bmjm(8,StringPool.Lookup(-187867528),(ColorModel)4,9,0.3999755851924192);
    format.bmjm(7,StringPool.Lookup(-187867528),(ColorModel)4,9,0.3999755851924192);
    // The style takes key -188263763.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263763));
    // Same pairing as BuildTileSet44.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Builds seven formats in which every slot calls the BorderStyle4 overload. Slots 2 to 5 each
  /// end with one pooled-string call under key -187867351, with first argument 3, 4, 5 and 0
  /// respectively. The paired calls pass 1, while the plain and pooled calls pass 0. The doubles on
  /// the paired calls are 0.249977111117893 in slots 0 to 3, 0.1499984740745262 in slot 4, 0d in
  /// slot 5 and 0.4499954222235786 in slot 6.
  /// </summary>
  internal static CellStyle3 BuildTileSet50(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 pass 1 with 0.249977111117893 on both paired calls.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0.249977111117893);
    format.bmjm(2,(ColorModel)4,1,0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0.249977111117893);
    format.bmjm(2,(ColorModel)4,1,0.249977111117893);
    // Slot 2's paired calls use the same double as slot 0, and its pooled call uses first argument
    // 3.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0.249977111117893);
    format.bmjm(2,(ColorModel)4,1,0.249977111117893);
    format.bmjm(3,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 3 differs from slot 2 only in the pooled call's first argument, 4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0.249977111117893);
    format.bmjm(2,(ColorModel)4,1,0.249977111117893);
    format.bmjm(4,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 4 changes the paired double to 0.1499984740745262 and uses first argument 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0.1499984740745262);
    format.bmjm(2,(ColorModel)4,1,0.1499984740745262);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 5 uses 0d on its paired calls and first argument 0 on its pooled call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 6 makes no bmkp() call and no pooled call. Its paired calls pass 0.4499954222235786.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0.4499954222235786);
    format.bmjm(2,(ColorModel)4,1,0.4499954222235786);
    // The pooled key is -188263804.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263804));
    // Seven steps in reverse slot order.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet50, with 4 on the paired calls and negative doubles:
  /// -0.249977111117893 in slots 0 to 3, -0.499984740745262 in slot 4, and 0d in slot 6. Slot 5's
  /// paired calls still pass 1 with 0d. BuildTileSet52 to 56 repeat this with 5 to 9.
  /// </summary>
  internal static CellStyle3 BuildTileSet51(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 pass 4 with -0.249977111117893.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,4,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,4,-0.249977111117893);
    // Slot 2 has the same paired double as slot 0 and pooled first argument 3.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,4,-0.249977111117893);
    format.bmjm(3,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,4,-0.249977111117893);
    format.bmjm(4,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 4 doubles the magnitude to -0.499984740745262 and uses pooled first argument 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,-0.499984740745262);
    format.bmjm(2,(ColorModel)4,4,-0.499984740745262);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 5 passes 1 on its paired calls, not 4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 6 passes 4 with 0d on its paired calls and makes no pooled call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0d);
    format.bmjm(2,(ColorModel)4,4,0d);
    // The style key is -188263790.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263790));
    // Same pairing as BuildTileSet50.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet51, with 5 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet52(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,5,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,5,-0.249977111117893);
    // Slots 2 and 3 pass 5 with -0.249977111117893, with pooled first arguments 3 and 4.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,5,-0.249977111117893);
    format.bmjm(3,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,5,-0.249977111117893);
    format.bmjm(4,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 4 passes 5 with -0.499984740745262.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,-0.499984740745262);
    format.bmjm(2,(ColorModel)4,5,-0.499984740745262);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 5 passes 1 with 0d on its paired calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 6 passes 5 with 0d.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0d);
    format.bmjm(2,(ColorModel)4,5,0d);
    // The pooled key is -188263064.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263064));
    // Reverse slot order, Context3 0 first.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet51, with 6 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet53(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,6,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,6,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,6,-0.249977111117893);
    format.bmjm(3,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,6,-0.249977111117893);
    format.bmjm(4,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 4's paired calls pass 6 with -0.499984740745262.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,-0.499984740745262);
    format.bmjm(2,(ColorModel)4,6,-0.499984740745262);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 5's paired calls pass 1, independent of the 6 used elsewhere.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 6 passes 6 with 0d and has no bmkp() call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0d);
    format.bmjm(2,(ColorModel)4,6,0d);
    // The style takes key -188263098.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263098));
    // Seven steps.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet51, with 7 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet54(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,7,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,7,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,7,-0.249977111117893);
    format.bmjm(3,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,7,-0.249977111117893);
    format.bmjm(4,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 4 passes 7 with -0.499984740745262 and adds pooled first argument 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,-0.499984740745262);
    format.bmjm(2,(ColorModel)4,7,-0.499984740745262);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 5 passes 1 with 0d and adds pooled first argument 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 6 passes 7 with 0d.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0d);
    format.bmjm(2,(ColorModel)4,7,0d);
    // The pooled key is -188263076.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263076));
    // Same pairing as BuildTileSet50.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet51, with 8 in place of 4.
  /// </summary>
  internal static CellStyle3 BuildTileSet55(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,8,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,8,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,8,-0.249977111117893);
    format.bmjm(3,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,8,-0.249977111117893);
    format.bmjm(4,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 4 passes 8 with -0.499984740745262.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,-0.499984740745262);
    format.bmjm(2,(ColorModel)4,8,-0.499984740745262);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 5 passes 1 on its paired calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 6 passes 8 with 0d.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0d);
    format.bmjm(2,(ColorModel)4,8,0d);
    // The style key is -188263126.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263126));
    // Reverse slot order.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet51, with 9 in place of 4. This is the last builder in this family.
  /// </summary>
  internal static CellStyle3 BuildTileSet56(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,9,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,9,-0.249977111117893);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,9,-0.249977111117893);
    format.bmjm(3,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,-0.249977111117893);
    format.bmjm(2,(ColorModel)4,9,-0.249977111117893);
    format.bmjm(4,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 4 passes 9 with -0.499984740745262 and adds pooled first argument 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,-0.499984740745262);
    format.bmjm(2,(ColorModel)4,9,-0.499984740745262);
    format.bmjm(5,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 5 passes 1 with 0d and adds pooled first argument 0.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    format.bmjm(0,StringPool.Lookup(-187867351),(ColorModel)4,0,0d);
    // Slot 6 passes 9 with 0d.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0d);
    format.bmjm(2,(ColorModel)4,9,0d);
    // The pooled key is -188263168.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263168));
    // Same pairing as BuildTileSet50.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Builds seven formats in which two slots skip bmkp(). Slot 5 holds the plain call with 0 plus
  /// the BorderStyle4 overload and paired calls with 1. Slot 6 holds only the BorderStyle4 overload
  /// and paired calls with 0 and -0.1499984740745262. Slots 0 and 1 pass 0 with
  /// -0.3499862666707358.
  /// </summary>
  internal static CellStyle3 BuildTileSet57(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 pass -0.3499862666707358 on their paired calls.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.3499862666707358);
    format.bmjm(2,(ColorModel)4,0,-0.3499862666707358);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.3499862666707358);
    format.bmjm(2,(ColorModel)4,0,-0.3499862666707358);
    // Slots 2 and 3 make tip(true) and the plain call with 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4 adds a -187816304 call with first argument 5.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 5 has no bmkp() call. It makes the plain call with 0, then the BorderStyle4 overload
    // and paired calls with 1.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,1,0d);
    format.bmjm(2,(ColorModel)4,1,0d);
    // In this builder and in BuildTileSet58 to 60, the final slot makes no first-argument-0 call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,0,-0.1499984740745262);
    format.bmjm(2,(ColorModel)4,0,-0.1499984740745262);
    // The style takes key -188263138.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188263138));
    // Seven steps in reverse slot order.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet57, with two different ints. Slots 0, 1 and 6 pass 4 (with
  /// 0.5999938962981048 and 0.7999816888943144), and slot 5's paired calls pass 5. Slots 2 to 4
  /// keep 1, including the -187816304 call. BuildTileSet59 and 60 use the pairs 6/7 and 8/9.
  /// </summary>
  internal static CellStyle3 BuildTileSet58(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    // Slots 0 and 1 pass 4 with 0.5999938962981048.
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,4,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,4,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    // Slot 4 keeps 1 on both its plain call and its -187816304 call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 5's paired calls pass 5, the only use of 5 in this method.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,5,0d);
    format.bmjm(2,(ColorModel)4,5,0d);
    // Slot 6 passes 4 with 0.7999816888943144.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,4,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,4,0.7999816888943144);
    // The pooled key is -188262924.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188262924));
    // Same pairing as BuildTileSet57.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet58, with 6 in slots 0, 1 and 6 and 7 in slot 5's paired calls.
  /// </summary>
  internal static CellStyle3 BuildTileSet59(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,6,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,6,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 5 passes 7 with 0d on its paired calls.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,7,0d);
    format.bmjm(2,(ColorModel)4,7,0d);
    // Slot 6 passes 6 with 0.7999816888943144 and has no bmkp() call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,6,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,6,0.7999816888943144);
    // The style key is -188262974.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188262974));
    // Reverse slot order.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  /// <summary>
  /// Same layout as BuildTileSet58, with 8 in slots 0, 1 and 6 and 9 in slot 5's paired calls.
  /// </summary>
  internal static CellStyle3 BuildTileSet60(Workbook3 workbook) {
    // Seven slots.
    CellFormat7[] formats=new CellFormat7[7];
    int index=0;
    CellFormat7 format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,8,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.5999938962981048);
    format.bmjm(2,(ColorModel)4,8,0.5999938962981048);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmkp().tip(true);
    format.bmjm(0,(ColorModel)4,1,0d);
    format.bmjm(5,StringPool.Lookup(-187816304),(ColorModel)4,1,0d);
    // Slot 5 passes 9 with 0d on its paired calls and 0 on its plain call.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm(0,(ColorModel)4,0,0d);
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,9,0d);
    format.bmjm(2,(ColorModel)4,9,0d);
    // Slot 6 passes 8 with 0.7999816888943144 on its paired calls only.
    format=new CellFormat7(workbook);
    formats[index++]=format;
    format.bmjm((BorderStyle4)1);
    format.bmjm(1,(ColorModel)4,8,0.7999816888943144);
    format.bmjm(2,(ColorModel)4,8,0.7999816888943144);
    // The pooled key is -188262949.
    CellStyle3 style=new CellStyle3(workbook.bcyq(),StringPool.Lookup(-188262949));
    // Same pairing as BuildTileSet57.
    style.AddStep((Context3)0,1,formats[6]);
    style.AddStep((Context3)9,1,formats[5]);
    style.AddStep((Context3)10,1,formats[4]);
    style.AddStep((Context3)8,1,formats[3]);
    style.AddStep((Context3)7,1,formats[2]);
    style.AddStep((Context3)5,1,formats[1]);
    style.AddStep((Context3)3,1,formats[0]);
    return style;
    }
  }
