/// <summary>
/// Five static methods each build one named CellStyle3 for the given Workbook3 out of thirteen new
/// CellFormat7 objects. Every method runs in two phases. First it fills a thirteen-slot array in
/// textual order, configuring each format through bmjm, bmjo and bmkp().tip calls. Then it attaches
/// every slot to the style with AddStep under a fixed Context3 value, walking the array from index
/// 12 down to 0. The methods share no state: each call creates fresh objects from its workbook
/// argument, and the methods differ only in the style's name key and in the integer and fractional
/// values passed after ColorModel in slots 6 to 9 and 12.
/// </summary>
internal sealed class PivotStyleFactory
{
	/// <summary>
	/// Unlike its four siblings, this method passes 0 as the integer after ColorModel in slots 6 to
	/// 9 and 12, with negative fractional values; the siblings pass 4, 5, 6 or 7 with positive
	/// ones. The result is a new style on each call, wired to thirteen formats built against A_0.
	/// </summary>
	internal static CellStyle3 CreateSoftPad(Workbook3 A_0)
	{
		// CellFormat7 is a reference type, and each new instance is stored in the array before any
		// setter runs. So the later calls through format change the object the array already
		// holds.
		CellFormat7 format = null;
		// The length 13 must equal the number of "array[num++] = format" blocks below. A
		// fourteenth block would throw IndexOutOfRangeException, and a missing block would leave
		// array[12] null when it is handed to AddStep.
		CellFormat7[] array = new CellFormat7[13];
		// num is the next free slot, running from 0 to 13 across the blocks, so slot k is always
		// the (k+1)th block in the order written.
		int num = 0;
		format = new CellFormat7(A_0);
		array[num++] = format;
		// Slot 0 gets two pooled-string bmjm calls with ColorModel 4, integer 1 and 0.0, which
		// differ only in their first argument, 5 and then 0.
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		// Slot 1 is configured exactly like slot 0, but it is a separate object, so Context3
		// values 1 and 2 each receive their own instance.
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		// Slots 2 to 5 each call bmkp().tip(true) first and then one four-argument bmjm with first
		// argument 0 and integer 1. The bmkp() result is used inline and not kept.
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		// The fractional value alternates across slots 2 to 5: 0.0 in slots 2 and 4, and
		// 0.499984740745262 in slots 3 and 5. This pattern is the same in all five methods.
		format.bmjm(0, (ColorModel)4, 1, 0.499984740745262);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.499984740745262);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		// Slot 6 is the only slot that calls bmjm twice with first argument 0: the plain form with
		// 1 and 0.0, then the pooled-string form. In the sibling methods only the integer and
		// fraction of this second call change.
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.249977111117893);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		// Slots 7, 10, 11 and 12 call the BorderStyle4 overload after their first-argument-0 call,
		// and slots 8 and 9 call it first. Slots 0 to 6 never call it.
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 0, -0.249977111117893);
		format.bmjm(2, (ColorModel)4, 0, -0.249977111117893);
		// Slot 7 uses first arguments 1 and 2 without the pooled string and 3, 4 and 5 with it.
		// The pooled-string calls take -0.3499862666707358, a more negative value than the
		// -0.249977111117893 used on the plain ones.
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.3499862666707358);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.3499862666707358);
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.3499862666707358);
		format = new CellFormat7(A_0);
		array[num++] = format;
		// Slots 8 and 9 share the plain calls on 1 and 2 with -0.1499984740745262. They differ in
		// their pooled-string calls, which take -0.249977111117893: slot 8 targets 3 and 4, and
		// slot 9 targets 5 and 0.
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 0, -0.1499984740745262);
		format.bmjm(2, (ColorModel)4, 0, -0.1499984740745262);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.249977111117893);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.249977111117893);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 0, -0.1499984740745262);
		format.bmjm(2, (ColorModel)4, 0, -0.1499984740745262);
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.249977111117893);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.249977111117893);
		format = new CellFormat7(A_0);
		array[num++] = format;
		// Slots 10 and 11 are identical and carry no per-method values, so they match across all
		// five methods. They use integer 0 on first argument 0 and integer 1 on 1 and 2, then call
		// bmjo with a second pooled string on 3, 4 and 8.
		format.bmjm(0, (ColorModel)4, 0, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 1, 0.0);
		format.bmjm(2, (ColorModel)4, 1, 0.0);
		format.bmjo(3, StringPool.Lookup(-187703450));
		format.bmjo(4, StringPool.Lookup(-187703450));
		format.bmjo(8, StringPool.Lookup(-187703450));
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 0, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 1, 0.0);
		format.bmjm(2, (ColorModel)4, 1, 0.0);
		format.bmjo(3, StringPool.Lookup(-187703450));
		format.bmjo(4, StringPool.Lookup(-187703450));
		format.bmjo(8, StringPool.Lookup(-187703450));
		format = new CellFormat7(A_0);
		array[num++] = format;
		// Slot 12 follows slot 7's shape, but its last pooled-string call targets 8 instead of 5.
		// Its values are -0.0499893185216834 on the plain calls and -0.1499984740745262 on the
		// pooled ones.
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 0, -0.0499893185216834);
		format.bmjm(2, (ColorModel)4, 0, -0.0499893185216834);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.1499984740745262);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.1499984740745262);
		format.bmjm(8, StringPool.Lookup(-187867528), (ColorModel)4, 0, -0.1499984740745262);
		// The style is created only after all thirteen formats are configured. It receives
		// A_0.bcyq() and a name looked up with this method's own StringPool key.
		CellStyle3 style = new CellStyle3(A_0.bcyq(), StringPool.Lookup(-188062646));
		// AddStep runs from array[12] down to array[0], always with 1 as the middle argument. The
		// pairs are Context3 0→12, 9→11, 29→10, 5→9, 3→8, 15→7, 19→6, 20→5, 25→4, 26→3, 27→2, 1→1
		// and 2→0. Reordering the creation blocks above would silently move formats to other
		// Context3 values, so edit both together.
		style.AddStep((Context3)0, 1, array[12]);
		style.AddStep((Context3)9, 1, array[11]);
		style.AddStep((Context3)29, 1, array[10]);
		style.AddStep((Context3)5, 1, array[9]);
		style.AddStep((Context3)3, 1, array[8]);
		style.AddStep((Context3)15, 1, array[7]);
		style.AddStep((Context3)19, 1, array[6]);
		style.AddStep((Context3)20, 1, array[5]);
		style.AddStep((Context3)25, 1, array[4]);
		style.AddStep((Context3)26, 1, array[3]);
		style.AddStep((Context3)27, 1, array[2]);
		style.AddStep((Context3)1, 1, array[1]);
		style.AddStep((Context3)2, 1, array[0]);
		return style;
	}

	/// <summary>
	/// This method has the same thirteen-slot layout and Context3 pairing as CreateSoftPad. In
	/// slots 6 to 9 and 12 it passes integer 4 after ColorModel and positive fractions instead of 0
	/// and negative ones, and its name key differs.
	/// </summary>
	internal static CellStyle3 CreateBrightLead(Workbook3 A_0)
	{
		CellFormat7 format = null;
		CellFormat7[] array = new CellFormat7[13];
		int num = 0;
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.499984740745262);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.499984740745262);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		// Slot 6's second call here takes 4 and 0.5999938962981048 where CreateSoftPad used 0 and
		// -0.249977111117893.
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format.bmjm((BorderStyle4)1);
		// In slot 7 the plain calls take 0.5999938962981048 and the pooled-string calls take the
		// smaller 0.3999755851924192. In this method, lower values always go to the pooled-string
		// calls.
		format.bmjm(1, (ColorModel)4, 4, 0.5999938962981048);
		format.bmjm(2, (ColorModel)4, 4, 0.5999938962981048);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.3999755851924192);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.3999755851924192);
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.3999755851924192);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm((BorderStyle4)1);
		// Slots 8, 9 and 12 in this method use 0.7999816888943144 on the plain calls on 1 and 2,
		// and 0.5999938962981048 on their pooled-string calls.
		format.bmjm(1, (ColorModel)4, 4, 0.7999816888943144);
		format.bmjm(2, (ColorModel)4, 4, 0.7999816888943144);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 4, 0.7999816888943144);
		format.bmjm(2, (ColorModel)4, 4, 0.7999816888943144);
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
		format = new CellFormat7(A_0);
		array[num++] = format;
		// Slots 10 and 11 contain no 4 and match CreateSoftPad call for call.
		format.bmjm(0, (ColorModel)4, 0, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 1, 0.0);
		format.bmjm(2, (ColorModel)4, 1, 0.0);
		format.bmjo(3, StringPool.Lookup(-187703450));
		format.bmjo(4, StringPool.Lookup(-187703450));
		format.bmjo(8, StringPool.Lookup(-187703450));
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 0, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 1, 0.0);
		format.bmjm(2, (ColorModel)4, 1, 0.0);
		format.bmjo(3, StringPool.Lookup(-187703450));
		format.bmjo(4, StringPool.Lookup(-187703450));
		format.bmjo(8, StringPool.Lookup(-187703450));
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 4, 0.7999816888943144);
		format.bmjm(2, (ColorModel)4, 4, 0.7999816888943144);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
		format.bmjm(8, StringPool.Lookup(-187867528), (ColorModel)4, 4, 0.5999938962981048);
		// Only the StringPool key for the style name differs from the sibling constructors; the
		// AddStep list below is the same as in CreateSoftPad.
		CellStyle3 style = new CellStyle3(A_0.bcyq(), StringPool.Lookup(-188062675));
		style.AddStep((Context3)0, 1, array[12]);
		style.AddStep((Context3)9, 1, array[11]);
		style.AddStep((Context3)29, 1, array[10]);
		style.AddStep((Context3)5, 1, array[9]);
		style.AddStep((Context3)3, 1, array[8]);
		style.AddStep((Context3)15, 1, array[7]);
		style.AddStep((Context3)19, 1, array[6]);
		style.AddStep((Context3)20, 1, array[5]);
		style.AddStep((Context3)25, 1, array[4]);
		style.AddStep((Context3)26, 1, array[3]);
		style.AddStep((Context3)27, 1, array[2]);
		style.AddStep((Context3)1, 1, array[1]);
		style.AddStep((Context3)2, 1, array[0]);
		return style;
	}

	/// <summary>
	/// This method is CreateBrightLead with integer 5 in place of 4 in every call that carries it,
	/// and with its own name key. The fractions, slot order and Context3 pairing are unchanged.
	/// </summary>
	internal static CellStyle3 CreateDeepBass(Workbook3 A_0)
	{
		CellFormat7 format = null;
		CellFormat7[] array = new CellFormat7[13];
		int num = 0;
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.499984740745262);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.499984740745262);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		// Slot 6's second call uses 5 and 0.5999938962981048. The slots before it have no
		// per-method values.
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 5, 0.5999938962981048);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format.bmjm((BorderStyle4)1);
		// Slot 7 keeps the split of 0.5999938962981048 on plain calls and 0.3999755851924192 on
		// pooled-string calls, now with integer 5.
		format.bmjm(1, (ColorModel)4, 5, 0.5999938962981048);
		format.bmjm(2, (ColorModel)4, 5, 0.5999938962981048);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 5, 0.3999755851924192);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 5, 0.3999755851924192);
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 5, 0.3999755851924192);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm((BorderStyle4)1);
		// Slots 8, 9 and 12 pair 0.7999816888943144 on the plain calls with 0.5999938962981048 on
		// the pooled-string calls, as in CreateBrightLead.
		format.bmjm(1, (ColorModel)4, 5, 0.7999816888943144);
		format.bmjm(2, (ColorModel)4, 5, 0.7999816888943144);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 5, 0.5999938962981048);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 5, 0.5999938962981048);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 5, 0.7999816888943144);
		format.bmjm(2, (ColorModel)4, 5, 0.7999816888943144);
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 5, 0.5999938962981048);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 5, 0.5999938962981048);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 0, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 1, 0.0);
		format.bmjm(2, (ColorModel)4, 1, 0.0);
		format.bmjo(3, StringPool.Lookup(-187703450));
		format.bmjo(4, StringPool.Lookup(-187703450));
		format.bmjo(8, StringPool.Lookup(-187703450));
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 0, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 1, 0.0);
		format.bmjm(2, (ColorModel)4, 1, 0.0);
		format.bmjo(3, StringPool.Lookup(-187703450));
		format.bmjo(4, StringPool.Lookup(-187703450));
		format.bmjo(8, StringPool.Lookup(-187703450));
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 5, 0.7999816888943144);
		format.bmjm(2, (ColorModel)4, 5, 0.7999816888943144);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 5, 0.5999938962981048);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 5, 0.5999938962981048);
		format.bmjm(8, StringPool.Lookup(-187867528), (ColorModel)4, 5, 0.5999938962981048);
		// The name key is the only other change. The AddStep pairing below must stay in step with
		// the slot order above.
		CellStyle3 style = new CellStyle3(A_0.bcyq(), StringPool.Lookup(-188062716));
		style.AddStep((Context3)0, 1, array[12]);
		style.AddStep((Context3)9, 1, array[11]);
		style.AddStep((Context3)29, 1, array[10]);
		style.AddStep((Context3)5, 1, array[9]);
		style.AddStep((Context3)3, 1, array[8]);
		style.AddStep((Context3)15, 1, array[7]);
		style.AddStep((Context3)19, 1, array[6]);
		style.AddStep((Context3)20, 1, array[5]);
		style.AddStep((Context3)25, 1, array[4]);
		style.AddStep((Context3)26, 1, array[3]);
		style.AddStep((Context3)27, 1, array[2]);
		style.AddStep((Context3)1, 1, array[1]);
		style.AddStep((Context3)2, 1, array[0]);
		return style;
	}

	/// <summary>
	/// This method is CreateBrightLead with integer 6 in every call that carries the per-method
	/// integer, and with its own name key. Everything else matches, so any layout change belongs in
	/// all five methods.
	/// </summary>
	internal static CellStyle3 CreateWarmKeys(Workbook3 A_0)
	{
		CellFormat7 format = null;
		CellFormat7[] array = new CellFormat7[13];
		int num = 0;
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.499984740745262);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.499984740745262);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		// Slot 6's second call uses 6 with 0.5999938962981048.
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format.bmjm((BorderStyle4)1);
		// Slot 7 uses integer 6 with the same fraction split between plain and pooled-string
		// calls.
		format.bmjm(1, (ColorModel)4, 6, 0.5999938962981048);
		format.bmjm(2, (ColorModel)4, 6, 0.5999938962981048);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.3999755851924192);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.3999755851924192);
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.3999755851924192);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm((BorderStyle4)1);
		// Slots 8, 9 and 12 use 6 with 0.7999816888943144 and 0.5999938962981048.
		format.bmjm(1, (ColorModel)4, 6, 0.7999816888943144);
		format.bmjm(2, (ColorModel)4, 6, 0.7999816888943144);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 6, 0.7999816888943144);
		format.bmjm(2, (ColorModel)4, 6, 0.7999816888943144);
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 0, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 1, 0.0);
		format.bmjm(2, (ColorModel)4, 1, 0.0);
		format.bmjo(3, StringPool.Lookup(-187703450));
		format.bmjo(4, StringPool.Lookup(-187703450));
		format.bmjo(8, StringPool.Lookup(-187703450));
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 0, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 1, 0.0);
		format.bmjm(2, (ColorModel)4, 1, 0.0);
		format.bmjo(3, StringPool.Lookup(-187703450));
		format.bmjo(4, StringPool.Lookup(-187703450));
		format.bmjo(8, StringPool.Lookup(-187703450));
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 6, 0.7999816888943144);
		format.bmjm(2, (ColorModel)4, 6, 0.7999816888943144);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
		format.bmjm(8, StringPool.Lookup(-187867528), (ColorModel)4, 6, 0.5999938962981048);
		// The name key is the only other change. The thirteen AddStep calls keep the shared
		// Context3-to-slot pairing.
		CellStyle3 style = new CellStyle3(A_0.bcyq(), StringPool.Lookup(-188062689));
		style.AddStep((Context3)0, 1, array[12]);
		style.AddStep((Context3)9, 1, array[11]);
		style.AddStep((Context3)29, 1, array[10]);
		style.AddStep((Context3)5, 1, array[9]);
		style.AddStep((Context3)3, 1, array[8]);
		style.AddStep((Context3)15, 1, array[7]);
		style.AddStep((Context3)19, 1, array[6]);
		style.AddStep((Context3)20, 1, array[5]);
		style.AddStep((Context3)25, 1, array[4]);
		style.AddStep((Context3)26, 1, array[3]);
		style.AddStep((Context3)27, 1, array[2]);
		style.AddStep((Context3)1, 1, array[1]);
		style.AddStep((Context3)2, 1, array[0]);
		return style;
	}

	/// <summary>
	/// This method is CreateBrightLead with integer 7 in every call that carries the per-method
	/// integer, and with its own name key. Its slot layout and pairing are identical to the other
	/// four methods.
	/// </summary>
	internal static CellStyle3 CreatePluckBell(Workbook3 A_0)
	{
		CellFormat7 format = null;
		CellFormat7[] array = new CellFormat7[13];
		int num = 0;
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.499984740745262);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.499984740745262);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmkp().tip(true);
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		// Slot 6's second call uses 7 with 0.5999938962981048.
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format.bmjm((BorderStyle4)1);
		// Slot 7 uses integer 7 with the same fraction split between plain and pooled-string
		// calls.
		format.bmjm(1, (ColorModel)4, 7, 0.5999938962981048);
		format.bmjm(2, (ColorModel)4, 7, 0.5999938962981048);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.3999755851924192);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.3999755851924192);
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.3999755851924192);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm((BorderStyle4)1);
		// Slots 8, 9 and 12 use 7 with 0.7999816888943144 on the plain calls and
		// 0.5999938962981048 on the pooled-string calls.
		format.bmjm(1, (ColorModel)4, 7, 0.7999816888943144);
		format.bmjm(2, (ColorModel)4, 7, 0.7999816888943144);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 7, 0.7999816888943144);
		format.bmjm(2, (ColorModel)4, 7, 0.7999816888943144);
		format.bmjm(5, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
		format.bmjm(0, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 0, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 1, 0.0);
		format.bmjm(2, (ColorModel)4, 1, 0.0);
		format.bmjo(3, StringPool.Lookup(-187703450));
		format.bmjo(4, StringPool.Lookup(-187703450));
		format.bmjo(8, StringPool.Lookup(-187703450));
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 0, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 1, 0.0);
		format.bmjm(2, (ColorModel)4, 1, 0.0);
		format.bmjo(3, StringPool.Lookup(-187703450));
		format.bmjo(4, StringPool.Lookup(-187703450));
		format.bmjo(8, StringPool.Lookup(-187703450));
		format = new CellFormat7(A_0);
		array[num++] = format;
		format.bmjm(0, (ColorModel)4, 1, 0.0);
		format.bmjm((BorderStyle4)1);
		format.bmjm(1, (ColorModel)4, 7, 0.7999816888943144);
		format.bmjm(2, (ColorModel)4, 7, 0.7999816888943144);
		format.bmjm(3, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
		format.bmjm(4, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
		format.bmjm(8, StringPool.Lookup(-187867528), (ColorModel)4, 7, 0.5999938962981048);
		// The name key is the only other change. As in every method here, the style is returned
		// after all thirteen steps are attached.
		CellStyle3 style = new CellStyle3(A_0.bcyq(), StringPool.Lookup(-188062474));
		style.AddStep((Context3)0, 1, array[12]);
		style.AddStep((Context3)9, 1, array[11]);
		style.AddStep((Context3)29, 1, array[10]);
		style.AddStep((Context3)5, 1, array[9]);
		style.AddStep((Context3)3, 1, array[8]);
		style.AddStep((Context3)15, 1, array[7]);
		style.AddStep((Context3)19, 1, array[6]);
		style.AddStep((Context3)20, 1, array[5]);
		style.AddStep((Context3)25, 1, array[4]);
		style.AddStep((Context3)26, 1, array[3]);
		style.AddStep((Context3)27, 1, array[2]);
		style.AddStep((Context3)1, 1, array[1]);
		style.AddStep((Context3)2, 1, array[0]);
		return style;
	}
}
