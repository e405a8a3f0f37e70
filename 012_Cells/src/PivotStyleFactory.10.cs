/// <summary>
/// Builds named CellStyle3 objects, one per static method, each by the same three steps: create a
/// fixed number of CellFormat7 instances for the given workbook, configure each through overloads
/// of bmjm (and for some, bmkp().tip(true)), then register them on a new CellStyle3 with AddStep,
/// pairing each format with a Context3 value. The class holds no fields, so every call builds new
/// CellFormat7 and CellStyle3 instances and nothing carries over between calls. CreateSheetTwo
/// through CreateSheetSix are one template that differs only in the integer after ColorModel 4 in
/// the varying calls (5, 6, 7, 8, 9) and in the name key. CreateSheetOne uses its own set of
/// thirteen formats.
/// </summary>
internal sealed class PivotStyleFactory {
  /// <summary>
  /// Builds a style from thirteen formats. The array length must match the thirteen new CellFormat7
  /// blocks below: one more block would throw IndexOutOfRangeException at formats[index++], and one
  /// fewer would leave formats[12] null when it is passed to AddStep.
  /// </summary>
  internal static CellStyle3 CreateSheetOne(Workbook3 workbook) {
    CellFormat7 format = null;
    CellFormat7[] formats = new CellFormat7[13];
    // index counts the formats created so far and is also the next free slot; after the last block
    // it equals 13, the array length.
    int index = 0;
    // formats[0] gets two calls to the five-argument overload with the same string key, ColorModel
    // 4, 0 and -0.1499984740745262, differing only in the first argument (5, then 0); it ends up
    // bound to Context3 2.
    format = new CellFormat7(workbook);
    // Each block stores its format before configuring it, so its slot is fixed by how many blocks
    // come before it. For example, the third block runs with index 2, fills formats[2] and leaves
    // index at 3. Inserting or removing a block therefore shifts every later slot and changes the
    // AddStep pairing at the end.
    formats[index++] = format;
    format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel) 4, 0, -0.1499984740745262);
    format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel) 4, 0, -0.1499984740745262);
    // formats[1] repeats the two calls of formats[0] exactly but is a separate instance, bound to
    // Context3 1.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel) 4, 0, -0.1499984740745262);
    format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel) 4, 0, -0.1499984740745262);
    // formats[2] applies the BorderStyle4 overload with 1, the four-argument overload for first
    // arguments 1 and 2, and one five-argument call for 0; bound to Context3 26.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 0, -0.1499984740745262);
    format.bmjm(2, (ColorModel) 4, 0, -0.1499984740745262);
    format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel) 4, 0, -0.1499984740745262);
    // formats[3] opens with a four-argument call whose double is 0.0, then uses
    // -0.3499862666707358 rather than -0.1499984740745262 for first arguments 1 and 2, and ends
    // with five-argument calls for 0 and 7; bound to Context3 25.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(0, (ColorModel) 4, 0, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 0, -0.3499862666707358);
    format.bmjm(2, (ColorModel) 4, 0, -0.3499862666707358);
    format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel) 4, 0, -0.1499984740745262);
    format.bmjm(7, StringPool.Lookup(-187867528), (ColorModel) 4, 0, -0.1499984740745262);
    // formats[4] has a single five-argument call and is bound to Context3 22, a context the other
    // five methods do not use.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel) 4, 0, -0.1499984740745262);
    // formats[5] is the first format to call bmkp().tip(true), and it passes 1 rather than 0 in
    // the third position of its first four-argument call; bound to Context3 20.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 0, -0.1499984740745262);
    format.bmjm(2, (ColorModel) 4, 0, -0.1499984740745262);
    // formats[6] has the same shape as formats[5] but passes 0 in that position and
    // -0.3499862666707358 for first arguments 1 and 2; bound to Context3 19.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 0, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 0, -0.3499862666707358);
    format.bmjm(2, (ColorModel) 4, 0, -0.3499862666707358);
    // formats[7] sets only tip(true) and one four-argument call; it is bound to Context3 11,
    // which, like 22, appears only in this method.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 0, 0.0);
    // formats[8] and formats[9] switch to 1 in the fourth position and the positive
    // 0.499984740745262. formats[8] covers first arguments 3 and 4, and formats[9] covers 5, 0 and
    // 7; they go to Context3 3 and 5.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel) 4, 1, 0.499984740745262);
    format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel) 4, 1, 0.499984740745262);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel) 4, 1, 0.499984740745262);
    format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel) 4, 1, 0.499984740745262);
    format.bmjm(7, StringPool.Lookup(-187867528), (ColorModel) 4, 1, 0.499984740745262);
    // formats[10] is the only format in this method that uses the second string key; bound to
    // Context3 29.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm(5, StringPool.Lookup(-187816304), (ColorModel) 4, 1, 0.499984740745262);
    // formats[11] pairs the four-argument calls for 1 and 2 at 1 and 0.499984740745262 with a
    // five-argument call for 7; bound to Context3 9.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(0, (ColorModel) 4, 0, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 1, 0.499984740745262);
    format.bmjm(2, (ColorModel) 4, 1, 0.499984740745262);
    format.bmjm(7, StringPool.Lookup(-187867528), (ColorModel) 4, 1, 0.499984740745262);
    // formats[12], created last, is the format named in the first AddStep, for Context3 0.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm(7, StringPool.Lookup(-187867528), (ColorModel) 4, 0, -0.1499984740745262);
    // The style takes the value of workbook.bcyq() and a name looked up from the string pool. The
    // steps below read the array in reverse creation order, from 12 down to 0, each with 1 as its
    // middle argument.
    CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188063041));
    // Each call names both the context and the slot, so moving these lines changes only the order
    // of AddStep calls, not which format a context gets.
    style.AddStep((Context3) 0, 1, formats[12]);
    style.AddStep((Context3) 9, 1, formats[11]);
    style.AddStep((Context3) 29, 1, formats[10]);
    style.AddStep((Context3) 5, 1, formats[9]);
    style.AddStep((Context3) 3, 1, formats[8]);
    style.AddStep((Context3) 11, 1, formats[7]);
    style.AddStep((Context3) 19, 1, formats[6]);
    style.AddStep((Context3) 20, 1, formats[5]);
    style.AddStep((Context3) 22, 1, formats[4]);
    style.AddStep((Context3) 25, 1, formats[3]);
    style.AddStep((Context3) 26, 1, formats[2]);
    style.AddStep((Context3) 1, 1, formats[1]);
    style.AddStep((Context3) 2, 1, formats[0]);
    return style;
  }

  /// <summary>
  /// Builds a style from twelve formats on the template shared with the next four methods, with 5
  /// as the integer after ColorModel 4 wherever the template varies it. Compared with
  /// CreateSheetOne, it has no step for Context3 11 or 22 and adds one for Context3 15, so twelve
  /// contexts map to twelve formats.
  /// </summary>
  internal static CellStyle3 CreateSheetTwo(Workbook3 workbook) {
    CellFormat7 format = null;
    // Twelve slots, one per block below; the same length-to-block rule as in CreateSheetOne
    // applies.
    CellFormat7[] formats = new CellFormat7[12];
    int index = 0;
    // formats[0] and formats[1] get the same three calls (BorderStyle4 1, then first arguments 1
    // and 2 with 5 and 0.7999816888943144) and are bound to Context3 2 and 1.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 5, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 5, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 5, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 5, 0.7999816888943144);
    // formats[2] and formats[4] are also identical, tip(true) plus one four-argument call with 0
    // and 1, and go to Context3 26 and 20; formats[3] adds the border calls to that base and goes
    // to Context3 25.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 5, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 5, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    // formats[5] has the shape of formats[3] with 0.5999938962981048 in place of
    // 0.7999816888943144; bound to Context3 19.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 5, 0.5999938962981048);
    format.bmjm(2, (ColorModel) 4, 5, 0.5999938962981048);
    // formats[6] applies the second string key for first arguments 3, 4, 5 and 0; it is bound to
    // Context3 15, the context this template uses in place of 11 and 22.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm(3, StringPool.Lookup(-187867351), (ColorModel) 4, 5, 0.5999938962981048);
    format.bmjm(4, StringPool.Lookup(-187867351), (ColorModel) 4, 5, 0.5999938962981048);
    format.bmjm(5, StringPool.Lookup(-187867351), (ColorModel) 4, 5, 0.5999938962981048);
    format.bmjm(0, StringPool.Lookup(-187867351), (ColorModel) 4, 5, 0.5999938962981048);
    // formats[7] and formats[8] use the first string key with 0.3999755851924192, for first
    // arguments 3 and 4 and for 5, 0 and 7; bound to Context3 3 and 5.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel) 4, 5, 0.3999755851924192);
    format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel) 4, 5, 0.3999755851924192);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel) 4, 5, 0.3999755851924192);
    format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel) 4, 5, 0.3999755851924192);
    format.bmjm(7, StringPool.Lookup(-187867528), (ColorModel) 4, 5, 0.3999755851924192);
    // formats[9] is the only format here that uses both string keys, the first for 5 and the
    // second for 0, each with -0.249977111117893; bound to Context3 29.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel) 4, 5, -0.249977111117893);
    format.bmjm(0, StringPool.Lookup(-187867351), (ColorModel) 4, 5, -0.249977111117893);
    // formats[10] passes 0.0 for first arguments 1 and 2 after the BorderStyle4 call, then the
    // second key for 5; bound to Context3 9.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 0, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 5, 0.0);
    format.bmjm(2, (ColorModel) 4, 5, 0.0);
    format.bmjm(5, StringPool.Lookup(-187867351), (ColorModel) 4, 5, -0.249977111117893);
    // formats[11] repeats the four-argument call of formats[2] without tip(true) and is the
    // Context3 0 entry.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    // Apart from the integer after ColorModel 4, this name key is the only thing that sets this
    // method apart from the other four template copies; the AddStep list is the same in all five.
    CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188062249));
    style.AddStep((Context3) 0, 1, formats[11]);
    style.AddStep((Context3) 9, 1, formats[10]);
    style.AddStep((Context3) 29, 1, formats[9]);
    style.AddStep((Context3) 5, 1, formats[8]);
    style.AddStep((Context3) 3, 1, formats[7]);
    style.AddStep((Context3) 15, 1, formats[6]);
    style.AddStep((Context3) 19, 1, formats[5]);
    style.AddStep((Context3) 20, 1, formats[4]);
    style.AddStep((Context3) 25, 1, formats[3]);
    style.AddStep((Context3) 26, 1, formats[2]);
    style.AddStep((Context3) 1, 1, formats[1]);
    style.AddStep((Context3) 2, 1, formats[0]);
    return style;
  }

  /// <summary>
  /// The CreateSheetTwo template with 6 in place of 5 in every varying call and its own name key.
  /// Keeping the five copies matching means applying any template change to each of them.
  /// </summary>
  internal static CellStyle3 CreateSheetThree(Workbook3 workbook) {
    CellFormat7 format = null;
    // Twelve slots; the block count below must stay at twelve for the AddStep indexes to be
    // filled.
    CellFormat7[] formats = new CellFormat7[12];
    int index = 0;
    // Slots pair with contexts as in CreateSheetTwo, from formats[0] with Context3 2 down to
    // formats[11] with Context3 0.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 6, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 6, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 6, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 6, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 6, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 6, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 6, 0.5999938962981048);
    format.bmjm(2, (ColorModel) 4, 6, 0.5999938962981048);
    // formats[6] again carries the second string key for first arguments 3, 4, 5 and 0 and takes
    // Context3 15.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm(3, StringPool.Lookup(-187867351), (ColorModel) 4, 6, 0.5999938962981048);
    format.bmjm(4, StringPool.Lookup(-187867351), (ColorModel) 4, 6, 0.5999938962981048);
    format.bmjm(5, StringPool.Lookup(-187867351), (ColorModel) 4, 6, 0.5999938962981048);
    format.bmjm(0, StringPool.Lookup(-187867351), (ColorModel) 4, 6, 0.5999938962981048);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel) 4, 6, 0.3999755851924192);
    format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel) 4, 6, 0.3999755851924192);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel) 4, 6, 0.3999755851924192);
    format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel) 4, 6, 0.3999755851924192);
    format.bmjm(7, StringPool.Lookup(-187867528), (ColorModel) 4, 6, 0.3999755851924192);
    // formats[9] is again the only format with both string keys.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel) 4, 6, -0.249977111117893);
    format.bmjm(0, StringPool.Lookup(-187867351), (ColorModel) 4, 6, -0.249977111117893);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 0, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 6, 0.0);
    format.bmjm(2, (ColorModel) 4, 6, 0.0);
    format.bmjm(5, StringPool.Lookup(-187867351), (ColorModel) 4, 6, -0.249977111117893);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    // Only the name key differs from the other template methods here.
    CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188062290));
    style.AddStep((Context3) 0, 1, formats[11]);
    style.AddStep((Context3) 9, 1, formats[10]);
    style.AddStep((Context3) 29, 1, formats[9]);
    style.AddStep((Context3) 5, 1, formats[8]);
    style.AddStep((Context3) 3, 1, formats[7]);
    style.AddStep((Context3) 15, 1, formats[6]);
    style.AddStep((Context3) 19, 1, formats[5]);
    style.AddStep((Context3) 20, 1, formats[4]);
    style.AddStep((Context3) 25, 1, formats[3]);
    style.AddStep((Context3) 26, 1, formats[2]);
    style.AddStep((Context3) 1, 1, formats[1]);
    style.AddStep((Context3) 2, 1, formats[0]);
    return style;
  }

  /// <summary>
  /// The CreateSheetTwo template with 7 in every varying call and its own name key.
  /// </summary>
  internal static CellStyle3 CreateSheetFour(Workbook3 workbook) {
    CellFormat7 format = null;
    CellFormat7[] formats = new CellFormat7[12];
    int index = 0;
    // formats[0] and formats[1] remain identical, bound to Context3 2 and 1.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 7, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 7, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 7, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 7, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 7, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 7, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 7, 0.5999938962981048);
    format.bmjm(2, (ColorModel) 4, 7, 0.5999938962981048);
    // formats[6], with the second string key four times, is the Context3 15 entry.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm(3, StringPool.Lookup(-187867351), (ColorModel) 4, 7, 0.5999938962981048);
    format.bmjm(4, StringPool.Lookup(-187867351), (ColorModel) 4, 7, 0.5999938962981048);
    format.bmjm(5, StringPool.Lookup(-187867351), (ColorModel) 4, 7, 0.5999938962981048);
    format.bmjm(0, StringPool.Lookup(-187867351), (ColorModel) 4, 7, 0.5999938962981048);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel) 4, 7, 0.3999755851924192);
    format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel) 4, 7, 0.3999755851924192);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel) 4, 7, 0.3999755851924192);
    format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel) 4, 7, 0.3999755851924192);
    format.bmjm(7, StringPool.Lookup(-187867528), (ColorModel) 4, 7, 0.3999755851924192);
    // formats[9], using both string keys with -0.249977111117893, goes to Context3 29.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel) 4, 7, -0.249977111117893);
    format.bmjm(0, StringPool.Lookup(-187867351), (ColorModel) 4, 7, -0.249977111117893);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 0, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 7, 0.0);
    format.bmjm(2, (ColorModel) 4, 7, 0.0);
    format.bmjm(5, StringPool.Lookup(-187867351), (ColorModel) 4, 7, -0.249977111117893);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    // Only the name key differs here; the step list matches the other copies.
    CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188062335));
    style.AddStep((Context3) 0, 1, formats[11]);
    style.AddStep((Context3) 9, 1, formats[10]);
    style.AddStep((Context3) 29, 1, formats[9]);
    style.AddStep((Context3) 5, 1, formats[8]);
    style.AddStep((Context3) 3, 1, formats[7]);
    style.AddStep((Context3) 15, 1, formats[6]);
    style.AddStep((Context3) 19, 1, formats[5]);
    style.AddStep((Context3) 20, 1, formats[4]);
    style.AddStep((Context3) 25, 1, formats[3]);
    style.AddStep((Context3) 26, 1, formats[2]);
    style.AddStep((Context3) 1, 1, formats[1]);
    style.AddStep((Context3) 2, 1, formats[0]);
    return style;
  }

  /// <summary>
  /// The CreateSheetTwo template with 8 in every varying call and its own name key.
  /// </summary>
  internal static CellStyle3 CreateSheetFive(Workbook3 workbook) {
    CellFormat7 format = null;
    CellFormat7[] formats = new CellFormat7[12];
    int index = 0;
    // Creation order fixes the slots; formats[11] is still the last block and the Context3 0
    // entry.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 8, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 8, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 8, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 8, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 8, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 8, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 8, 0.5999938962981048);
    format.bmjm(2, (ColorModel) 4, 8, 0.5999938962981048);
    // formats[6] uses the second string key and is bound to Context3 15.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm(3, StringPool.Lookup(-187867351), (ColorModel) 4, 8, 0.5999938962981048);
    format.bmjm(4, StringPool.Lookup(-187867351), (ColorModel) 4, 8, 0.5999938962981048);
    format.bmjm(5, StringPool.Lookup(-187867351), (ColorModel) 4, 8, 0.5999938962981048);
    format.bmjm(0, StringPool.Lookup(-187867351), (ColorModel) 4, 8, 0.5999938962981048);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel) 4, 8, 0.3999755851924192);
    format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel) 4, 8, 0.3999755851924192);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel) 4, 8, 0.3999755851924192);
    format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel) 4, 8, 0.3999755851924192);
    format.bmjm(7, StringPool.Lookup(-187867528), (ColorModel) 4, 8, 0.3999755851924192);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel) 4, 8, -0.249977111117893);
    format.bmjm(0, StringPool.Lookup(-187867351), (ColorModel) 4, 8, -0.249977111117893);
    // formats[10] keeps 0.0 for first arguments 1 and 2 and goes to Context3 9.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 0, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 8, 0.0);
    format.bmjm(2, (ColorModel) 4, 8, 0.0);
    format.bmjm(5, StringPool.Lookup(-187867351), (ColorModel) 4, 8, -0.249977111117893);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    // The name key is this method's other difference from the template.
    CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188062312));
    style.AddStep((Context3) 0, 1, formats[11]);
    style.AddStep((Context3) 9, 1, formats[10]);
    style.AddStep((Context3) 29, 1, formats[9]);
    style.AddStep((Context3) 5, 1, formats[8]);
    style.AddStep((Context3) 3, 1, formats[7]);
    style.AddStep((Context3) 15, 1, formats[6]);
    style.AddStep((Context3) 19, 1, formats[5]);
    style.AddStep((Context3) 20, 1, formats[4]);
    style.AddStep((Context3) 25, 1, formats[3]);
    style.AddStep((Context3) 26, 1, formats[2]);
    style.AddStep((Context3) 1, 1, formats[1]);
    style.AddStep((Context3) 2, 1, formats[0]);
    return style;
  }

  /// <summary>
  /// The last template copy, with 9 in every varying call and its own name key.
  /// </summary>
  internal static CellStyle3 CreateSheetSix(Workbook3 workbook) {
    CellFormat7 format = null;
    // Twelve slots, filled in the same order as in the other four copies.
    CellFormat7[] formats = new CellFormat7[12];
    int index = 0;
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 9, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 9, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 9, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 9, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 9, 0.7999816888943144);
    format.bmjm(2, (ColorModel) 4, 9, 0.7999816888943144);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 9, 0.5999938962981048);
    format.bmjm(2, (ColorModel) 4, 9, 0.5999938962981048);
    // formats[6] takes the second string key and Context3 15, as in each copy.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm(3, StringPool.Lookup(-187867351), (ColorModel) 4, 9, 0.5999938962981048);
    format.bmjm(4, StringPool.Lookup(-187867351), (ColorModel) 4, 9, 0.5999938962981048);
    format.bmjm(5, StringPool.Lookup(-187867351), (ColorModel) 4, 9, 0.5999938962981048);
    format.bmjm(0, StringPool.Lookup(-187867351), (ColorModel) 4, 9, 0.5999938962981048);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel) 4, 9, 0.3999755851924192);
    format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel) 4, 9, 0.3999755851924192);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel) 4, 9, 0.3999755851924192);
    format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel) 4, 9, 0.3999755851924192);
    format.bmjm(7, StringPool.Lookup(-187867528), (ColorModel) 4, 9, 0.3999755851924192);
    // formats[9] uses both string keys with -0.249977111117893 and goes to Context3 29.
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel) 4, 9, -0.249977111117893);
    format.bmjm(0, StringPool.Lookup(-187867351), (ColorModel) 4, 9, -0.249977111117893);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmkp().tip(true);
    format.bmjm(0, (ColorModel) 4, 0, 0.0);
    format.bmjm((BorderStyle4) 1);
    format.bmjm(1, (ColorModel) 4, 9, 0.0);
    format.bmjm(2, (ColorModel) 4, 9, 0.0);
    format.bmjm(5, StringPool.Lookup(-187867351), (ColorModel) 4, 9, -0.249977111117893);
    format = new CellFormat7(workbook);
    formats[index++] = format;
    format.bmjm(0, (ColorModel) 4, 1, 0.0);
    // Only the name key differs from the other copies; the AddStep list counts the array down from
    // 11 to 0.
    CellStyle3 style = new CellStyle3(workbook.bcyq(), StringPool.Lookup(-188062605));
    style.AddStep((Context3) 0, 1, formats[11]);
    style.AddStep((Context3) 9, 1, formats[10]);
    style.AddStep((Context3) 29, 1, formats[9]);
    style.AddStep((Context3) 5, 1, formats[8]);
    style.AddStep((Context3) 3, 1, formats[7]);
    style.AddStep((Context3) 15, 1, formats[6]);
    style.AddStep((Context3) 19, 1, formats[5]);
    style.AddStep((Context3) 20, 1, formats[4]);
    style.AddStep((Context3) 25, 1, formats[3]);
    style.AddStep((Context3) 26, 1, formats[2]);
    style.AddStep((Context3) 1, 1, formats[1]);
    style.AddStep((Context3) 2, 1, formats[0]);
    // Returns the style; like every method here, it builds new formats and a new style on each
    // call rather than reusing earlier ones.
    return style;
  }
}
