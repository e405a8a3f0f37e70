/*
 * Defines ResultCode3, an internal int-backed enumeration of 59 named constants. Each member has
 * an explicitly assigned value rather than the implicit 0, 1, 2 sequence, so inserting or
 * reordering members changes no value. Editing a number does change which name any stored or cast
 * integer maps to. Every member carries the same debugger attribute, so the members are hidden
 * from a debugger's variable windows instead of being listed.
 */
using System.Xml.Serialization;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// No member has the value 0, so default(ResultCode3), an uninitialised field of this type or a
/// cast of 0 gives a value that matches no name. Enum.IsDefined returns false for it and ToString
/// prints "0".
/// </summary>
enum ResultCode3
{
	/// <summary>
	/// ResultOption01 is int.MinValue, with only the sign bit set (0x80000000). Ordinary
	/// comparisons put it below every other member, but Enum.GetValues sorts by unsigned magnitude,
	/// so there it comes last although it is declared first.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption01 = -2147483648,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption02 = 538982467,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption03 = 943867730,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption04 = 944916290,
	/// <summary>
	/// ResultOption05 (842093144) is smaller than ResultOption04 (944916290), so declaration order
	/// is not numeric order. Sorting and &lt; or &gt; comparisons follow the numbers, not list
	/// position.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption05 = 842093144,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption06 = 842089048,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption07 = 842094674,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption08 = 842094658,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption09 = 842093121,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption10 = 842089025,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption11 = 842088786,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption12 = 842088770,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption13 = 892424792,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption14 = 892420696,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption15 = 892426322,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption16 = 892426306,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption17 = 892424769,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption18 = 892420673,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption19 = 892420434,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption20 = 892420418,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption21 = 909199186,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption22 = 909199170,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption23 = 875710290,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption24 = 875710274,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption25 = 875713112,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption26 = 875709016,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption27 = 875714642,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption28 = 875714626,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption29 = 875713089,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption30 = 875708993,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption31 = 875708754,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption32 = 875708738,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption33 = 808669784,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption34 = 808665688,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption35 = 808671314,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption36 = 808671298,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption37 = 808669761,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption38 = 808665665,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption39 = 808665426,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption40 = 808665410,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption41 = 1448695129,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption42 = 1431918169,
	/// <summary>
	/// ResultOption43, 1498831189, is the largest value here and is still below int.MaxValue
	/// (2147483647). A member above that limit would not compile unless the enum declared a wider
	/// underlying type such as long.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption43 = 1498831189,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption44 = 1498765654,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption45 = 1448433985,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption46 = 842094158,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption47 = 825382478,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption48 = 909203022,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption49 = 825644622,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption50 = 961959257,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption51 = 961893977,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption52 = 825316697,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption53 = 825316953,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption54 = 842093913,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption55 = 842094169,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption56 = 909202777,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption57 = 909203033,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption58 = 875713881,
	/// <summary>
	/// A member added after this one without a value would get 875714138, one more than
	/// ResultOption59.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ResultOption59 = 875714137
}
