/// <summary>
/// Builds pivot-table style definitions for a workbook, one static method per style, with no fields
/// and no state shared between calls. Each method creates a fixed number of CellFormat7 objects
/// bound to the same workbook and fills each through chained bmjm and bmkp().tip calls. It stores
/// them in an array in creation order. It then creates a named CellStyle3 and registers every
/// format against a Context3 value with AddStep, walking the array from its last slot back to its
/// first. Every call returns a freshly built style and formats, so callers may modify the result
/// without affecting later calls.
/// </summary>
internal sealed class PivotStyleFactory
{
    /// <summary>
    /// Builds the first of four styles that share one layout of eleven formats. BuildLayoutBravo,
    /// BuildLayoutCharlie and BuildLayoutDelta repeat this method exactly, except for the
    /// style-name key and the integer 6 passed as the fourth argument of bmjm. A null workbook
    /// fails no later than the a.bcyq() call.
    /// </summary>
    internal static CellStyle3 BuildLayoutAlpha(Workbook3 a)
    {
        // The array length must equal the number of formats created below. A twelfth array[num++]
        // would throw IndexOutOfRangeException, and a missing format would leave a null slot that
        // AddStep then receives.
        var array = new CellFormat7[11];
        // Cursor for the next free slot. After the last format it equals 11, which matches the
        // array length.
        int num = 0;
        // Slot 0, which is registered last under Context3 2. Each format takes the workbook in its
        // constructor, so formats built here are not meant to be reused with another workbook.
        CellFormat7 row = new CellFormat7(a);
        array[num++] = row;
        // Slots 0 and 1 get identical settings: first argument 5 and then 0, the same pooled
        // string, and a zero double. They still remain two separate objects, bound to Context3 2
        // and Context3 1.
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0d);
        // Slots 2 to 5 follow one pattern. Each sets tip(true) on bmkp(), then a single
        // three-value bmjm whose integer alternates 6, 1, 6, 1. They go to Context3 26, 25, 20 and
        // 19.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 6, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 6, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        // Slot 6 carries the most settings: the BorderStyle4 overload first, then first arguments
        // 1 and 2 with 0.7999816888943144. After that come 3, 4, 5, 0, 8 and 7 with the pooled
        // string and 0.5999938962981048. It is registered under Context3 3.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 6, 0.7999816888943144);
        row.bmjm(2, (ColorModel)4, 6, 0.7999816888943144);
        row.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
        row.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
        row.bmjm(8, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
        row.bmjm(7, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
        // Slot 7 repeats the first five calls of slot 6 and leaves out first arguments 3, 4, 8 and
        // 7. It is bound to Context3 5.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 6, 0.7999816888943144);
        row.bmjm(2, (ColorModel)4, 6, 0.7999816888943144);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
        // Slot 8 combines the tip(true) setting with the border overload. It passes integer 0 for
        // first arguments 1 and 2, where slots 6 and 7 pass 6. It is bound to Context3 29.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 0, 0d);
        row.bmjm(2, (ColorModel)4, 0, 0d);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0d);
        // Slot 9 is slot 8 without the border overload and without first arguments 1 and 2. It is
        // bound to Context3 9.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0d);
        // Slot 10 is the only format here that calls bmjm with first argument 7 at
        // 0.7999816888943144 and without the string. It is also the first one registered, under
        // Context3 0.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm(7, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.7999816888943144);
        // The second constructor argument is the style name, fetched from the string pool. Each
        // builder uses a different key, which is the only thing that tells apart the results of
        // the four same-layout methods apart from one integer.
        CellStyle3 result = new CellStyle3(a.bcyq(), StringPool.Lookup(-188063507));
        // Registration runs from slot 10 down to slot 0. Tracing the pairs gives 10→0, 9→9, 8→29,
        // 7→5, 6→3, 5→19, 4→20, 3→25, 2→26, 1→1 and 0→2. Reordering these lines changes the order
        // of the steps inside the style, even though each pairing stays the same.
        result.AddStep((Context3)0, 1, array[10]);
        result.AddStep((Context3)9, 1, array[9]);
        result.AddStep((Context3)29, 1, array[8]);
        result.AddStep((Context3)5, 1, array[7]);
        result.AddStep((Context3)3, 1, array[6]);
        result.AddStep((Context3)19, 1, array[5]);
        result.AddStep((Context3)20, 1, array[4]);
        result.AddStep((Context3)25, 1, array[3]);
        result.AddStep((Context3)26, 1, array[2]);
        result.AddStep((Context3)1, 1, array[1]);
        result.AddStep((Context3)2, 1, array[0]);
        return result;
    }

    /// <summary>
    /// Same format layout and Context3 mapping as BuildLayoutAlpha, with integer 7 in place of 6
    /// and its own style-name key.
    /// </summary>
    internal static CellStyle3 BuildLayoutBravo(Workbook3 a)
    {
        // Still eleven slots, because the set of formats matches BuildLayoutAlpha one for one.
        var array = new CellFormat7[11];
        int num = 0;
        CellFormat7 row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 7, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 7, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        // Slot 6 again, with the border overload and eight further bmjm calls, which now pass 7.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 7, 0.7999816888943144);
        row.bmjm(2, (ColorModel)4, 7, 0.7999816888943144);
        row.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
        row.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
        row.bmjm(8, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
        row.bmjm(7, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 7, 0.7999816888943144);
        row.bmjm(2, (ColorModel)4, 7, 0.7999816888943144);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
        // Slot 8 keeps integer 0 for first arguments 1 and 2 in every one of the four same-layout
        // builders. Only the calls that passed 6 in BuildLayoutAlpha pass 7 here.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 0, 0d);
        row.bmjm(2, (ColorModel)4, 0, 0d);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm(7, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.7999816888943144);
        // The name key here differs from the other builders. Everything else in the registration
        // below is identical to BuildLayoutAlpha.
        CellStyle3 result = new CellStyle3(a.bcyq(), StringPool.Lookup(-188063494));
        // Same reverse walk as BuildLayoutAlpha, so slot 10 → Context3 0 and slot 0 → Context3 2.
        result.AddStep((Context3)0, 1, array[10]);
        result.AddStep((Context3)9, 1, array[9]);
        result.AddStep((Context3)29, 1, array[8]);
        result.AddStep((Context3)5, 1, array[7]);
        result.AddStep((Context3)3, 1, array[6]);
        result.AddStep((Context3)19, 1, array[5]);
        result.AddStep((Context3)20, 1, array[4]);
        result.AddStep((Context3)25, 1, array[3]);
        result.AddStep((Context3)26, 1, array[2]);
        result.AddStep((Context3)1, 1, array[1]);
        result.AddStep((Context3)2, 1, array[0]);
        return result;
    }

    /// <summary>
    /// Third copy of the shared layout, using integer 8 wherever BuildLayoutAlpha uses 6.
    /// </summary>
    internal static CellStyle3 BuildLayoutCharlie(Workbook3 a)
    {
        var array = new CellFormat7[11];
        int num = 0;
        CellFormat7 row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 8, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 8, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        // Slot 6 of this builder, with each of its eight bmjm calls passing 8 as the fourth
        // argument.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 8, 0.7999816888943144);
        row.bmjm(2, (ColorModel)4, 8, 0.7999816888943144);
        row.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0.5999938962981048);
        row.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0.5999938962981048);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0.5999938962981048);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0.5999938962981048);
        row.bmjm(8, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0.5999938962981048);
        row.bmjm(7, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0.5999938962981048);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 8, 0.7999816888943144);
        row.bmjm(2, (ColorModel)4, 8, 0.7999816888943144);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0.5999938962981048);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0.5999938962981048);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 0, 0d);
        row.bmjm(2, (ColorModel)4, 0, 0d);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0d);
        // Slot 10 pairs integer 1 with 0d on first argument 0, and 8 with 0.7999816888943144 on
        // first argument 7.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm(7, StringPool.Lookup(-187867528), (ColorModel)4, 8, 0.7999816888943144);
        // Selects this style's own name key from the string pool.
        CellStyle3 result = new CellStyle3(a.bcyq(), StringPool.Lookup(-188063533));
        // Registration order and pairing are unchanged from BuildLayoutAlpha.
        result.AddStep((Context3)0, 1, array[10]);
        result.AddStep((Context3)9, 1, array[9]);
        result.AddStep((Context3)29, 1, array[8]);
        result.AddStep((Context3)5, 1, array[7]);
        result.AddStep((Context3)3, 1, array[6]);
        result.AddStep((Context3)19, 1, array[5]);
        result.AddStep((Context3)20, 1, array[4]);
        result.AddStep((Context3)25, 1, array[3]);
        result.AddStep((Context3)26, 1, array[2]);
        result.AddStep((Context3)1, 1, array[1]);
        result.AddStep((Context3)2, 1, array[0]);
        return result;
    }

    /// <summary>
    /// Fourth copy of the shared layout, using integer 9 wherever BuildLayoutAlpha uses 6.
    /// </summary>
    internal static CellStyle3 BuildLayoutDelta(Workbook3 a)
    {
        var array = new CellFormat7[11];
        int num = 0;
        CellFormat7 row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 9, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 9, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        // Slot 6, with the border overload followed by eight bmjm calls that pass 9.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 9, 0.7999816888943144);
        row.bmjm(2, (ColorModel)4, 9, 0.7999816888943144);
        row.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0.5999938962981048);
        row.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0.5999938962981048);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0.5999938962981048);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0.5999938962981048);
        row.bmjm(8, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0.5999938962981048);
        row.bmjm(7, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0.5999938962981048);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 9, 0.7999816888943144);
        row.bmjm(2, (ColorModel)4, 9, 0.7999816888943144);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0.5999938962981048);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0.5999938962981048);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 0, 0d);
        row.bmjm(2, (ColorModel)4, 0, 0d);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0d);
        // Slot 10, registered first under Context3 0.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm(7, StringPool.Lookup(-187867528), (ColorModel)4, 9, 0.7999816888943144);
        // Name key for this style.
        CellStyle3 result = new CellStyle3(a.bcyq(), StringPool.Lookup(-188063576));
        // Same eleven pairings as the other three same-layout builders.
        result.AddStep((Context3)0, 1, array[10]);
        result.AddStep((Context3)9, 1, array[9]);
        result.AddStep((Context3)29, 1, array[8]);
        result.AddStep((Context3)5, 1, array[7]);
        result.AddStep((Context3)3, 1, array[6]);
        result.AddStep((Context3)19, 1, array[5]);
        result.AddStep((Context3)20, 1, array[4]);
        result.AddStep((Context3)25, 1, array[3]);
        result.AddStep((Context3)26, 1, array[2]);
        result.AddStep((Context3)1, 1, array[1]);
        result.AddStep((Context3)2, 1, array[0]);
        return result;
    }

    /// <summary>
    /// Eleven formats with a layout of their own. Only integers 0 and 1 appear as the fourth bmjm
    /// argument, with doubles ranging from -0.4499954222235786 to 0.499984740745262.
    /// </summary>
    internal static CellStyle3 BuildLayoutEcho(Workbook3 a)
    {
        var array = new CellFormat7[11];
        int num = 0;
        CellFormat7 row = new CellFormat7(a);
        // Slot 0 holds only the tip(true) setting and one bmjm with integer 1. It is registered
        // under Context3 26, not Context3 2 as in the four builders above.
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        // Slot 1 adds the border overload and passes -0.1499984740745262 for first arguments 1 and
        // 2. It is bound to Context3 25.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 0, -0.1499984740745262);
        row.bmjm(2, (ColorModel)4, 0, -0.1499984740745262);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 0, 0d);
        // Slot 2 makes one bmjm call with first argument 5 at -0.3499862666707358. It is bound to
        // Context3 23, a context the four builders above never register.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.3499862666707358);
        // Slot 3 repeats slot 0's settings exactly, and slot 4 extends them the way slot 1 does.
        // They go to Context3 20 and 19.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 0, -0.1499984740745262);
        row.bmjm(2, (ColorModel)4, 0, -0.1499984740745262);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.3499862666707358);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.3499862666707358);
        // Slots 5 and 6 set the same first arguments 3, 4, 5 and 0. They differ only in the
        // double, -0.4499954222235786 against -0.3499862666707358, and are bound to Context3 3 and
        // 5.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.4499954222235786);
        row.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.4499954222235786);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.4499954222235786);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.4499954222235786);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.3499862666707358);
        row.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.3499862666707358);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.3499862666707358);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.3499862666707358);
        // Slot 7 sets first argument 4 only, with integer 1 and 0.499984740745262. It is bound to
        // Context3 8, which BuildWideLayout also uses.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.499984740745262);
        // Slots 8 and 9 switch to the second pool key, -187867351, for first arguments 3, 4, 5 and
        // 0.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm(3, StringPool.Lookup(-187867351), (ColorModel)4, 1, 0.499984740745262);
        row.bmjm(4, StringPool.Lookup(-187867351), (ColorModel)4, 1, 0.499984740745262);
        row.bmjm(5, StringPool.Lookup(-187867351), (ColorModel)4, 1, 0.499984740745262);
        row.bmjm(0, StringPool.Lookup(-187867351), (ColorModel)4, 1, 0.499984740745262);
        // Slot 9 matches slot 8 and then adds one more bmjm with first argument 7 under the first
        // key. Slot 8 goes to Context3 29 and slot 9 to Context3 9.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm(3, StringPool.Lookup(-187867351), (ColorModel)4, 1, 0.499984740745262);
        row.bmjm(4, StringPool.Lookup(-187867351), (ColorModel)4, 1, 0.499984740745262);
        row.bmjm(5, StringPool.Lookup(-187867351), (ColorModel)4, 1, 0.499984740745262);
        row.bmjm(0, StringPool.Lookup(-187867351), (ColorModel)4, 1, 0.499984740745262);
        row.bmjm(7, StringPool.Lookup(-187867528), (ColorModel)4, 0, 0d);
        // Slot 10 is bound to Context3 0 and uses -0.1499984740745262 on first argument 7.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm(7, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.1499984740745262);
        // Name key for this style.
        CellStyle3 result = new CellStyle3(a.bcyq(), StringPool.Lookup(-188063615));
        // Pairings: 10→0, 9→9, 8→29, 7→8, 6→5, 5→3, 4→19, 3→20, 2→23, 1→25 and 0→26. Context3 1
        // and 2 are left out, and 8 and 23 are added compared with BuildLayoutAlpha.
        result.AddStep((Context3)0, 1, array[10]);
        result.AddStep((Context3)9, 1, array[9]);
        result.AddStep((Context3)29, 1, array[8]);
        result.AddStep((Context3)8, 1, array[7]);
        result.AddStep((Context3)5, 1, array[6]);
        result.AddStep((Context3)3, 1, array[5]);
        result.AddStep((Context3)19, 1, array[4]);
        result.AddStep((Context3)20, 1, array[3]);
        result.AddStep((Context3)23, 1, array[2]);
        result.AddStep((Context3)25, 1, array[1]);
        result.AddStep((Context3)26, 1, array[0]);
        return result;
    }

    /// <summary>
    /// Builds a style of twelve formats that mostly pass integer 4 as the fourth bmjm argument. Its
    /// registration covers every context BuildLayoutEcho registers plus Context3 24.
    /// </summary>
    internal static CellStyle3 BuildWideLayout(Workbook3 a)
    {
        // Twelve slots, one more than the other builders, so the reverse walk below starts at
        // array[11].
        var array = new CellFormat7[12];
        int num = 0;
        CellFormat7 row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        // Slot 1 adds the border overload with 4 and 0.7999816888943144 for first arguments 1 and
        // 2. Its last call passes integer 0 under the first key, which differs from the rest of
        // this format.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 4, 0.7999816888943144);
        row.bmjm(2, (ColorModel)4, 4, 0.7999816888943144);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 0, 0d);
        // Slots 2 and 3 are built identically, each with one bmjm on first argument 5. They are
        // still distinct objects, registered under Context3 24 and 23.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.7999816888943144);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.7999816888943144);
        // Slot 4 matches slot 0, and slot 5 repeats slot 1 with 0.5999938962981048 on first
        // arguments 5 and 0 instead of its plain 0 call. They go to Context3 20 and 19.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm((BorderStyle4)1);
        row.bmjm(1, (ColorModel)4, 4, 0.7999816888943144);
        row.bmjm(2, (ColorModel)4, 4, 0.7999816888943144);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
        // Slots 6 and 7 set first arguments 3, 4, 5 and 0, with 0d and then 0.5999938962981048.
        // They are bound to Context3 3 and 5.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0d);
        row.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0d);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0d);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
        row.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
        row.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
        row.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
        // Slot 8 sets first argument 4 only and is bound to Context3 8.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0d);
        // Slots 9 and 10 use the second pool key with integer 4. Slot 10 adds first argument 7
        // under the first key with integer 0. They go to Context3 29 and 9.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm(3, StringPool.Lookup(-187867351), (ColorModel)4, 4, 0d);
        row.bmjm(4, StringPool.Lookup(-187867351), (ColorModel)4, 4, 0d);
        row.bmjm(5, StringPool.Lookup(-187867351), (ColorModel)4, 4, 0d);
        row.bmjm(0, StringPool.Lookup(-187867351), (ColorModel)4, 4, 0d);
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmkp().tip(true);
        row.bmjm(0, (ColorModel)4, 1, 0d);
        row.bmjm(3, StringPool.Lookup(-187867351), (ColorModel)4, 4, 0d);
        row.bmjm(4, StringPool.Lookup(-187867351), (ColorModel)4, 4, 0d);
        row.bmjm(5, StringPool.Lookup(-187867351), (ColorModel)4, 4, 0d);
        row.bmjm(0, StringPool.Lookup(-187867351), (ColorModel)4, 4, 0d);
        row.bmjm(7, StringPool.Lookup(-187867528), (ColorModel)4, 0, 0d);
        // Slot 11 is bound to Context3 0. It is the only format in this class with
        // -0.249977111117893.
        row = new CellFormat7(a);
        array[num++] = row;
        row.bmjm(0, (ColorModel)4, 4, -0.249977111117893);
        row.bmjm(7, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.7999816888943144);
        // Name key for this style.
        CellStyle3 result = new CellStyle3(a.bcyq(), StringPool.Lookup(-188063586));
        // Pairings: 11→0, 10→9, 9→29, 8→8, 7→5, 6→3, 5→19, 4→20, 3→23, 2→24, 1→25 and 0→26, one
        // step for each of the twelve slots.
        result.AddStep((Context3)0, 1, array[11]);
        result.AddStep((Context3)9, 1, array[10]);
        result.AddStep((Context3)29, 1, array[9]);
        result.AddStep((Context3)8, 1, array[8]);
        result.AddStep((Context3)5, 1, array[7]);
        result.AddStep((Context3)3, 1, array[6]);
        result.AddStep((Context3)19, 1, array[5]);
        result.AddStep((Context3)20, 1, array[4]);
        result.AddStep((Context3)23, 1, array[3]);
        result.AddStep((Context3)24, 1, array[2]);
        result.AddStep((Context3)25, 1, array[1]);
        result.AddStep((Context3)26, 1, array[0]);
        return result;
    }
}
