/*
 * Builds lookup tables that turn a decoded operator name into a FrameCallback bound to one handler
 * object, one table per handler type. Each builder allocates a fresh Dictionary, gets every key by
 * passing an integer id to StringDecoder.DecodeString, wraps an instance method of the given
 * handler in a FrameCallback, and adds the pair. The builders share no state and can be called in
 * any order. Several of them pass the same id, so a caller that consults more than one table
 * decides which handler answers for such a name. Dictionary.Add rejects a repeated key, so a table
 * whose ids decode to the same string throws instead of returning.
 */
using System.Collections.Generic;

/// <summary> 
///  Builds the tables that map operator names to their handlers.
/// </summary>
internal static class PropertyMaps
{
	/// <summary>
	/// Returns a new 13-entry table whose callbacks all run against the single StackOperations2
	/// instance passed in. Every delegate holds a reference to that instance, so each lookup result
	/// shares its state, and the instance stays reachable for as long as the table does. If handler
	/// is null, building the first delegate throws after the first key has been decoded, so no
	/// table is returned.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap1(StackOperations2 handler)
	{
		// The dictionary uses the default string comparer, so lookups are ordinal and
		// case-sensitive. A name that differs from a key only in letter case misses.
		var map = new Dictionary<string, FrameCallback>();
		// Arguments are evaluated left to right, so the key is decoded before the delegate is
		// built. An exception from either one abandons the partly filled local map, and the caller
		// never sees it.
		map.Add(StringDecoder.DecodeString(312945910), new FrameCallback(handler.RegisterGreaterThanComparers));
		map.Add(StringDecoder.DecodeString(312945807), new FrameCallback(handler.RegisterGreaterOrEqualComparers));
		map.Add(StringDecoder.DecodeString(312945796), new FrameCallback(handler.RegisterLessThanComparers));
		map.Add(StringDecoder.DecodeString(312945821), new FrameCallback(handler.RegisterLessOrEqualComparers));
		map.Add(StringDecoder.DecodeString(312646853), new FrameCallback(handler.RegisterObjectEqualityOperator));
		map.Add(StringDecoder.DecodeString(312945810), new FrameCallback(handler.RegisterObjectInequalityOperator));
		map.Add(StringDecoder.DecodeString(312646992), new FrameCallback(handler.RegisterAndOperators));
		map.Add(StringDecoder.DecodeString(312646860), new FrameCallback(handler.RegisterOrOperators));
		map.Add(StringDecoder.DecodeString(312945835), new FrameCallback(handler.RegisterXorOperators));
		map.Add(StringDecoder.DecodeString(312647036), new FrameCallback(handler.RegisterNotOperators));
		map.Add(StringDecoder.DecodeString(312676930), new FrameCallback(handler.PushTrue));
		map.Add(StringDecoder.DecodeString(312945825), new FrameCallback(handler.PushFalse));
		map.Add(StringDecoder.DecodeString(312945845), new FrameCallback(handler.ShiftOperator));
		return map;
	}
	
	/// <summary>
	/// Each call creates a separate dictionary and separate delegates. Two calls with the same
	/// ItemCommands instance therefore give tables with equal content that can be changed
	/// independently, while both still drive that one instance. This table has 14 entries.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap2(ItemCommands handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312676994), new FrameCallback(handler.PushNamedItem));
		map.Add(StringDecoder.DecodeString(312945732), new FrameCallback(handler.UnmarkExecutable));
		map.Add(StringDecoder.DecodeString(312945752), new FrameCallback(handler.MarkExecutable));
		map.Add(StringDecoder.DecodeString(312945774), new FrameCallback(handler.PushPrimaryValue));
		// The entries for csiz, csja and csjc are bound exactly like their neighbours. The table
		// stores only the key and the delegate, with no flag that sets these entries apart.
		map.Add(StringDecoder.DecodeString(312945764), new FrameCallback(handler.csiz));
		map.Add(StringDecoder.DecodeString(312945787), new FrameCallback(handler.csja));
		map.Add(StringDecoder.DecodeString(312945777), new FrameCallback(handler.PushSecondaryValue));
		map.Add(StringDecoder.DecodeString(312945671), new FrameCallback(handler.csjc));
		map.Add(StringDecoder.DecodeString(312945693), new FrameCallback(handler.TestExecutable));
		map.Add(StringDecoder.DecodeString(312945710), new FrameCallback(handler.TestAccessible));
		map.Add(StringDecoder.DecodeString(312945699), new FrameCallback(handler.TestLocked));
		map.Add(StringDecoder.DecodeString(312945716), new FrameCallback(handler.SetAccessModeOne));
		map.Add(StringDecoder.DecodeString(312677750), new FrameCallback(handler.SetAccessModeTwo));
		map.Add(StringDecoder.DecodeString(312946626), new FrameCallback(handler.ResetAccessMode));
		return map;
	}
	
	/// <summary>
	/// Builds a 14-entry table for a StackOperatorBase. If any bound method is virtual, the
	/// delegate is bound to the override for the runtime type of the object passed in, not for the
	/// declared parameter type. A derived handler can therefore change the behaviour behind a key
	/// without this table changing.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap3(StackOperatorBase handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312946645), new FrameCallback(handler.ProcessOperand));
		map.Add(StringDecoder.DecodeString(312946664), new FrameCallback(handler.ExecuteOperator));
		map.Add(StringDecoder.DecodeString(312534376), new FrameCallback(handler.amst));
		map.Add(StringDecoder.DecodeString(312647067), new FrameCallback(handler.amsu));
		map.Add(StringDecoder.DecodeString(312481086), new FrameCallback(handler.amsv));
		map.Add(StringDecoder.DecodeString(312695798), new FrameCallback(handler.amsw));
		map.Add(StringDecoder.DecodeString(312958297), new FrameCallback(handler.amsx));
		map.Add(StringDecoder.DecodeString(312946684), new FrameCallback(handler.BeginScope));
		map.Add(StringDecoder.DecodeString(312946675), new FrameCallback(handler.EndScope));
		map.Add(StringDecoder.DecodeString(312946566), new FrameCallback(handler.amta));
		map.Add(StringDecoder.DecodeString(312946584), new FrameCallback(handler.ExecuteStringOperator));
		map.Add(StringDecoder.DecodeString(312946597), new FrameCallback(handler.ExecuteDictOperator));
		map.Add(StringDecoder.DecodeString(312942947), new FrameCallback(handler.ExitScope));
		map.Add(StringDecoder.DecodeString(312697388), new FrameCallback(handler.ExecuteArrayOperator));
		return map;
	}
	
	/// <summary>
	/// Builds the 22-entry table for a StackMachine. Five of its ids also appear in
	/// BuildPropertyMap20 and BuildPropertyMap21, so the same encoded name can map to a
	/// StackMachine method here and to a different handler's method there. Keeping them in separate
	/// dictionaries avoids the duplicate-key exception that a single combined table would raise.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap4(StackMachine handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312946613), new FrameCallback(handler.PushNull));
		map.Add(StringDecoder.DecodeString(312946506), new FrameCallback(handler.BuildDictionary));
		map.Add(StringDecoder.DecodeString(312946499), new FrameCallback(handler.PushEmptyDictionary));
		// Id 312530919 is also passed for arrr in BuildPropertyMap20 and for alok in
		// BuildPropertyMap21. Which of those three methods runs for this name depends only on
		// which table the caller searches.
		map.Add(StringDecoder.DecodeString(312530919), new FrameCallback(handler.ciyn));
		map.Add(StringDecoder.DecodeString(312946518), new FrameCallback(handler.PushMaxInt));
		map.Add(StringDecoder.DecodeString(312946534), new FrameCallback(handler.ciyp));
		map.Add(StringDecoder.DecodeString(312697376), new FrameCallback(handler.PopScope));
		map.Add(StringDecoder.DecodeString(312480908), new FrameCallback(handler.StoreElement));
		map.Add(StringDecoder.DecodeString(312946554), new FrameCallback(handler.ciys));
		map.Add(StringDecoder.DecodeString(312946446), new FrameCallback(handler.LoadVariable));
		map.Add(StringDecoder.DecodeString(312946437), new FrameCallback(handler.StoreVariable));
		// Ids 312646920 and 312647026 follow the same pattern as the one above. They map to ciyv
		// and ciyw here, to arrs and arrt in BuildPropertyMap20, and to alol and alom in
		// BuildPropertyMap21.
		map.Add(StringDecoder.DecodeString(312646920), new FrameCallback(handler.ciyv));
		map.Add(StringDecoder.DecodeString(312647026), new FrameCallback(handler.ciyw));
		map.Add(StringDecoder.DecodeString(312946457), new FrameCallback(handler.ciyx));
		map.Add(StringDecoder.DecodeString(312946477), new FrameCallback(handler.TryLoadVariable));
		// Id 312946074 is passed in four builders: to ciyz here, DuplicateTop in
		// BuildPropertyMap19, arrw in BuildPropertyMap20 and alos in BuildPropertyMap21. Renaming
		// the key in one table does not rename it in the others.
		map.Add(StringDecoder.DecodeString(312946074), new FrameCallback(handler.ciyz));
		map.Add(StringDecoder.DecodeString(312561416), new FrameCallback(handler.ciza));
		map.Add(StringDecoder.DecodeString(312946465), new FrameCallback(handler.DuplicateScope));
		map.Add(StringDecoder.DecodeString(312946383), new FrameCallback(handler.PushNewMap));
		map.Add(StringDecoder.DecodeString(312946396), new FrameCallback(handler.PushCapturedValue));
		map.Add(StringDecoder.DecodeString(312946411), new FrameCallback(handler.PushScopeCount));
		map.Add(StringDecoder.DecodeString(312946420), new FrameCallback(handler.cizf));
		return map;
	}
	
	/// <summary>
	/// Builds the largest table here, 46 entries, all bound to one GraphicsOperatorSet. Because
	/// every key goes through Add, an id that decodes to a string already present throws
	/// ArgumentException when the table is built. A duplicate name is caught at startup instead of
	/// one entry silently replacing another, which would happen with indexer assignment.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap5(GraphicsOperatorSet handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312946308), new FrameCallback(handler.SaveGraphicsState));
		map.Add(StringDecoder.DecodeString(312946331), new FrameCallback(handler.pyi));
		map.Add(StringDecoder.DecodeString(312942995), new FrameCallback(handler.SaveGraphicsStateUnclipped));
		map.Add(StringDecoder.DecodeString(312946349), new FrameCallback(handler.PushMarkerCheck));
		map.Add(StringDecoder.DecodeString(312943015), new FrameCallback(handler.RestoreGraphicsState));
		map.Add(StringDecoder.DecodeString(312946366), new FrameCallback(handler.RestoreGraphicsStateKeepClip));
		map.Add(StringDecoder.DecodeString(312946252), new FrameCallback(handler.ClipNonZero));
		map.Add(StringDecoder.DecodeString(312946271), new FrameCallback(handler.ClipEvenOdd));
		// For each setter and pusher pair, both delegates target the same handler object. Whatever
		// state the setter changes on that object is therefore what the matching pusher can read.
		map.Add(StringDecoder.DecodeString(312946285), new FrameCallback(handler.SetLineCapFromOperand));
		map.Add(StringDecoder.DecodeString(312946298), new FrameCallback(handler.PushLineCap));
		map.Add(StringDecoder.DecodeString(312946183), new FrameCallback(handler.SetLineJoinFromOperand));
		map.Add(StringDecoder.DecodeString(312946197), new FrameCallback(handler.PushLineJoin));
		map.Add(StringDecoder.DecodeString(312946239), new FrameCallback(handler.SetMiterLimitFromOperand));
		map.Add(StringDecoder.DecodeString(312947147), new FrameCallback(handler.pyx));
		map.Add(StringDecoder.DecodeString(312947157), new FrameCallback(handler.PushLineWidth));
		map.Add(StringDecoder.DecodeString(312947195), new FrameCallback(handler.PushMiterLimit));
		map.Add(StringDecoder.DecodeString(312947075), new FrameCallback(handler.pyz));
		map.Add(StringDecoder.DecodeString(312947093), new FrameCallback(handler.pza));
		map.Add(StringDecoder.DecodeString(312947107), new FrameCallback(handler.pzb));
		map.Add(StringDecoder.DecodeString(312947023), new FrameCallback(handler.PushNamedOperand));
		map.Add(StringDecoder.DecodeString(312947031), new FrameCallback(handler.pzd));
		map.Add(StringDecoder.DecodeString(312947045), new FrameCallback(handler.PushGrayTransfer));
		map.Add(StringDecoder.DecodeString(312946959), new FrameCallback(handler.pzf));
		map.Add(StringDecoder.DecodeString(312946966), new FrameCallback(handler.PushColorTransfers));
		map.Add(StringDecoder.DecodeString(312947005), new FrameCallback(handler.pzh));
		map.Add(StringDecoder.DecodeString(312946882), new FrameCallback(handler.PushBlackGeneration));
		map.Add(StringDecoder.DecodeString(312946919), new FrameCallback(handler.pzj));
		map.Add(StringDecoder.DecodeString(312946826), new FrameCallback(handler.PushUnderColorRemoval));
		map.Add(StringDecoder.DecodeString(312946861), new FrameCallback(handler.SetFlatnessFromOperand));
		map.Add(StringDecoder.DecodeString(312946879), new FrameCallback(handler.PushFlatness));
		map.Add(StringDecoder.DecodeString(312946765), new FrameCallback(handler.pzn));
		map.Add(StringDecoder.DecodeString(312946776), new FrameCallback(handler.PushRenderingIntent));
		map.Add(StringDecoder.DecodeString(312946787), new FrameCallback(handler.ExecuteCurrentOperator));
		map.Add(StringDecoder.DecodeString(312946802), new FrameCallback(handler.SetRgbColor));
		map.Add(StringDecoder.DecodeString(312673417), new FrameCallback(handler.SetColorFromSpace));
		map.Add(StringDecoder.DecodeString(312946688), new FrameCallback(handler.PushColorComponents));
		map.Add(StringDecoder.DecodeString(312946730), new FrameCallback(handler.SetGrayColor));
		map.Add(StringDecoder.DecodeString(312946748), new FrameCallback(handler.PushRgbColor));
		map.Add(StringDecoder.DecodeString(312947658), new FrameCallback(handler.SetColorFromArray));
		map.Add(StringDecoder.DecodeString(312947672), new FrameCallback(handler.PushRgbComponents));
		map.Add(StringDecoder.DecodeString(312947682), new FrameCallback(handler.SetCmykColor));
		map.Add(StringDecoder.DecodeString(312947697), new FrameCallback(handler.PushCmykComponents));
		// DoNothing is still registered under its own key. A lookup for that name therefore
		// succeeds and runs a callback, where an unregistered name would make TryGetValue-style
		// lookups fail.
		map.Add(StringDecoder.DecodeString(312947608), new FrameCallback(handler.DoNothing));
		map.Add(StringDecoder.DecodeString(312947624), new FrameCallback(handler.PushZeroVector));
		map.Add(StringDecoder.DecodeString(312947636), new FrameCallback(handler.PopOperand));
		map.Add(StringDecoder.DecodeString(312947522), new FrameCallback(handler.PushEmptyOperand));
		return map;
	}
	
	/// <summary>
	/// Builds a 40-entry table for SourceModelF, with every callback bound to that one instance.
	/// This method is the only place shown that ties each of these decoded names to its method.
	/// Changing which method answers a name means editing the matching line here.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap6(SourceModelF handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312947564), new FrameCallback(handler.cisy));
		map.Add(StringDecoder.DecodeString(312944777), new FrameCallback(handler.cisz));
		map.Add(StringDecoder.DecodeString(312646331), new FrameCallback(handler.cita));
		map.Add(StringDecoder.DecodeString(312947579), new FrameCallback(handler.citb));
		map.Add(StringDecoder.DecodeString(312646313), new FrameCallback(handler.citc));
		map.Add(StringDecoder.DecodeString(312548371), new FrameCallback(handler.citd));
		map.Add(StringDecoder.DecodeString(312947468), new FrameCallback(handler.cite));
		map.Add(StringDecoder.DecodeString(312947459), new FrameCallback(handler.citf));
		map.Add(StringDecoder.DecodeString(312947477), new FrameCallback(handler.citg));
		map.Add(StringDecoder.DecodeString(312696391), new FrameCallback(handler.cith));
		map.Add(StringDecoder.DecodeString(312947492), new FrameCallback(handler.citi));
		map.Add(StringDecoder.DecodeString(312947511), new FrameCallback(handler.citj));
		map.Add(StringDecoder.DecodeString(312947396), new FrameCallback(handler.citl));
		map.Add(StringDecoder.DecodeString(312947417), new FrameCallback(handler.citm));
		map.Add(StringDecoder.DecodeString(312947434), new FrameCallback(handler.citn));
		map.Add(StringDecoder.DecodeString(312947455), new FrameCallback(handler.cito));
		map.Add(StringDecoder.DecodeString(312947338), new FrameCallback(handler.citp));
		map.Add(StringDecoder.DecodeString(312947349), new FrameCallback(handler.citq));
		map.Add(StringDecoder.DecodeString(312481382), new FrameCallback(handler.citr));
		map.Add(StringDecoder.DecodeString(312947367), new FrameCallback(handler.cits));
		map.Add(StringDecoder.DecodeString(312947382), new FrameCallback(handler.citt));
		map.Add(StringDecoder.DecodeString(312536075), new FrameCallback(handler.citu));
		map.Add(StringDecoder.DecodeString(312947268), new FrameCallback(handler.citv));
		map.Add(StringDecoder.DecodeString(312947285), new FrameCallback(handler.citx));
		map.Add(StringDecoder.DecodeString(312696496), new FrameCallback(handler.citz));
		map.Add(StringDecoder.DecodeString(312947301), new FrameCallback(handler.ciua));
		map.Add(StringDecoder.DecodeString(312947321), new FrameCallback(handler.ciub));
		map.Add(StringDecoder.DecodeString(312947209), new FrameCallback(handler.ciuc));
		map.Add(StringDecoder.DecodeString(312942270), new FrameCallback(handler.ciud));
		map.Add(StringDecoder.DecodeString(312947222), new FrameCallback(handler.ciue));
		map.Add(StringDecoder.DecodeString(312947242), new FrameCallback(handler.ciuf));
		map.Add(StringDecoder.DecodeString(312947263), new FrameCallback(handler.ciug));
		map.Add(StringDecoder.DecodeString(312947251), new FrameCallback(handler.ciuh));
		map.Add(StringDecoder.DecodeString(312948162), new FrameCallback(handler.ciui));
		map.Add(StringDecoder.DecodeString(312701559), new FrameCallback(handler.ciuj));
		map.Add(StringDecoder.DecodeString(312948181), new FrameCallback(handler.ciuk));
		map.Add(StringDecoder.DecodeString(312948199), new FrameCallback(handler.ciul));
		map.Add(StringDecoder.DecodeString(312948214), new FrameCallback(handler.cium));
		map.Add(StringDecoder.DecodeString(312948103), new FrameCallback(handler.ciun));
		map.Add(StringDecoder.DecodeString(312948120), new FrameCallback(handler.ciuo));
		return map;
	}
	
	/// <summary>
	/// Builds an 11-entry table for a GraphicsPathWriter. Fill mode, move, offset and transform
	/// callbacks all act on the one writer passed in, so they see each other's effects on it.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap7(GraphicsPathWriter handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312944942), new FrameCallback(handler.SetFillModeAlternate));
		map.Add(StringDecoder.DecodeString(312944928), new FrameCallback(handler.SetFillModeWinding));
		map.Add(StringDecoder.DecodeString(312646221), new FrameCallback(handler.MoveXBy));
		map.Add(StringDecoder.DecodeString(312646197), new FrameCallback(handler.TransformX));
		map.Add(StringDecoder.DecodeString(312646225), new FrameCallback(handler.OffsetXBy));
		map.Add(StringDecoder.DecodeString(312944945), new FrameCallback(handler.MoveBy));
		map.Add(StringDecoder.DecodeString(312944832), new FrameCallback(handler.OffsetBy));
		map.Add(StringDecoder.DecodeString(312646261), new FrameCallback(handler.TransformAll));
		map.Add(StringDecoder.DecodeString(312646165), new FrameCallback(handler.TransformY));
		map.Add(StringDecoder.DecodeString(312646277), new FrameCallback(handler.MoveYBy));
		map.Add(StringDecoder.DecodeString(312646387), new FrameCallback(handler.OffsetYBy));
		return map;
	}
	
	/// <summary>
	/// Builds a 10-entry table for TokenStackOperations, with all delegates bound to one instance.
	/// One of its ids is also used in BuildPropertyMap20, so that name resolves differently
	/// depending on the table.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap8(TokenStackOperations handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312948139), new FrameCallback(handler.FlushCurrentFile));
		map.Add(StringDecoder.DecodeString(312948155), new FrameCallback(handler.PushConvertedStream));
		map.Add(StringDecoder.DecodeString(312948044), new FrameCallback(handler.cghf));
		map.Add(StringDecoder.DecodeString(312948035), new FrameCallback(handler.cghg));
		map.Add(StringDecoder.DecodeString(312948048), new FrameCallback(handler.cghh));
		map.Add(StringDecoder.DecodeString(312948064), new FrameCallback(handler.PushCurrentFile));
		map.Add(StringDecoder.DecodeString(312947982), new FrameCallback(handler.cghj));
		// The same id, 312694503, is passed for arsa in BuildPropertyMap20. The two bindings do
		// not clash, because they live in different dictionaries.
		map.Add(StringDecoder.DecodeString(312694503), new FrameCallback(handler.cghk));
		map.Add(StringDecoder.DecodeString(312947969), new FrameCallback(handler.PopDiscardPushFalse));
		map.Add(StringDecoder.DecodeString(312947986), new FrameCallback(handler.cghm));
		return map;
	}
	
	/// <summary>
	/// Builds an 11-entry table for a FontStackOperator. Font selection, scaling and push callbacks
	/// share that instance, so a font set through one entry is on the same object that the push
	/// entries use.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap9(FontStackOperator handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312948030), new FrameCallback(handler.bavh));
		map.Add(StringDecoder.DecodeString(312947917), new FrameCallback(handler.ExecuteTopOperation));
		map.Add(StringDecoder.DecodeString(312947933), new FrameCallback(handler.PushTextSize));
		map.Add(StringDecoder.DecodeString(312947947), new FrameCallback(handler.PushCurrentFont));
		map.Add(StringDecoder.DecodeString(312947962), new FrameCallback(handler.StoreTopValue));
		map.Add(StringDecoder.DecodeString(312947851), new FrameCallback(handler.PushNamedFont));
		map.Add(StringDecoder.DecodeString(312947866), new FrameCallback(handler.ScaleFontAndPush));
		map.Add(StringDecoder.DecodeString(312947882), new FrameCallback(handler.PushFontWithValue));
		map.Add(StringDecoder.DecodeString(312947901), new FrameCallback(handler.SetFontFromStack));
		map.Add(StringDecoder.DecodeString(312947791), new FrameCallback(handler.SetNamedFont));
		map.Add(StringDecoder.DecodeString(312947804), new FrameCallback(handler.PushActiveFont));
		return map;
	}
	
	/// <summary>
	/// Builds a single-entry table. It is still returned as a Dictionary with the same key and
	/// value types, so callers can search it the same way as the larger tables.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap10(SourceModelJ handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312947818), new FrameCallback(handler.codh));
		return map;
	}
	
	/// <summary>
	/// Builds a two-entry table for SourceModelK, binding aupa and aupb to the instance passed in.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap11(SourceModelK handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312947832), new FrameCallback(handler.aupa));
		map.Add(StringDecoder.DecodeString(312947720), new FrameCallback(handler.aupb));
		return map;
	}
	
	/// <summary>
	/// Builds a two-entry table for StackOperators, with PushNewObject and PopValue bound to the
	/// same instance.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap12(StackOperators handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312947732), new FrameCallback(handler.PushNewObject));
		map.Add(StringDecoder.DecodeString(312947746), new FrameCallback(handler.PopValue));
		return map;
	}
	
	/// <summary>
	/// Builds a four-entry table for StackOperations3. All four delegates target the one handler
	/// passed in.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap13(StackOperations3 handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312947763), new FrameCallback(handler.cgvs));
		map.Add(StringDecoder.DecodeString(312948701), new FrameCallback(handler.cgvt));
		map.Add(StringDecoder.DecodeString(312948707), new FrameCallback(handler.cgvu));
		map.Add(StringDecoder.DecodeString(312948623), new FrameCallback(handler.cgvv));
		return map;
	}
	
	/// <summary>
	/// Builds a five-entry table for TableOpcodes. Set, remove, get and try-get callbacks act on
	/// one handler, so a value stored through one entry is on the same object the others read from.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap14(TableOpcodes handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312948631), new FrameCallback(handler.SetValue));
		map.Add(StringDecoder.DecodeString(312948640), new FrameCallback(handler.RemoveValue));
		map.Add(StringDecoder.DecodeString(312948555), new FrameCallback(handler.GetValue));
		map.Add(StringDecoder.DecodeString(312948566), new FrameCallback(handler.TryGetValue));
		map.Add(StringDecoder.DecodeString(312948579), new FrameCallback(handler.bnpx));
		return map;
	}
	
	/// <summary>
	/// Builds a five-entry table for StackOperations. The enter, exit, push, pop and reset
	/// callbacks share one instance, so the order in which callers invoke them is the order their
	/// effects reach that instance.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap15(StackOperations handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312948492), new FrameCallback(handler.OnEnter));
		map.Add(StringDecoder.DecodeString(312948511), new FrameCallback(handler.OnExit));
		map.Add(StringDecoder.DecodeString(312948526), new FrameCallback(handler.PopState));
		map.Add(StringDecoder.DecodeString(312948538), new FrameCallback(handler.PushNewState));
		map.Add(StringDecoder.DecodeString(312948418), new FrameCallback(handler.OnReset));
		return map;
	}
	
	/// <summary>
	/// Builds a two-entry table for SourceModelP, binding PushTagDictionary and bglw.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap16(SourceModelP handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312948435), new FrameCallback(handler.PushTagDictionary));
		map.Add(StringDecoder.DecodeString(312948448), new FrameCallback(handler.bglw));
		return map;
	}
	
	/// <summary>
	/// Builds a four-entry table for ScriptStack. Its PushNull uses id 312692139, while
	/// StackMachine's PushNull in BuildPropertyMap4 uses 312946613. A shared method name therefore
	/// does not mean a shared key.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap17(ScriptStack handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312948466), new FrameCallback(handler.bdgl));
		map.Add(StringDecoder.DecodeString(312646712), new FrameCallback(handler.PushFirstValue));
		map.Add(StringDecoder.DecodeString(312655626), new FrameCallback(handler.PushSecondValue));
		map.Add(StringDecoder.DecodeString(312692139), new FrameCallback(handler.PushNull));
		return map;
	}
	
	/// <summary>
	/// Builds a 22-entry table for a SeededRandomCalculator. The arithmetic callbacks and the three
	/// random-related ones (PushRandomNext, ReseedRandom and PushSeed) all bind to the same
	/// calculator, so reseeding through one entry affects the object that the next-value entry
	/// uses.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap18(SeededRandomCalculator handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312647014), new FrameCallback(handler.PushAddition));
		map.Add(StringDecoder.DecodeString(312694818), new FrameCallback(handler.PushSubtraction));
		map.Add(StringDecoder.DecodeString(312646944), new FrameCallback(handler.PushMultiplication));
		map.Add(StringDecoder.DecodeString(312646932), new FrameCallback(handler.PushDivision));
		map.Add(StringDecoder.DecodeString(312948361), new FrameCallback(handler.PushDivisionTruncated));
		map.Add(StringDecoder.DecodeString(312948380), new FrameCallback(handler.PushModulo));
		map.Add(StringDecoder.DecodeString(312646954), new FrameCallback(handler.PushNegation));
		map.Add(StringDecoder.DecodeString(312646942), new FrameCallback(handler.PushAbs));
		map.Add(StringDecoder.DecodeString(312948370), new FrameCallback(handler.PushCeiling));
		map.Add(StringDecoder.DecodeString(312948388), new FrameCallback(handler.PushFloor));
		map.Add(StringDecoder.DecodeString(312695691), new FrameCallback(handler.PushRound));
		map.Add(StringDecoder.DecodeString(312948408), new FrameCallback(handler.PushTruncate));
		map.Add(StringDecoder.DecodeString(312646865), new FrameCallback(handler.PushSqrt));
		map.Add(StringDecoder.DecodeString(312948299), new FrameCallback(handler.PushAtan2));
		map.Add(StringDecoder.DecodeString(312534344), new FrameCallback(handler.PushCos));
		map.Add(StringDecoder.DecodeString(312534366), new FrameCallback(handler.PushSin));
		map.Add(StringDecoder.DecodeString(312948318), new FrameCallback(handler.PushPow));
		map.Add(StringDecoder.DecodeString(312948308), new FrameCallback(handler.PushLog));
		map.Add(StringDecoder.DecodeString(312948333), new FrameCallback(handler.PushLog10));
		map.Add(StringDecoder.DecodeString(312948323), new FrameCallback(handler.PushRandomNext));
		map.Add(StringDecoder.DecodeString(312948342), new FrameCallback(handler.ReseedRandom));
		map.Add(StringDecoder.DecodeString(312948234), new FrameCallback(handler.PushSeed));
		return map;
	}
	
	/// <summary>
	/// Builds an 11-entry table of stack-manipulation callbacks bound to one SourceModelS.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap19(SourceModelS handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312482253), new FrameCallback(handler.DiscardTop));
		map.Add(StringDecoder.DecodeString(312646884), new FrameCallback(handler.SwapTopTwo));
		map.Add(StringDecoder.DecodeString(312646966), new FrameCallback(handler.RollStack));
		// This id is shared with ciyz in BuildPropertyMap4, arrw in BuildPropertyMap20 and alos in
		// BuildPropertyMap21. For this name, only a caller that searches this table gets
		// DuplicateTop.
		map.Add(StringDecoder.DecodeString(312946074), new FrameCallback(handler.DuplicateTop));
		map.Add(StringDecoder.DecodeString(312694252), new FrameCallback(handler.TruncateStack));
		map.Add(StringDecoder.DecodeString(312646907), new FrameCallback(handler.SortStackRange));
		map.Add(StringDecoder.DecodeString(312701539), new FrameCallback(handler.ClearStack));
		map.Add(StringDecoder.DecodeString(312486308), new FrameCallback(handler.PushStackCount));
		map.Add(StringDecoder.DecodeString(312948254), new FrameCallback(handler.PushNullMarker));
		map.Add(StringDecoder.DecodeString(312944851), new FrameCallback(handler.TakeStackItems));
		map.Add(StringDecoder.DecodeString(312948245), new FrameCallback(handler.CountItemsBeforeMarker));
		return map;
	}
	
	/// <summary>
	/// Builds an 11-entry table for SourceModelT. Seven of its ids (312530919, 312646920,
	/// 312647026, 312946174, 312946060, 312946074 and 312561416) also appear in BuildPropertyMap21,
	/// in the same relative order. For example, 312946060 maps to arrv here and to aloo there.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap20(SourceModelT handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312948259), new FrameCallback(handler.arrq));
		map.Add(StringDecoder.DecodeString(312530919), new FrameCallback(handler.arrr));
		map.Add(StringDecoder.DecodeString(312646920), new FrameCallback(handler.arrs));
		map.Add(StringDecoder.DecodeString(312647026), new FrameCallback(handler.arrt));
		map.Add(StringDecoder.DecodeString(312946174), new FrameCallback(handler.arru));
		map.Add(StringDecoder.DecodeString(312946060), new FrameCallback(handler.arrv));
		map.Add(StringDecoder.DecodeString(312946074), new FrameCallback(handler.arrw));
		map.Add(StringDecoder.DecodeString(312561416), new FrameCallback(handler.arrx));
		map.Add(StringDecoder.DecodeString(312948276), new FrameCallback(handler.arry));
		map.Add(StringDecoder.DecodeString(312949187), new FrameCallback(handler.arrz));
		map.Add(StringDecoder.DecodeString(312694503), new FrameCallback(handler.arsa));
		return map;
	}
	
	/// <summary>
	/// Builds a 15-entry table for ScriptStackOperations. Apart from PushEmptyObject, the
	/// array-creation callbacks and PushArrayPackingFlag, most of its ids are shared with
	/// BuildPropertyMap20 or BuildPropertyMap4. The caller's choice of table again decides which
	/// handler runs.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap21(ScriptStackOperations handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312676437), new FrameCallback(handler.PushEmptyObject));
		map.Add(StringDecoder.DecodeString(312692115), new FrameCallback(handler.CreateArrayFromStack));
		map.Add(StringDecoder.DecodeString(312481016), new FrameCallback(handler.CreateArrayFromCount));
		map.Add(StringDecoder.DecodeString(312530919), new FrameCallback(handler.alok));
		map.Add(StringDecoder.DecodeString(312646920), new FrameCallback(handler.alol));
		map.Add(StringDecoder.DecodeString(312647026), new FrameCallback(handler.alom));
		map.Add(StringDecoder.DecodeString(312946174), new FrameCallback(handler.alon));
		map.Add(StringDecoder.DecodeString(312946060), new FrameCallback(handler.aloo));
		// Ids 312949204 and 312949224 fall between the ids shared with BuildPropertyMap20. They
		// appear in no other table here, so aloq and alor are reachable only through this one.
		map.Add(StringDecoder.DecodeString(312949204), new FrameCallback(handler.aloq));
		map.Add(StringDecoder.DecodeString(312949224), new FrameCallback(handler.alor));
		map.Add(StringDecoder.DecodeString(312946074), new FrameCallback(handler.alos));
		map.Add(StringDecoder.DecodeString(312561416), new FrameCallback(handler.alot));
		map.Add(StringDecoder.DecodeString(312949245), new FrameCallback(handler.CreateArrayWithElements));
		map.Add(StringDecoder.DecodeString(312949131), new FrameCallback(handler.alov));
		map.Add(StringDecoder.DecodeString(312949144), new FrameCallback(handler.PushArrayPackingFlag));
		return map;
	}
	
	/// <summary>
	/// Builds a 16-entry table for a TransformCommandHandler. The identity, reset, apply and
	/// reversed-apply callbacks all act on that single handler, so a reset through one entry is
	/// seen by the apply entries.
	/// </summary>
	public static Dictionary<string, FrameCallback> BuildPropertyMap22(TransformCommandHandler handler)
	{
		var map = new Dictionary<string, FrameCallback>();
		map.Add(StringDecoder.DecodeString(312949157), new FrameCallback(handler.PushIdentityTransform));
		map.Add(StringDecoder.DecodeString(312949174), new FrameCallback(handler.ResetTransform));
		map.Add(StringDecoder.DecodeString(312949063), new FrameCallback(handler.ckjr));
		map.Add(StringDecoder.DecodeString(312949077), new FrameCallback(handler.ckjs));
		map.Add(StringDecoder.DecodeString(312949089), new FrameCallback(handler.ckjt));
		map.Add(StringDecoder.DecodeString(312949005), new FrameCallback(handler.ckju));
		map.Add(StringDecoder.DecodeString(312949021), new FrameCallback(handler.ckjv));
		map.Add(StringDecoder.DecodeString(312949037), new FrameCallback(handler.ckjw));
		map.Add(StringDecoder.DecodeString(312958955), new FrameCallback(handler.ckjx));
		map.Add(StringDecoder.DecodeString(312949025), new FrameCallback(handler.ckjy));
		map.Add(StringDecoder.DecodeString(312949042), new FrameCallback(handler.ckjz));
		// The primary and secondary apply callbacks, and their reversed forms, are four separate
		// keys. Removing one does not remove the others.
		map.Add(StringDecoder.DecodeString(312690907), new FrameCallback(handler.ApplyPrimaryTransform));
		map.Add(StringDecoder.DecodeString(312948929), new FrameCallback(handler.ApplySecondaryTransform));
		map.Add(StringDecoder.DecodeString(312948974), new FrameCallback(handler.ApplyPrimaryTransformReversed));
		map.Add(StringDecoder.DecodeString(312948991), new FrameCallback(handler.ApplySecondaryTransformReversed));
		map.Add(StringDecoder.DecodeString(312948877), new FrameCallback(handler.ckke));
		return map;
	}
}
