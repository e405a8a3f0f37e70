/*
 * Builds one shared table that pairs names, produced by StringDecoder, with integer code points,
 * and answers lookups in both directions. The private constructor fills the table through Register
 * from CodeTable. The static field runs that constructor once, when the type is first used, so
 * GetInstance hands every caller the same filled object. The public methods convert between the
 * uint arguments of ISymbolLookup and the int values the base members take. They then return a
 * count, one entry or a single match from GetNames, GetName, GetCode or
 * __n7a1ccd96e738918384c6fedb.
 */
#pragma warning disable 

internal sealed class SymbolTable : CodeTable, ISymbolLookup
{
    /// <summary>
    /// This field is set when the type initializes, so the table is filled before GetInstance can
    /// return it. The CLR runs a static initializer once, even when several threads touch the type
    /// first.
    /// </summary>
    static SymbolTable instance = new SymbolTable();

    /// <summary>
    /// The constructor is private, so no second table can be built. Each Register call passes one
    /// name and an array holding one code point, and later lookups see only what these calls added.
    /// </summary>
    SymbolTable()
    {
		// This name is registered twice, with 0x20 here and 0xa0 on the next line, so one name
		// maps to two codes. Register and GetCode in CodeTable decide how the pair is stored and
		// which code GetCode3 returns.
		Register(StringDecoder.DecodeString(312695711), new[] { 0x20 });
		Register(StringDecoder.DecodeString(312695711), new[] { 0xa0 });
		// From here the codes mostly climb by one from 0x2701 to 0x27be, one name each. Where a
		// step is missing, a code from a lower range takes its place in the run, as on the lines
		// that follow.
		Register(StringDecoder.DecodeString(312557660), new[] { 0x2701 });
		Register(StringDecoder.DecodeString(312557653), new[] { 0x2702 });
		Register(StringDecoder.DecodeString(312557674), new[] { 0x2703 });
		Register(StringDecoder.DecodeString(312699023), new[] { 0x2704 });
		// The run skips 0x2705; 0x260e sits between 0x2704 and 0x2706 instead.
		Register(StringDecoder.DecodeString(312699105), new[] { 0x260e });
		Register(StringDecoder.DecodeString(312699091), new[] { 0x2706 });
		Register(StringDecoder.DecodeString(312557665), new[] { 0x2707 });
		Register(StringDecoder.DecodeString(312557684), new[] { 0x2708 });
		Register(StringDecoder.DecodeString(312557579), new[] { 0x2709 });
		// The run skips 0x270a and 0x270b, registers 0x261b and 0x261e in their place, and resumes
		// at 0x270c.
		Register(StringDecoder.DecodeString(312557598), new[] { 0x261b });
		Register(StringDecoder.DecodeString(312557588), new[] { 0x261e });
		Register(StringDecoder.DecodeString(312557610), new[] { 0x270c });
		Register(StringDecoder.DecodeString(312557600), new[] { 0x270d });
		Register(StringDecoder.DecodeString(312557622), new[] { 0x270e });
		Register(StringDecoder.DecodeString(312558540), new[] { 0x270f });
		Register(StringDecoder.DecodeString(312558530), new[] { 0x2710 });
		Register(StringDecoder.DecodeString(312558553), new[] { 0x2711 });
		Register(StringDecoder.DecodeString(312558575), new[] { 0x2712 });
		Register(StringDecoder.DecodeString(312558565), new[] { 0x2713 });
		Register(StringDecoder.DecodeString(312558587), new[] { 0x2714 });
		Register(StringDecoder.DecodeString(312558577), new[] { 0x2715 });
		Register(StringDecoder.DecodeString(312558471), new[] { 0x2716 });
		Register(StringDecoder.DecodeString(312558493), new[] { 0x2717 });
		Register(StringDecoder.DecodeString(312558483), new[] { 0x2718 });
		Register(StringDecoder.DecodeString(312558505), new[] { 0x2719 });
		Register(StringDecoder.DecodeString(312558527), new[] { 0x271a });
		Register(StringDecoder.DecodeString(312558517), new[] { 0x271b });
		Register(StringDecoder.DecodeString(312558411), new[] { 0x271c });
		Register(StringDecoder.DecodeString(312558401), new[] { 0x271d });
		Register(StringDecoder.DecodeString(312558422), new[] { 0x271e });
		Register(StringDecoder.DecodeString(312558447), new[] { 0x271f });
		Register(StringDecoder.DecodeString(312558436), new[] { 0x2720 });
		Register(StringDecoder.DecodeString(312558461), new[] { 0x2721 });
		Register(StringDecoder.DecodeString(312558451), new[] { 0x2722 });
		Register(StringDecoder.DecodeString(312558345), new[] { 0x2723 });
		Register(StringDecoder.DecodeString(312558367), new[] { 0x2724 });
		Register(StringDecoder.DecodeString(312558357), new[] { 0x2725 });
		Register(StringDecoder.DecodeString(312558379), new[] { 0x2726 });
		Register(StringDecoder.DecodeString(312558369), new[] { 0x2727 });
		// 0x2728 is left out; 0x2605 fills its slot, and the run resumes at 0x2729.
		Register(StringDecoder.DecodeString(312558391), new[] { 0x2605 });
		Register(StringDecoder.DecodeString(312558285), new[] { 0x2729 });
		Register(StringDecoder.DecodeString(312558275), new[] { 0x272a });
		Register(StringDecoder.DecodeString(312558297), new[] { 0x272b });
		Register(StringDecoder.DecodeString(312558319), new[] { 0x272c });
		Register(StringDecoder.DecodeString(312558309), new[] { 0x272d });
		Register(StringDecoder.DecodeString(312558331), new[] { 0x272e });
		Register(StringDecoder.DecodeString(312558321), new[] { 0x272f });
		Register(StringDecoder.DecodeString(312558215), new[] { 0x2730 });
		Register(StringDecoder.DecodeString(312558237), new[] { 0x2731 });
		Register(StringDecoder.DecodeString(312558227), new[] { 0x2732 });
		Register(StringDecoder.DecodeString(312558249), new[] { 0x2733 });
		Register(StringDecoder.DecodeString(312558271), new[] { 0x2734 });
		Register(StringDecoder.DecodeString(312558261), new[] { 0x2735 });
		Register(StringDecoder.DecodeString(312558155), new[] { 0x2736 });
		Register(StringDecoder.DecodeString(312558145), new[] { 0x2737 });
		Register(StringDecoder.DecodeString(312558167), new[] { 0x2738 });
		Register(StringDecoder.DecodeString(312558189), new[] { 0x2739 });
		Register(StringDecoder.DecodeString(312558179), new[] { 0x273a });
		Register(StringDecoder.DecodeString(312558201), new[] { 0x273b });
		Register(StringDecoder.DecodeString(312558095), new[] { 0x273c });
		Register(StringDecoder.DecodeString(312558085), new[] { 0x273d });
		Register(StringDecoder.DecodeString(312558107), new[] { 0x273e });
		Register(StringDecoder.DecodeString(312558097), new[] { 0x273f });
		Register(StringDecoder.DecodeString(312558119), new[] { 0x2740 });
		Register(StringDecoder.DecodeString(312558141), new[] { 0x2741 });
		Register(StringDecoder.DecodeString(312558131), new[] { 0x2742 });
		Register(StringDecoder.DecodeString(312559049), new[] { 0x2743 });
		Register(StringDecoder.DecodeString(312559071), new[] { 0x2744 });
		Register(StringDecoder.DecodeString(312559061), new[] { 0x2745 });
		Register(StringDecoder.DecodeString(312559083), new[] { 0x2746 });
		Register(StringDecoder.DecodeString(312559073), new[] { 0x2747 });
		Register(StringDecoder.DecodeString(312559095), new[] { 0x2748 });
		Register(StringDecoder.DecodeString(312558989), new[] { 0x2749 });
		Register(StringDecoder.DecodeString(312558979), new[] { 0x274a });
		Register(StringDecoder.DecodeString(312559001), new[] { 0x274b });
		// 0x274c and 0x274e are left out. 0x25cf here and 0x25a0 two lines below fill their slots,
		// while 0x274d and 0x274f are registered as usual.
		Register(StringDecoder.DecodeString(312559023), new[] { 0x25cf });
		Register(StringDecoder.DecodeString(312559013), new[] { 0x274d });
		Register(StringDecoder.DecodeString(312559035), new[] { 0x25a0 });
		Register(StringDecoder.DecodeString(312559025), new[] { 0x274f });
		Register(StringDecoder.DecodeString(312558919), new[] { 0x2750 });
		Register(StringDecoder.DecodeString(312558938), new[] { 0x2751 });
		Register(StringDecoder.DecodeString(312558928), new[] { 0x2752 });
		// Three codes from the 0x25xx range, 0x25b2, 0x25bc and 0x25c6, stand where 0x2753 to
		// 0x2755 would be. 0x2756 follows, and 0x2757 is replaced by 0x25d7.
		Register(StringDecoder.DecodeString(312558951), new[] { 0x25b2 });
		Register(StringDecoder.DecodeString(312558973), new[] { 0x25bc });
		Register(StringDecoder.DecodeString(312558963), new[] { 0x25c6 });
		Register(StringDecoder.DecodeString(312558857), new[] { 0x2756 });
		Register(StringDecoder.DecodeString(312558879), new[] { 0x25d7 });
		Register(StringDecoder.DecodeString(312558869), new[] { 0x2758 });
		Register(StringDecoder.DecodeString(312558891), new[] { 0x2759 });
		Register(StringDecoder.DecodeString(312558881), new[] { 0x275a });
		Register(StringDecoder.DecodeString(312558903), new[] { 0x275b });
		Register(StringDecoder.DecodeString(312558797), new[] { 0x275c });
		Register(StringDecoder.DecodeString(312558787), new[] { 0x275d });
		Register(StringDecoder.DecodeString(312558809), new[] { 0x275e });
		// After 0x275e the run jumps to 0x2768 and climbs to 0x2775. 0x2761 to 0x2767 are
		// registered afterwards and 0x275f and 0x2760 not at all, so registration order does not
		// follow code order here.
		Register(StringDecoder.DecodeString(312484946), new[] { 0x2768 });
		Register(StringDecoder.DecodeString(312484968), new[] { 0x2769 });
		Register(StringDecoder.DecodeString(312484990), new[] { 0x276a });
		Register(StringDecoder.DecodeString(312484980), new[] { 0x276b });
		Register(StringDecoder.DecodeString(312484874), new[] { 0x276c });
		Register(StringDecoder.DecodeString(312484864), new[] { 0x276d });
		Register(StringDecoder.DecodeString(312484886), new[] { 0x276e });
		Register(StringDecoder.DecodeString(312484909), new[] { 0x276f });
		Register(StringDecoder.DecodeString(312484899), new[] { 0x2770 });
		Register(StringDecoder.DecodeString(312484918), new[] { 0x2771 });
		Register(StringDecoder.DecodeString(312485836), new[] { 0x2772 });
		Register(StringDecoder.DecodeString(312485826), new[] { 0x2773 });
		Register(StringDecoder.DecodeString(312485848), new[] { 0x2774 });
		Register(StringDecoder.DecodeString(312485870), new[] { 0x2775 });
		Register(StringDecoder.DecodeString(312558828), new[] { 0x2761 });
		Register(StringDecoder.DecodeString(312558819), new[] { 0x2762 });
		Register(StringDecoder.DecodeString(312558838), new[] { 0x2763 });
		Register(StringDecoder.DecodeString(312558733), new[] { 0x2764 });
		Register(StringDecoder.DecodeString(312558720), new[] { 0x2765 });
		Register(StringDecoder.DecodeString(312558743), new[] { 0x2766 });
		Register(StringDecoder.DecodeString(312558762), new[] { 0x2767 });
		// Four codes from the 0x266x range follow in the order 0x2663, 0x2666, 0x2665, 0x2660,
		// which is not numeric order.
		Register(StringDecoder.DecodeString(312558753), new[] { 0x2663 });
		Register(StringDecoder.DecodeString(312558772), new[] { 0x2666 });
		Register(StringDecoder.DecodeString(312558667), new[] { 0x2665 });
		Register(StringDecoder.DecodeString(312558686), new[] { 0x2660 });
		// Ten consecutive codes follow, 0x2460 through 0x2469; the main run picks up again at
		// 0x2776.
		Register(StringDecoder.DecodeString(312558677), new[] { 0x2460 });
		Register(StringDecoder.DecodeString(312558696), new[] { 0x2461 });
		Register(StringDecoder.DecodeString(312558719), new[] { 0x2462 });
		Register(StringDecoder.DecodeString(312558706), new[] { 0x2463 });
		Register(StringDecoder.DecodeString(312558601), new[] { 0x2464 });
		Register(StringDecoder.DecodeString(312558620), new[] { 0x2465 });
		Register(StringDecoder.DecodeString(312558611), new[] { 0x2466 });
		Register(StringDecoder.DecodeString(312558630), new[] { 0x2467 });
		Register(StringDecoder.DecodeString(312558653), new[] { 0x2468 });
		Register(StringDecoder.DecodeString(312558640), new[] { 0x2469 });
		// From 0x2776 the codes climb by one to 0x2794 without gaps.
		Register(StringDecoder.DecodeString(312559559), new[] { 0x2776 });
		Register(StringDecoder.DecodeString(312559578), new[] { 0x2777 });
		Register(StringDecoder.DecodeString(312559569), new[] { 0x2778 });
		Register(StringDecoder.DecodeString(312559588), new[] { 0x2779 });
		Register(StringDecoder.DecodeString(312559611), new[] { 0x277a });
		Register(StringDecoder.DecodeString(312559502), new[] { 0x277b });
		Register(StringDecoder.DecodeString(312559493), new[] { 0x277c });
		Register(StringDecoder.DecodeString(312559512), new[] { 0x277d });
		Register(StringDecoder.DecodeString(312559535), new[] { 0x277e });
		Register(StringDecoder.DecodeString(312559522), new[] { 0x277f });
		Register(StringDecoder.DecodeString(312559545), new[] { 0x2780 });
		Register(StringDecoder.DecodeString(312559436), new[] { 0x2781 });
		Register(StringDecoder.DecodeString(312559427), new[] { 0x2782 });
		Register(StringDecoder.DecodeString(312559446), new[] { 0x2783 });
		Register(StringDecoder.DecodeString(312559469), new[] { 0x2784 });
		Register(StringDecoder.DecodeString(312559456), new[] { 0x2785 });
		Register(StringDecoder.DecodeString(312559479), new[] { 0x2786 });
		Register(StringDecoder.DecodeString(312559370), new[] { 0x2787 });
		Register(StringDecoder.DecodeString(312559361), new[] { 0x2788 });
		Register(StringDecoder.DecodeString(312559380), new[] { 0x2789 });
		Register(StringDecoder.DecodeString(312559403), new[] { 0x278a });
		Register(StringDecoder.DecodeString(312559422), new[] { 0x278b });
		Register(StringDecoder.DecodeString(312559413), new[] { 0x278c });
		Register(StringDecoder.DecodeString(312559304), new[] { 0x278d });
		Register(StringDecoder.DecodeString(312559327), new[] { 0x278e });
		Register(StringDecoder.DecodeString(312559314), new[] { 0x278f });
		Register(StringDecoder.DecodeString(312559337), new[] { 0x2790 });
		Register(StringDecoder.DecodeString(312559356), new[] { 0x2791 });
		Register(StringDecoder.DecodeString(312559347), new[] { 0x2792 });
		Register(StringDecoder.DecodeString(312559238), new[] { 0x2793 });
		Register(StringDecoder.DecodeString(312559261), new[] { 0x2794 });
		// 0x2795 to 0x2797 are left out and 0x2192, 0x2194 and 0x2195 take their place; 0x2193 is
		// not registered.
		Register(StringDecoder.DecodeString(312559248), new[] { 0x2192 });
		Register(StringDecoder.DecodeString(312559271), new[] { 0x2194 });
		Register(StringDecoder.DecodeString(312559290), new[] { 0x2195 });
		// The run resumes at 0x2798 and climbs without gaps to 0x27af.
		Register(StringDecoder.DecodeString(312559281), new[] { 0x2798 });
		Register(StringDecoder.DecodeString(312559172), new[] { 0x2799 });
		Register(StringDecoder.DecodeString(312559195), new[] { 0x279a });
		Register(StringDecoder.DecodeString(312559214), new[] { 0x279b });
		Register(StringDecoder.DecodeString(312559205), new[] { 0x279c });
		Register(StringDecoder.DecodeString(312559224), new[] { 0x279d });
		Register(StringDecoder.DecodeString(312559119), new[] { 0x279e });
		Register(StringDecoder.DecodeString(312559106), new[] { 0x279f });
		Register(StringDecoder.DecodeString(312559129), new[] { 0x27a0 });
		Register(StringDecoder.DecodeString(312559148), new[] { 0x27a1 });
		Register(StringDecoder.DecodeString(312559139), new[] { 0x27a2 });
		Register(StringDecoder.DecodeString(312559158), new[] { 0x27a3 });
		Register(StringDecoder.DecodeString(312560077), new[] { 0x27a4 });
		Register(StringDecoder.DecodeString(312560064), new[] { 0x27a5 });
		Register(StringDecoder.DecodeString(312560087), new[] { 0x27a6 });
		Register(StringDecoder.DecodeString(312560106), new[] { 0x27a7 });
		Register(StringDecoder.DecodeString(312560097), new[] { 0x27a8 });
		Register(StringDecoder.DecodeString(312560116), new[] { 0x27a9 });
		Register(StringDecoder.DecodeString(312560011), new[] { 0x27aa });
		Register(StringDecoder.DecodeString(312560030), new[] { 0x27ab });
		Register(StringDecoder.DecodeString(312560021), new[] { 0x27ac });
		Register(StringDecoder.DecodeString(312560040), new[] { 0x27ad });
		Register(StringDecoder.DecodeString(312560063), new[] { 0x27ae });
		Register(StringDecoder.DecodeString(312560050), new[] { 0x27af });
		// 0x27b0 is skipped, and the table ends with 0x27b1 through 0x27be. Every code registered
		// in this constructor is below 0x10000, so each fits in both int and uint without a change
		// of value.
		Register(StringDecoder.DecodeString(312559945), new[] { 0x27b1 });
		Register(StringDecoder.DecodeString(312559964), new[] { 0x27b2 });
		Register(StringDecoder.DecodeString(312559955), new[] { 0x27b3 });
		Register(StringDecoder.DecodeString(312559974), new[] { 0x27b4 });
		Register(StringDecoder.DecodeString(312559997), new[] { 0x27b5 });
		Register(StringDecoder.DecodeString(312559984), new[] { 0x27b6 });
		Register(StringDecoder.DecodeString(312559879), new[] { 0x27b7 });
		Register(StringDecoder.DecodeString(312559898), new[] { 0x27b8 });
		Register(StringDecoder.DecodeString(312559889), new[] { 0x27b9 });
		Register(StringDecoder.DecodeString(312559908), new[] { 0x27ba });
		Register(StringDecoder.DecodeString(312559931), new[] { 0x27bb });
		Register(StringDecoder.DecodeString(312559822), new[] { 0x27bc });
		Register(StringDecoder.DecodeString(312559813), new[] { 0x27bd });
		Register(StringDecoder.DecodeString(312559832), new[] { 0x27be });
	}

    /// <summary>
    /// Returns the object built by the static initializer, which all callers share. Nothing in this
    /// class adds or removes entries after construction.
    /// </summary>
    public static SymbolTable GetInstance()
    {
        return instance;
    }

		/// <summary>
		/// Returns the number of encodings associated with a particular code point.
		/// </summary>
		/// <param name="r_codePoint">integer numerical value of a code point</param>
		/// <returns>the number of encodings associated with a code point</returns>
		public int GetSymbolLength(uint r_codePoint) 
        { 
            // Casts the code point to int before asking GetNames; a value above int.MaxValue wraps
            // to a negative int in the default unchecked context, and no code registered in the
            // constructor is negative. The result is how many names GetNames gives for that code.
            // So for 0x2701 it counts the names registered with 0x2701, and r_alt for GetSymbolAt
            // runs from 0 to this length minus one.
            return this.GetNames(
                (int)r_codePoint).Length; 
        }

		/// <summary>
		/// Returns the alt-index'th encoding associated with a particular code point.
		/// </summary>
		/// <param name="r_codePoint">integer numerical value of a code point</param>
		/// <param name="r_alt">index into list of encodings for this code point</param>
		/// <returns>the alt-index'th encoding</returns>
		public string GetSymbolAt(
			uint r_codePoint, int r_alt) 
		{
			// Indexes the same GetNames result that GetSymbolLength counts, so r_alt must be at
			// least 0 and below that count. Index 0 is the first entry GetNames lists.
			return this.GetNames((int)r_codePoint)[r_alt];
		}
		/// <summary>
		/// Returns the primary encoding of a code point.
		/// </summary>
		/// <param name="r_codePoint">integer numerical value of a code point</param>
		/// <returns>The primary encoding of the input code point</returns>
		public string GetSymbol(uint r_codePoint) 
        {
            // Asks GetName for one name rather than indexing GetNames, so CodeTable decides which
            // name counts as primary, not this method.
            return this.GetName(
                (int)r_codePoint); 
		}
		/// <summary>
		/// Returns the integer numerical value of an encoding associated with
		/// a code point.
		/// </summary>
		/// <param name="r_enc">a specific macro/command encoding, e.g. "\\sin"</param>
		/// <param name="r_alt">index into list of code points for the encoding</param>
		/// <returns>the r_alt-indexth code point value associated with the encoding</returns>
		public uint GetCodeAt(
			string r_enc, int r_alt)
        { 
            // Looks the name up through __n7a1ccd96e738918384c6fedb, takes entry r_alt and casts
            // it to uint. r_alt must stay at or above 0 and below what GetCodeCount returns for
            // the same name, since both read the same lookup. A negative entry would wrap to a
            // large uint, but every code registered above is positive.
            return (uint)this.__n7a1ccd96e738918384c6fedb(r_enc)[r_alt];
		}
		/// <summary>
		/// Returns the number of code points associated with an encoding.
		/// </summary>
		/// <param name="r_enc">a specific macro/command encoding</param>
		/// <returns>the number of code points associated with the input encoding</returns>
		public int GetCodeCount(string r_enc)
		{ return this.__n7a1ccd96e738918384c6fedb(r_enc).Length; }
		/// <summary>
		/// Returns the numerical code point value of a given encoding.
		/// </summary>
		/// <param name="r_enc">a specific macro/command encoding</param>
		/// <returns>the numerical code point value of input r_enc</returns>
		public uint GetCode3(string r_enc)
        {
            // Unlike GetCodeAt, this asks GetCode for a single code for the name and casts it to
            // uint. When a name has more than one code, as with the name registered for 0x20 and
            // 0xa0, CodeTable decides which one comes back.
            return (uint)this.GetCode(r_enc);
        }
}
