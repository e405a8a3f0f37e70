/*
 * Declares an int-backed enumeration of 222 named codes. Some values are assigned explicitly, and
 * each unassigned member is one more than the member before it. The values climb in runs with gaps
 * between them, from 0 to 1029, but members at 8192, 8193 and 32768 sit among them out of numeric
 * order. Five pairs of names share a number, so a value alone cannot always be mapped back to one
 * name. Every member carries the same debugger attribute, which is the only use of the imported
 * namespace.
 */
using System.Diagnostics;

/// <summary>
/// No underlying type is given, so it is int. default(CodeSet) is 0, which is Code001. A cast from
/// any int succeeds even when no member has that value.
/// </summary>
internal enum CodeSet
{
	/// <summary>
	/// DebuggerBrowsableState.Never on each member asks the debugger to hide it from its variable
	/// windows and changes nothing at run time. Code001 to Code004 take 0 to 3 implicitly.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code001,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code002,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code003,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code004,
	/// <summary>
	/// Code005 is set to 5, so 4 has no name: (CodeSet)4 prints as "4" and Enum.IsDefined returns
	/// false for it. Code006 to Code008 follow as 6 to 8.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code005 = 5,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code006,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code007,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code008,
	/// <summary>
	/// Code009 = 10 leaves 9 unnamed and starts a run that reaches Code021 = 22. Inserting a member
	/// anywhere in this run shifts every later implicit value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code009 = 10,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code010,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code011,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code012,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code013,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code014,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code015,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code016,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code017,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code018,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code019,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code020,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code021,
	/// <summary>
	/// Code022 = 24 makes Code023 25 and Code024 26. Code025 is then assigned 26 as well, so those
	/// two names are equal values, and ToString on 26 can return either name. Code026 to Code035
	/// continue from 27 to 36.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code022 = 24,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code023,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code024,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code025 = 26,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code026,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code027,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code028,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code029,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code030,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code031,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code032,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code033,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code034,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code035,
	/// <summary>
	/// Code036 = 38 gives 38 to 40 through Code038. Code039 = 42 then starts a run ending at
	/// Code048 = 51, leaving 37 and 41 unnamed.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code036 = 38,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code037,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code038,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code039 = 42,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code040,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code041,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code042,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code043,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code044,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code045,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code046,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code047,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code048,
	/// <summary>
	/// From here to Code059 most members are assigned one by one with gaps between them: 55, 57,
	/// 61, 65 and 68, then 70 to 72 for Code054 to Code056, then 74, 75 and 78.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code049 = 55,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code050 = 57,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code051 = 61,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code052 = 65,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code053 = 68,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code054 = 70,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code055,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code056,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code057 = 74,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code058 = 75,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code059 = 78,
	/// <summary>
	/// Code060 = 80 runs implicitly to Code064 = 84. Code065 is written as 85, the same number the
	/// implicit rule would have given it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code060 = 80,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code061,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code062,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code063,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code064,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code065 = 85,
	/// <summary>
	/// Code066 = 123 jumps well past the previous run, and the next thirteen members count up to
	/// Code079 = 136.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code066 = 123,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code067,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code068,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code069,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code070,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code071,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code072,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code073,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code074,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code075,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code076,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code077,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code078,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code079,
	/// <summary>
	/// Code080 = 160 runs to Code089 = 169. Code090 = 171 skips 170 and runs to Code092 = 173.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code080 = 160,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code081,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code082,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code083,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code084,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code085,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code086,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code087,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code088,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code089,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code090 = 171,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code091,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code092,
	/// <summary>
	/// Code093 is 255, and Code094 and Code095 are both written as 256, so they compare equal and
	/// parse to the same value. Code096 counts on from Code095, giving 257 up to Code103 = 264.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code093 = 255,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code094 = 256,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code095 = 256,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code096,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code097,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code098,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code099,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code100,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code101,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code102,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code103,
	/// <summary>
	/// Code104 = 269 makes Code105 270 and Code106 271, the number Code107 is then given
	/// explicitly, so Code106 and Code107 are the same value. Code108 to Code115 take 272 to 279.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code104 = 269,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code105,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code106,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code107 = 271,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code108,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code109,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code110,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code111,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code112,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code113,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code114,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code115,
	/// <summary>
	/// Code116 = 287 covers 287 to 297 through Code126, and Code127 = 306 covers 306 to 312 through
	/// Code133.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code116 = 287,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code117,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code118,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code119,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code120,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code121,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code122,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code123,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code124,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code125,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code126,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code127 = 306,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code128,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code129,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code130,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code131,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code132,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code133,
	/// <summary>
	/// Code134 and Code135 are both 512. From Code136 each value is written out as 513 to 526, and
	/// 527 is skipped. Code150 to Code156 take 528 to 534, and Code157 is 537.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code134 = 512,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code135 = 512,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code136 = 513,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code137 = 514,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code138 = 515,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code139 = 516,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code140 = 517,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code141 = 518,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code142 = 519,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code143 = 520,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code144 = 521,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code145 = 522,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code146 = 523,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code147 = 524,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code148 = 525,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code149 = 526,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code150 = 528,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code151 = 529,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code152 = 530,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code153 = 531,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code154 = 532,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code155 = 533,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code156 = 534,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code157 = 537,
	/// <summary>
	/// Code158 = 544 runs implicitly to Code167 = 553, and Code168 = 560 runs to Code172 = 564.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code158 = 544,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code159,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code160,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code161,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code162,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code163,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code164,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code165,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code166,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code167,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code168 = 560,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code169,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code170,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code171,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code172,
	/// <summary>
	/// Code173 = 641 runs to Code178 = 646. Single values and short runs follow: 648, then 656 and
	/// 657, then 672 to 675 through Code185.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code173 = 641,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code174,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code175,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code176,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code177,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code178,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code179 = 648,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code180 = 656,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code181,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code182 = 672,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code183,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code184,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code185,
	/// <summary>
	/// Code186 = 768 starts the longest implicit run in the enum, nineteen members up to Code204 =
	/// 786.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code186 = 768,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code187,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code188,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code189,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code190,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code191,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code192,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code193,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code194,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code195,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code196,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code197,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code198,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code199,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code200,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code201,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code202,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code203,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code204,
	/// <summary>
	/// Code205 to Code212 are each assigned on their own: 791, 792, 856, 863, 864, 895, 896 and
	/// 911.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code205 = 791,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code206 = 792,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code207 = 856,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code208 = 863,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code209 = 864,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code210 = 895,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code211 = 896,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code212 = 911,
	/// <summary>
	/// Code213 = 32768 is the largest value, yet it sits before members that drop back to 1024, so
	/// declaration order is not numeric order. Enum.GetValues and Enum.GetNames sort by value,
	/// which puts Code213 last.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code213 = 32768,
	/// <summary>
	/// Code214 = 1024 makes Code215 1025, and Code216 = 1027 leaves 1026 open here.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code214 = 1024,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code215,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code216 = 1027,
	/// <summary>
	/// Code217 = 8192 makes Code218 8193, another pair out of numeric order between the 1024 run
	/// and its continuation below.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code217 = 8192,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code218,
	/// <summary>
	/// Code219 = 1026 fills the gap left above, so Code220 becomes 1027, the same value as Code216.
	/// Code221 and Code222 end the enum at 1028 and 1029, and a member added after Code222 without
	/// a value would get 1030.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code219 = 1026,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code220,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code221,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Code222
}
