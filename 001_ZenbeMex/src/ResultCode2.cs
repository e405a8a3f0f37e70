/*
 * Named integer codes from 0 up to 32768, gathered in one internal enumeration whose underlying
 * type is int, with many gaps between the named values. Nothing here converts, checks or orders
 * them; they are plain constants compared by value wherever the enum is used. Five names repeat
 * the value of another name, so those pairs are the same value at run time and cannot be told
 * apart. Every member carries the same DebuggerBrowsable(Never) attribute, which is the only
 * reason System.Diagnostics is imported.
 */
using System.Diagnostics;

/// <summary>
/// No underlying type is given, so it is int, and there is no Flags attribute. A combined value
/// such as Code1024 | Code8192 (9216) is therefore not a member: Enum.IsDefined returns false for
/// it and ToString prints "9216" rather than names. The same holds for any cast from an int that
/// falls in a gap, e.g. (ResultCode2)4.
/// </summary>
internal enum ResultCode2
{
    /// <summary>
    /// Code0 is 0, so default(ResultCode2) and any unassigned field of this type read as Code0.
    /// This attribute, repeated on every member, only asks debuggers not to display the member;
    /// values, comparisons, ToString and parsing are unaffected.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code0 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code1 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code2 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code3 = 3,
    /// <summary>
    /// Value 4 has no name, so Code3 and Code5 are neighbours by value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code5 = 5,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code6 = 6,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code7 = 7,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code8 = 8,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code10 = 10,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code11 = 11,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code12 = 12,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code13 = 13,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code14 = 14,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code15 = 15,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code16 = 16,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code17 = 17,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code18 = 18,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code19 = 19,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code20 = 20,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code21 = 21,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code22 = 22,
    /// <summary>
    /// 23 is skipped, as are 4, 9, 37 and 41 in this low range; casting any of them gives an
    /// unnamed value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code24 = 24,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code25 = 25,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code26 = 26,
    /// <summary>
    /// Code26Alias equals Code26. == and Equals treat them as one value, a Dictionary or HashSet
    /// keyed on this enum keeps a single entry for both, and one switch cannot list both as case
    /// labels. Enum.ToString on 26 returns one of the two names, and which one is not guaranteed,
    /// so nothing should depend on that text. Enum.GetNames and GetValues still list both members,
    /// so those arrays hold one more entry than there are distinct values.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code26Alias = 26,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code27 = 27,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code28 = 28,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code29 = 29,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code30 = 30,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code31 = 31,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code32 = 32,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code33 = 33,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code34 = 34,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code35 = 35,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code36 = 36,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code38 = 38,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code39 = 39,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code40 = 40,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code42 = 42,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code43 = 43,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code44 = 44,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code45 = 45,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code46 = 46,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code47 = 47,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code48 = 48,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code49 = 49,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code50 = 50,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code51 = 51,
    /// <summary>
    /// After 51 the values thin out to 55, 57, 61, 65, 68, 70-72, 74-75, 78 and 80-85; every other
    /// integer in that stretch is unnamed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code55 = 55,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code57 = 57,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code61 = 61,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code65 = 65,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code68 = 68,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code70 = 70,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code71 = 71,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code72 = 72,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code74 = 74,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code75 = 75,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code78 = 78,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code80 = 80,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code81 = 81,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code82 = 82,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code83 = 83,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code84 = 84,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code85 = 85,
    /// <summary>
    /// Values jump from 85 to 123, so every integer from 86 to 122 cast to this type fails
    /// Enum.IsDefined and prints as digits.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code123 = 123,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code124 = 124,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code125 = 125,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code126 = 126,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code127 = 127,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code128 = 128,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code129 = 129,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code130 = 130,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code131 = 131,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code132 = 132,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code133 = 133,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code134 = 134,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code135 = 135,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code136 = 136,
    /// <summary>
    /// The next run starts at 160 after 136, and 170 is left out between Code169 and Code171.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code160 = 160,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code161 = 161,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code162 = 162,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code163 = 163,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code164 = 164,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code165 = 165,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code166 = 166,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code167 = 167,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code168 = 168,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code169 = 169,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code171 = 171,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code172 = 172,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code173 = 173,
    /// <summary>
    /// 256 no longer fits in a byte, so an unchecked cast of this enum to byte wraps for every
    /// member from Code256 on, e.g. 256 becomes 0; in a checked context the same cast throws
    /// OverflowException.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code255 = 255,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code256 = 256,
    /// <summary>
    /// Code256Alias repeats 256; Enum.Parse of either name gives the identical value, and turning
    /// it back into a string may yield either spelling.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code256Alias = 256,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code257 = 257,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code258 = 258,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code259 = 259,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code260 = 260,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code261 = 261,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code262 = 262,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code263 = 263,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code264 = 264,
    /// <summary>
    /// 265-268 are absent, so Code264 and Code269 are neighbours by value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code269 = 269,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code270 = 270,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code271 = 271,
    /// <summary>
    /// Third alias pair, for 271; the rules noted at Code26Alias apply unchanged.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code271Alias = 271,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code272 = 272,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code273 = 273,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code274 = 274,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code275 = 275,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code276 = 276,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code277 = 277,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code278 = 278,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code279 = 279,
    /// <summary>
    /// 280-286 and, further on, 298-305 have no names.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code287 = 287,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code288 = 288,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code289 = 289,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code290 = 290,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code291 = 291,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code292 = 292,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code293 = 293,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code294 = 294,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code295 = 295,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code296 = 296,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code297 = 297,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code306 = 306,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code307 = 307,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code308 = 308,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code309 = 309,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code310 = 310,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code311 = 311,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code312 = 312,
    /// <summary>
    /// From 512 the values run in blocks with gaps: 527, 535-536, 538-543 and 554-559 are absent.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code512 = 512,
    /// <summary>
    /// Code512Alias shares 512 with Code512; the language allows any number of names for one value,
    /// so equality, hashing and switch rules are the same as for the other pairs.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code512Alias = 512,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code513 = 513,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code514 = 514,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code515 = 515,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code516 = 516,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code517 = 517,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code518 = 518,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code519 = 519,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code520 = 520,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code521 = 521,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code522 = 522,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code523 = 523,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code524 = 524,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code525 = 525,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code526 = 526,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code528 = 528,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code529 = 529,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code530 = 530,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code531 = 531,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code532 = 532,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code533 = 533,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code534 = 534,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code537 = 537,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code544 = 544,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code545 = 545,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code546 = 546,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code547 = 547,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code548 = 548,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code549 = 549,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code550 = 550,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code551 = 551,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code552 = 552,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code553 = 553,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code560 = 560,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code561 = 561,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code562 = 562,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code563 = 563,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code564 = 564,
    /// <summary>
    /// 641-648 omit 647, then 656-657 and 672-675 follow; each missing integer is an undefined
    /// value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code641 = 641,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code642 = 642,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code643 = 643,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code644 = 644,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code645 = 645,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code646 = 646,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code648 = 648,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code656 = 656,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code657 = 657,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code672 = 672,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code673 = 673,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code674 = 674,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code675 = 675,
    /// <summary>
    /// 768 through 786 form one unbroken run of 19 values, followed only by 791 and 792.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code768 = 768,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code769 = 769,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code770 = 770,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code771 = 771,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code772 = 772,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code773 = 773,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code774 = 774,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code775 = 775,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code776 = 776,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code777 = 777,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code778 = 778,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code779 = 779,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code780 = 780,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code781 = 781,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code782 = 782,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code783 = 783,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code784 = 784,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code785 = 785,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code786 = 786,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code791 = 791,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code792 = 792,
    /// <summary>
    /// 856, 863, 864, 895, 896 and 911 stand alone or in pairs; nothing between them is named.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code856 = 856,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code863 = 863,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code864 = 864,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code895 = 895,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code896 = 896,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code911 = 911,
    /// <summary>
    /// Code32768 is declared before the 1024 block, but value, not position, decides order:
    /// Enum.GetValues returns members sorted by value, so it comes last, and &lt; ranks it above
    /// every other member. It is also the only value beyond short.MaxValue, so an unchecked cast to
    /// short turns it into -32768.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code32768 = 32768,
    /// <summary>
    /// This block is declared as 1024, 1025, 1027, 8192, 8193, 1026, 1027 again, 1028, 1029; sorted
    /// by value it runs 1024-1029 without a gap, then 8192, 8193 and 32768.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code1024 = 1024,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code1025 = 1025,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code1027 = 1027,
    /// <summary>
    /// 8192 and 8193 sit between 1027 and 1026 only in the source; anything that walks the members
    /// by value reaches them after 1029.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code8192 = 8192,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code8193 = 8193,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code1026 = 1026,
    /// <summary>
    /// Code1027Alias is declared well after Code1027 yet equals it; declaration order changes
    /// neither its value nor how it compares.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code1027Alias = 1027,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code1028 = 1028,
    /// <summary>
    /// Code1029 is the last member in the source but not the largest value; Code8192, Code8193 and
    /// Code32768 are above it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code1029 = 1029
}
