/*
 * Defines fifty-nine named 32-bit signed integer constants, Code00 through Code58, with no
 * behavior of their own. Every member carries a DebuggerBrowsable attribute set to Never. Because
 * the enum is int-backed, each value must fit in a signed 32-bit integer. A cast from any int that
 * matches no member still yields a Code2 value, so a switch over Code2 needs a default branch.
 */
using System.Diagnostics;

/// <summary>
/// With int as the underlying type, casting a member to int gives exactly the constant written
/// below. default(Code2) is 0, which no member uses, so an uninitialized field of this type holds a
/// value with no name.
/// </summary>
internal enum Code2: int
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code00 = -2147483648,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code01 = 538982467,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code02 = 943867730,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code03 = 944916290,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code04 = 842093144,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code05 = 842089048,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code06 = 842094674,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code07 = 842094658,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code08 = 842093121,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code09 = 842089025,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code10 = 842088786,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code11 = 842088770,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code12 = 892424792,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code13 = 892420696,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code14 = 892426322,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code15 = 892426306,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code16 = 892424769,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code17 = 892420673,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code18 = 892420434,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code19 = 892420418,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code20 = 909199186,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code21 = 909199170,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code22 = 875710290,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code23 = 875710274,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code24 = 875713112,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code25 = 875709016,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code26 = 875714642,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code27 = 875714626,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code28 = 875713089,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code29 = 875708993,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code30 = 875708754,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code31 = 875708738,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code32 = 808669784,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code33 = 808665688,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code34 = 808671314,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code35 = 808671298,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code36 = 808669761,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code37 = 808665665,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code38 = 808665426,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code39 = 808665410,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code40 = 1448695129,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code41 = 1431918169,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code42 = 1498831189,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code43 = 1498765654,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code44 = 1448433985,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code45 = 842094158,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code46 = 825382478,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code47 = 909203022,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code48 = 825644622,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code49 = 961959257,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code50 = 961893977,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code51 = 825316697,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code52 = 825316953,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code53 = 842093913,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code54 = 842094169,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code55 = 909202777,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code56 = 909203033,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code57 = 875713881,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code58 = 875714137
}
