/*
 * Builds a fixed lookup table of IndexedEntry objects, each made from a group number, an element
 * number, a CategoryCode descriptor (null for three entries) and a label fetched from StringTable.
 * Every public field is created by Register while Registry2's type initializer runs, in textual
 * order. Register both returns the new entry to its field and adds it to the private EntryTable
 * dictionary, keyed by the entry's ToKey. FindByCode then does a hash lookup by that int key, and
 * FindByName scans all entries for a matching Label. Since any first access to Registry2 runs the
 * whole initializer, no lookup can happen before every entry is registered.
 */
using System;
using System.Collections.Generic;
using System.Text;
/// <summary>
/// The class has no instance state, and the CLR runs its type initializer once, on first use of any
/// member. That initializer evaluates every field below in textual order, so the first FindByCode
/// or FindByName call pays for every Register and StringTable.GetString call. If any initializer
/// throws, for example because Register meets a key it has already added or GetString fails, the
/// CLR keeps that failure, and every later access to Registry2 throws TypeInitializationException.
/// </summary>
internal static class Registry2
{
	/// <summary>
	/// Textual order makes this the first call to Register, and so the first read of
	/// EntryTable.Entries; the nested class ensures the dictionary exists at that moment. Element 0
	/// is the lowest value a ushort parameter accepts. Group 2, with elements 0, 1, 2, 3, 16, 18,
	/// 19 and 22, forms the first block of eight entries.
	/// </summary>
	public static readonly IndexedEntry Entry2x0 = Register(2, 0, CategoryCode.cemo, StringTable.GetString(1523009166));

	/// <summary>
	/// Register returns the same object it puts into the dictionary. This field and a FindByCode
	/// call with the key from Entry2x1.ToKey() therefore yield one shared instance, so a reference
	/// comparison between them holds, and any state that IndexedEntry lets callers change is seen
	/// through both paths.
	/// </summary>
	public static readonly IndexedEntry Entry2x1 = Register(2, 1, CategoryCode.ceme, StringTable.GetString(1523007825));

	/// <summary>
	/// Several entries in a row pass the same CategoryCode member, here cemn, so the descriptor
	/// does not tell entries apart; lookups go through the dictionary key or the label instead.
	/// </summary>
	public static readonly IndexedEntry Entry2x2 = Register(2, 2, CategoryCode.cemn, StringTable.GetString(1523007805));

	/// <summary>
	/// StringTable.GetString is called once for each field, with that field's own int argument, and
	/// only while the type initializer runs. The label each entry gets is whatever GetString
	/// returned at that moment, and FindByName later compares against the entry's Label.
	/// </summary>
	public static readonly IndexedEntry Entry2x3 = Register(2, 3, CategoryCode.cemn, StringTable.GetString(1523007775));

	/// <summary>
	/// Element numbers jump from 3 to 16, which is 0x10 in hex. No entry exists for element
	/// combinations that are skipped here, and FindByCode returns null for any key that was never
	/// added rather than throwing.
	/// </summary>
	public static readonly IndexedEntry Entry2x16 = Register(2, 16, CategoryCode.cemn, StringTable.GetString(1523007994));

	public static readonly IndexedEntry Entry2x18 = Register(2, 18, CategoryCode.cemn, StringTable.GetString(1523007964));

	public static readonly IndexedEntry Entry2x19 = Register(2, 19, CategoryCode.cemh, StringTable.GetString(1523007933));

	/// <summary>
	/// This closes the group 2 block; 22 is 0x16 in hex. The next field starts group 8.
	/// </summary>
	public static readonly IndexedEntry Entry2x22 = Register(2, 22, CategoryCode.celt, StringTable.GetString(1523007903));

	/// <summary>
	/// Group 8 begins with element 22 even though elements 5, 8, 16 and 18 follow, so registration
	/// order follows the source text and not numeric order. FindByCode does not depend on that
	/// order because it hashes on the key. Only FindByName, which walks the dictionary values,
	/// could see the order, and Dictionary's contract does not specify an enumeration order.
	/// </summary>
	public static readonly IndexedEntry Entry8x22 = Register(8, 22, CategoryCode.cemn, StringTable.GetString(1523007589));

	public static readonly IndexedEntry Entry8x5 = Register(8, 5, CategoryCode.celw, StringTable.GetString(1523007568));

	public static readonly IndexedEntry Entry8x8 = Register(8, 8, CategoryCode.celw, StringTable.GetString(1523007543));

	public static readonly IndexedEntry Entry8x16 = Register(8, 16, CategoryCode.celw, StringTable.GetString(1523007526));

	/// <summary>
	/// Here element 18 uses CategoryCode.celx and element 19 uses cemm; the same pairing recurs
	/// elsewhere, such as 50/51 and 52/53 in group 50. Each entry simply keeps the descriptor
	/// passed to its own Register call, and nothing in this class derives one descriptor from
	/// another.
	/// </summary>
	public static readonly IndexedEntry Entry8x18 = Register(8, 18, CategoryCode.celx, StringTable.GetString(1523007519));

	public static readonly IndexedEntry Entry8x19 = Register(8, 19, CategoryCode.cemm, StringTable.GetString(1523007730));

	public static readonly IndexedEntry Entry8x20 = Register(8, 20, CategoryCode.cemn, StringTable.GetString(1523007697));

	public static readonly IndexedEntry Entry8x24 = Register(8, 24, CategoryCode.cemn, StringTable.GetString(1523007690));

	public static readonly IndexedEntry Entry8x32 = Register(8, 32, CategoryCode.celx, StringTable.GetString(1523007651));

	public static readonly IndexedEntry Entry8x33 = Register(8, 33, CategoryCode.celx, StringTable.GetString(1523007634));

	public static readonly IndexedEntry Entry8x34 = Register(8, 34, CategoryCode.celx, StringTable.GetString(1523007628));

	public static readonly IndexedEntry Entry8x35 = Register(8, 35, CategoryCode.celx, StringTable.GetString(1523008357));

	public static readonly IndexedEntry Entry8x36 = Register(8, 36, CategoryCode.celx, StringTable.GetString(1523008342));

	public static readonly IndexedEntry Entry8x37 = Register(8, 37, CategoryCode.celx, StringTable.GetString(1523008323));

	public static readonly IndexedEntry Entry8x48 = Register(8, 48, CategoryCode.cemm, StringTable.GetString(1523008306));

	public static readonly IndexedEntry Entry8x49 = Register(8, 49, CategoryCode.cemm, StringTable.GetString(1523008301));

	public static readonly IndexedEntry Entry8x50 = Register(8, 50, CategoryCode.cemm, StringTable.GetString(1523008287));

	public static readonly IndexedEntry Entry8x51 = Register(8, 51, CategoryCode.cemm, StringTable.GetString(1523008500));

	public static readonly IndexedEntry Entry8x52 = Register(8, 52, CategoryCode.cemm, StringTable.GetString(1523008481));

	public static readonly IndexedEntry Entry8x53 = Register(8, 53, CategoryCode.cemm, StringTable.GetString(1523008466));

	/// <summary>
	/// 64 is 0x40 in hex. Every group and element in this file is written as a decimal literal, so
	/// converting to hex makes neighboring values easier to compare; for example, 4112 later in
	/// this group is 0x1010.
	/// </summary>
	public static readonly IndexedEntry Entry8x64 = Register(8, 64, CategoryCode.cemp, StringTable.GetString(1523008461));

	public static readonly IndexedEntry Entry8x65 = Register(8, 65, CategoryCode.cemc, StringTable.GetString(1523008441));

	public static readonly IndexedEntry Entry8x66 = Register(8, 66, CategoryCode.celw, StringTable.GetString(1523008406));

	public static readonly IndexedEntry Entry8x80 = Register(8, 80, CategoryCode.cemh, StringTable.GetString(1523008115));

	public static readonly IndexedEntry Entry8x82 = Register(8, 82, CategoryCode.celw, StringTable.GetString(1523008104));

	public static readonly IndexedEntry Entry8x84 = Register(8, 84, CategoryCode.celt, StringTable.GetString(1523008077));

	public static readonly IndexedEntry Entry8x88 = Register(8, 88, CategoryCode.celt, StringTable.GetString(1523008037));

	public static readonly IndexedEntry Entry8x96 = Register(8, 96, CategoryCode.celw, StringTable.GetString(1523008006));

	public static readonly IndexedEntry Entry8x100 = Register(8, 100, CategoryCode.celw, StringTable.GetString(1523008247));

	public static readonly IndexedEntry Entry8x104 = Register(8, 104, CategoryCode.celw, StringTable.GetString(1523008237));

	public static readonly IndexedEntry Entry8x112 = Register(8, 112, CategoryCode.cemc, StringTable.GetString(1523008194));

	public static readonly IndexedEntry Entry8x128 = Register(8, 128, CategoryCode.cemc, StringTable.GetString(1523008191));

	public static readonly IndexedEntry Entry8x129 = Register(8, 129, CategoryCode.ceml, StringTable.GetString(1523008148));

	public static readonly IndexedEntry Entry8x130 = Register(8, 130, CategoryCode.cemj, StringTable.GetString(1523008142));

	public static readonly IndexedEntry Entry8x144 = Register(8, 144, CategoryCode.cemg, StringTable.GetString(1523023214));

	public static readonly IndexedEntry Entry8x146 = Register(8, 146, CategoryCode.ceml, StringTable.GetString(1523023177));

	public static readonly IndexedEntry Entry8x148 = Register(8, 148, CategoryCode.cemh, StringTable.GetString(1523023125));

	public static readonly IndexedEntry Entry8x150 = Register(8, 150, CategoryCode.cemj, StringTable.GetString(1523023355));

	/// <summary>
	/// 256 (0x0100) is the first group 8 element above 255. Element values can reach 65535 because
	/// Register takes ushort. A C# int constant converts implicitly to ushort only when it lies in
	/// that range, so a literal such as 65536 would fail to compile rather than wrap around.
	/// </summary>
	public static readonly IndexedEntry Entry8x256 = Register(8, 256, CategoryCode.cemh, StringTable.GetString(1523023285));

	public static readonly IndexedEntry Entry8x258 = Register(8, 258, CategoryCode.cemh, StringTable.GetString(1523023268));

	public static readonly IndexedEntry Entry8x259 = Register(8, 259, CategoryCode.cemh, StringTable.GetString(1523023237));

	public static readonly IndexedEntry Entry8x260 = Register(8, 260, CategoryCode.cemc, StringTable.GetString(1523022969));

	/// <summary>
	/// 513 is 0x0201 in hex, high byte 2 and low byte 1.
	/// </summary>
	public static readonly IndexedEntry Entry8x513 = Register(8, 513, CategoryCode.cemh, StringTable.GetString(1523022954));

	/// <summary>
	/// 4112 is 0x1010. From here the group 8 elements climb through the 0x10xx and 0x11xx ranges;
	/// for example, 4352 is 0x1100 and 4437 is 0x1155.
	/// </summary>
	public static readonly IndexedEntry Entry8x4112 = Register(8, 4112, CategoryCode.cemh, StringTable.GetString(1523022923));

	public static readonly IndexedEntry Entry8x4144 = Register(8, 4144, CategoryCode.cemc, StringTable.GetString(1523022884));

	public static readonly IndexedEntry Entry8x4146 = Register(8, 4146, CategoryCode.cemj, StringTable.GetString(1523022876));

	public static readonly IndexedEntry Entry8x4158 = Register(8, 4158, CategoryCode.cemc, StringTable.GetString(1523023090));

	public static readonly IndexedEntry Entry8x4160 = Register(8, 4160, CategoryCode.cemc, StringTable.GetString(1523023061));

	public static readonly IndexedEntry Entry8x4168 = Register(8, 4168, CategoryCode.cemg, StringTable.GetString(1523023025));

	public static readonly IndexedEntry Entry8x4176 = Register(8, 4176, CategoryCode.cemg, StringTable.GetString(1523022996));

	public static readonly IndexedEntry Entry8x4192 = Register(8, 4192, CategoryCode.cemg, StringTable.GetString(1523023734));

	public static readonly IndexedEntry Entry8x4208 = Register(8, 4208, CategoryCode.cemg, StringTable.GetString(1523023705));

	public static readonly IndexedEntry Entry8x4224 = Register(8, 4224, CategoryCode.cemc, StringTable.GetString(1523023671));

	public static readonly IndexedEntry Entry8x4228 = Register(8, 4228, CategoryCode.cemj, StringTable.GetString(1523023645));

	public static readonly IndexedEntry Entry8x4240 = Register(8, 4240, CategoryCode.cemc, StringTable.GetString(1523023845));

	public static readonly IndexedEntry Entry8x4352 = Register(8, 4352, CategoryCode.cemj, StringTable.GetString(1523023813));

	public static readonly IndexedEntry Entry8x4368 = Register(8, 4368, CategoryCode.cemj, StringTable.GetString(1523023783));

	public static readonly IndexedEntry Entry8x4369 = Register(8, 4369, CategoryCode.cemj, StringTable.GetString(1523023751));

	public static readonly IndexedEntry Entry8x4373 = Register(8, 4373, CategoryCode.cemj, StringTable.GetString(1523023440));

	public static readonly IndexedEntry Entry8x4384 = Register(8, 4384, CategoryCode.cemj, StringTable.GetString(1523023411));

	public static readonly IndexedEntry Entry8x4389 = Register(8, 4389, CategoryCode.cemj, StringTable.GetString(1523023389));

	public static readonly IndexedEntry Entry8x4400 = Register(8, 4400, CategoryCode.cemj, StringTable.GetString(1523023613));

	public static readonly IndexedEntry Entry8x4416 = Register(8, 4416, CategoryCode.cemj, StringTable.GetString(1523023583));

	public static readonly IndexedEntry Entry8x4421 = Register(8, 4421, CategoryCode.cemj, StringTable.GetString(1523023551));

	public static readonly IndexedEntry Entry8x4432 = Register(8, 4432, CategoryCode.cemn, StringTable.GetString(1523023519));

	public static readonly IndexedEntry Entry8x4437 = Register(8, 4437, CategoryCode.cemn, StringTable.GetString(1523022204));

	/// <summary>
	/// 8465 is 0x2111 in hex. The group 8 entries from here to 8712 (0x2208) lie in the 0x21xx and
	/// 0x22xx ranges.
	/// </summary>
	public static readonly IndexedEntry Entry8x8465 = Register(8, 8465, CategoryCode.ceml, StringTable.GetString(1523022174));

	public static readonly IndexedEntry Entry8x8466 = Register(8, 8466, CategoryCode.cemj, StringTable.GetString(1523022141));

	public static readonly IndexedEntry Entry8x8480 = Register(8, 8480, CategoryCode.cemh, StringTable.GetString(1523022097));

	public static readonly IndexedEntry Entry8x8482 = Register(8, 8482, CategoryCode.cemb, StringTable.GetString(1523022080));

	public static readonly IndexedEntry Entry8x8484 = Register(8, 8484, CategoryCode.cemb, StringTable.GetString(1523022333));

	/// <summary>
	/// 8489 is declared before 8488, so the entry with the higher element number is registered
	/// first. As with 8x22 above, this makes no difference to FindByCode.
	/// </summary>
	public static readonly IndexedEntry Entry8x8489 = Register(8, 8489, CategoryCode.cemb, StringTable.GetString(1523022314));

	public static readonly IndexedEntry Entry8x8488 = Register(8, 8488, CategoryCode.cemb, StringTable.GetString(1523022281));

	public static readonly IndexedEntry Entry8x8490 = Register(8, 8490, CategoryCode.cemb, StringTable.GetString(1523022267));

	/// <summary>
	/// readonly fixes which IndexedEntry each field refers to once initialization ends. It does not
	/// stop code from changing members of that object, if IndexedEntry exposes any way to do so.
	/// </summary>
	public static readonly IndexedEntry Entry8x8496 = Register(8, 8496, CategoryCode.cely, StringTable.GetString(1523022232));

	public static readonly IndexedEntry Entry8x8498 = Register(8, 8498, CategoryCode.cemc, StringTable.GetString(1523021948));

	public static readonly IndexedEntry Entry8x8514 = Register(8, 8514, CategoryCode.cemb, StringTable.GetString(1523021910));

	public static readonly IndexedEntry Entry8x8515 = Register(8, 8515, CategoryCode.cemb, StringTable.GetString(1523021889));

	public static readonly IndexedEntry Entry8x8516 = Register(8, 8516, CategoryCode.cemb, StringTable.GetString(1523021873));

	/// <summary>
	/// 8704 is 0x2200; together with 8708 (0x2204) and 8712 (0x2208) it closes group 8.
	/// </summary>
	public static readonly IndexedEntry Entry8x8704 = Register(8, 8704, CategoryCode.celw, StringTable.GetString(1523021852));

	public static readonly IndexedEntry Entry8x8708 = Register(8, 8708, CategoryCode.celw, StringTable.GetString(1523022070));

	public static readonly IndexedEntry Entry8x8712 = Register(8, 8712, CategoryCode.celw, StringTable.GetString(1523022037));

	/// <summary>
	/// Group 16 (0x10) starts here. Element 16 is also registered under groups 24, 32, 40, 64, 84,
	/// 8240 and 8272. Dictionary.Add accepts all of these only if ToKey gives each one a different
	/// key, so the key has to depend on the group as well as the element. Otherwise initialization
	/// would throw.
	/// </summary>
	public static readonly IndexedEntry Entry16x16 = Register(16, 16, CategoryCode.cemg, StringTable.GetString(1523022028));

	public static readonly IndexedEntry Entry16x32 = Register(16, 32, CategoryCode.cemc, StringTable.GetString(1523022011));

	public static readonly IndexedEntry Entry16x33 = Register(16, 33, CategoryCode.cemc, StringTable.GetString(1523021994));

	public static readonly IndexedEntry Entry16x34 = Register(16, 34, CategoryCode.celw, StringTable.GetString(1523021967));

	public static readonly IndexedEntry Entry16x48 = Register(16, 48, CategoryCode.celx, StringTable.GetString(1523022694));

	public static readonly IndexedEntry Entry16x50 = Register(16, 50, CategoryCode.cemm, StringTable.GetString(1523022683));

	public static readonly IndexedEntry Entry16x64 = Register(16, 64, CategoryCode.celw, StringTable.GetString(1523022652));

	public static readonly IndexedEntry Entry16x80 = Register(16, 80, CategoryCode.cemj, StringTable.GetString(1523022632));

	public static readonly IndexedEntry Entry16x257 = Register(16, 257, CategoryCode.cemj, StringTable.GetString(1523022847));

	public static readonly IndexedEntry Entry16x258 = Register(16, 258, CategoryCode.cemj, StringTable.GetString(1523022796));

	/// <summary>
	/// 4096 is 0x1000. Groups 24, 32, 50 and 84 also register an element 4096, which is another
	/// case where the entry is told apart only by its group.
	/// </summary>
	public static readonly IndexedEntry Entry16x4096 = Register(16, 4096, CategoryCode.cemc, StringTable.GetString(1523022724));

	public static readonly IndexedEntry Entry16x4097 = Register(16, 4097, CategoryCode.cemg, StringTable.GetString(1523022460));

	public static readonly IndexedEntry Entry16x4101 = Register(16, 4101, CategoryCode.cemg, StringTable.GetString(1523022422));

	public static readonly IndexedEntry Entry16x4112 = Register(16, 4112, CategoryCode.celu, StringTable.GetString(1523022411));

	public static readonly IndexedEntry Entry16x4128 = Register(16, 4128, CategoryCode.cely, StringTable.GetString(1523022375));

	public static readonly IndexedEntry Entry16x4144 = Register(16, 4144, CategoryCode.cely, StringTable.GetString(1523022354));

	public static readonly IndexedEntry Entry16x4160 = Register(16, 4160, CategoryCode.cemc, StringTable.GetString(1523022347));

	public static readonly IndexedEntry Entry16x4176 = Register(16, 4176, CategoryCode.cemc, StringTable.GetString(1523022563));

	public static readonly IndexedEntry Entry16x8192 = Register(16, 8192, CategoryCode.cemc, StringTable.GetString(1523022543));

	public static readonly IndexedEntry Entry16x8464 = Register(16, 8464, CategoryCode.cemc, StringTable.GetString(1523022522));

	public static readonly IndexedEntry Entry16x8528 = Register(16, 8528, CategoryCode.cemc, StringTable.GetString(1523022506));

	public static readonly IndexedEntry Entry16x8530 = Register(16, 8530, CategoryCode.cemc, StringTable.GetString(1523022479));

	public static readonly IndexedEntry Entry16x8532 = Register(16, 8532, CategoryCode.cemh, StringTable.GetString(1523021153));

	public static readonly IndexedEntry Entry16x8544 = Register(16, 8544, CategoryCode.cemh, StringTable.GetString(1523021123));

	public static readonly IndexedEntry Entry16x8576 = Register(16, 8576, CategoryCode.cemh, StringTable.GetString(1523021116));

	public static readonly IndexedEntry Entry16x8608 = Register(16, 8608, CategoryCode.celw, StringTable.GetString(1523021103));

	public static readonly IndexedEntry Entry16x8624 = Register(16, 8624, CategoryCode.cemd, StringTable.GetString(1523021082));

	public static readonly IndexedEntry Entry16x8705 = Register(16, 8705, CategoryCode.cemc, StringTable.GetString(1523021285));

	public static readonly IndexedEntry Entry16x8707 = Register(16, 8707, CategoryCode.celw, StringTable.GetString(1523021255));

	public static readonly IndexedEntry Entry16x8850 = Register(16, 8850, CategoryCode.cemc, StringTable.GetString(1523021240));

	public static readonly IndexedEntry Entry16x8855 = Register(16, 8855, CategoryCode.cemg, StringTable.GetString(1523021208));

	public static readonly IndexedEntry Entry16x8856 = Register(16, 8856, CategoryCode.celw, StringTable.GetString(1523020915));

	public static readonly IndexedEntry Entry16x8857 = Register(16, 8857, CategoryCode.celw, StringTable.GetString(1523020881));

	/// <summary>
	/// 16384 is 0x4000. The same element with descriptor cemd appears again as 32x16384 and
	/// 50x16384, giving three separate entries that must be keyed apart by group.
	/// </summary>
	public static readonly IndexedEntry Entry16x16384 = Register(16, 16384, CategoryCode.cemd, StringTable.GetString(1523020854));

	/// <summary>
	/// Group 24 (0x18) starts here. It is the longest block in the file, running from element 16 up
	/// to 28773 (0x7065).
	/// </summary>
	public static readonly IndexedEntry Entry24x16 = Register(24, 16, CategoryCode.cemc, StringTable.GetString(1523020847));

	public static readonly IndexedEntry Entry24x21 = Register(24, 21, CategoryCode.celw, StringTable.GetString(1523020800));

	public static readonly IndexedEntry Entry24x32 = Register(24, 32, CategoryCode.celw, StringTable.GetString(1523021051));

	public static readonly IndexedEntry Entry24x33 = Register(24, 33, CategoryCode.celw, StringTable.GetString(1523021011));

	public static readonly IndexedEntry Entry24x34 = Register(24, 34, CategoryCode.celw, StringTable.GetString(1523021000));

	public static readonly IndexedEntry Entry24x35 = Register(24, 35, CategoryCode.celw, StringTable.GetString(1523020965));

	public static readonly IndexedEntry Entry24x36 = Register(24, 36, CategoryCode.cemh, StringTable.GetString(1523020959));

	public static readonly IndexedEntry Entry24x37 = Register(24, 37, CategoryCode.celw, StringTable.GetString(1523020939));

	public static readonly IndexedEntry Entry24x48 = Register(24, 48, CategoryCode.cemc, StringTable.GetString(1523021690));

	public static readonly IndexedEntry Entry24x49 = Register(24, 49, CategoryCode.cemc, StringTable.GetString(1523021655));

	public static readonly IndexedEntry Entry24x50 = Register(24, 50, CategoryCode.cely, StringTable.GetString(1523021641));

	public static readonly IndexedEntry Entry24x51 = Register(24, 51, CategoryCode.cely, StringTable.GetString(1523021614));

	public static readonly IndexedEntry Entry24x52 = Register(24, 52, CategoryCode.cemc, StringTable.GetString(1523021582));

	public static readonly IndexedEntry Entry24x53 = Register(24, 53, CategoryCode.cemm, StringTable.GetString(1523021805));

	public static readonly IndexedEntry Entry24x64 = Register(24, 64, CategoryCode.cemb, StringTable.GetString(1523021774));

	public static readonly IndexedEntry Entry24x80 = Register(24, 80, CategoryCode.cely, StringTable.GetString(1523021758));

	public static readonly IndexedEntry Entry24x96 = Register(24, 96, CategoryCode.cely, StringTable.GetString(1523021716));

	public static readonly IndexedEntry Entry24x112 = Register(24, 112, CategoryCode.cemb, StringTable.GetString(1523021726));

	public static readonly IndexedEntry Entry24x113 = Register(24, 113, CategoryCode.celw, StringTable.GetString(1523021425));

	public static readonly IndexedEntry Entry24x114 = Register(24, 114, CategoryCode.cely, StringTable.GetString(1523021401));

	public static readonly IndexedEntry Entry24x115 = Register(24, 115, CategoryCode.celw, StringTable.GetString(1523021360));

	public static readonly IndexedEntry Entry24x116 = Register(24, 116, CategoryCode.cemb, StringTable.GetString(1523021330));

	public static readonly IndexedEntry Entry24x117 = Register(24, 117, CategoryCode.cemb, StringTable.GetString(1523021563));

	public static readonly IndexedEntry Entry24x128 = Register(24, 128, CategoryCode.cely, StringTable.GetString(1523021518));

	public static readonly IndexedEntry Entry24x129 = Register(24, 129, CategoryCode.cely, StringTable.GetString(1523021476));

	public static readonly IndexedEntry Entry24x130 = Register(24, 130, CategoryCode.cely, StringTable.GetString(1523021460));

	public static readonly IndexedEntry Entry24x131 = Register(24, 131, CategoryCode.cely, StringTable.GetString(1523021443));

	public static readonly IndexedEntry Entry24x132 = Register(24, 132, CategoryCode.cely, StringTable.GetString(1523020154));

	public static readonly IndexedEntry Entry24x133 = Register(24, 133, CategoryCode.cemh, StringTable.GetString(1523020114));

	public static readonly IndexedEntry Entry24x134 = Register(24, 134, CategoryCode.cemb, StringTable.GetString(1523020105));

	public static readonly IndexedEntry Entry24x135 = Register(24, 135, CategoryCode.cely, StringTable.GetString(1523020071));

	public static readonly IndexedEntry Entry24x136 = Register(24, 136, CategoryCode.cely, StringTable.GetString(1523020037));

	public static readonly IndexedEntry Entry24x137 = Register(24, 137, CategoryCode.cemb, StringTable.GetString(1523020280));

	public static readonly IndexedEntry Entry24x144 = Register(24, 144, CategoryCode.cely, StringTable.GetString(1523020231));

	public static readonly IndexedEntry Entry24x145 = Register(24, 145, CategoryCode.cemb, StringTable.GetString(1523020196));

	public static readonly IndexedEntry Entry24x147 = Register(24, 147, CategoryCode.cely, StringTable.GetString(1523020188));

	public static readonly IndexedEntry Entry24x148 = Register(24, 148, CategoryCode.cely, StringTable.GetString(1523019893));

	public static readonly IndexedEntry Entry24x149 = Register(24, 149, CategoryCode.cely, StringTable.GetString(1523019863));

	/// <summary>
	/// 4096 is 0x1000. Group 24 elements from here to 5920 (0x1720) lie in the 0x10xx through
	/// 0x17xx ranges.
	/// </summary>
	public static readonly IndexedEntry Entry24x4096 = Register(24, 4096, CategoryCode.cemc, StringTable.GetString(1523019853));

	public static readonly IndexedEntry Entry24x4100 = Register(24, 4100, CategoryCode.cemc, StringTable.GetString(1523019814));

	public static readonly IndexedEntry Entry24x4112 = Register(24, 4112, CategoryCode.cemc, StringTable.GetString(1523019799));

	public static readonly IndexedEntry Entry24x4114 = Register(24, 4114, CategoryCode.celx, StringTable.GetString(1523020017));

	public static readonly IndexedEntry Entry24x4116 = Register(24, 4116, CategoryCode.cemm, StringTable.GetString(1523019985));

	public static readonly IndexedEntry Entry24x4118 = Register(24, 4118, CategoryCode.cemc, StringTable.GetString(1523019953));

	public static readonly IndexedEntry Entry24x4120 = Register(24, 4120, CategoryCode.cemc, StringTable.GetString(1523019909));

	public static readonly IndexedEntry Entry24x4121 = Register(24, 4121, CategoryCode.cemc, StringTable.GetString(1523020636));

	public static readonly IndexedEntry Entry24x4128 = Register(24, 4128, CategoryCode.cemc, StringTable.GetString(1523020591));

	public static readonly IndexedEntry Entry24x4130 = Register(24, 4130, CategoryCode.cemh, StringTable.GetString(1523020544));

	public static readonly IndexedEntry Entry24x4131 = Register(24, 4131, CategoryCode.cemc, StringTable.GetString(1523020770));

	public static readonly IndexedEntry Entry24x4144 = Register(24, 4144, CategoryCode.cemc, StringTable.GetString(1523020750));

	public static readonly IndexedEntry Entry24x4160 = Register(24, 4160, CategoryCode.cemc, StringTable.GetString(1523020730));

	public static readonly IndexedEntry Entry24x4161 = Register(24, 4161, CategoryCode.cely, StringTable.GetString(1523020703));

	public static readonly IndexedEntry Entry24x4162 = Register(24, 4162, CategoryCode.cemm, StringTable.GetString(1523020403));

	public static readonly IndexedEntry Entry24x4163 = Register(24, 4163, CategoryCode.cemm, StringTable.GetString(1523020371));

	public static readonly IndexedEntry Entry24x4164 = Register(24, 4164, CategoryCode.cely, StringTable.GetString(1523020336));

	public static readonly IndexedEntry Entry24x4165 = Register(24, 4165, CategoryCode.cemb, StringTable.GetString(1523020304));

	public static readonly IndexedEntry Entry24x4176 = Register(24, 4176, CategoryCode.cely, StringTable.GetString(1523020303));

	public static readonly IndexedEntry Entry24x4192 = Register(24, 4192, CategoryCode.cely, StringTable.GetString(1523020518));

	public static readonly IndexedEntry Entry24x4193 = Register(24, 4193, CategoryCode.cemc, StringTable.GetString(1523020499));

	public static readonly IndexedEntry Entry24x4194 = Register(24, 4194, CategoryCode.cemb, StringTable.GetString(1523020470));

	public static readonly IndexedEntry Entry24x4195 = Register(24, 4195, CategoryCode.cely, StringTable.GetString(1523020463));

	public static readonly IndexedEntry Entry24x4196 = Register(24, 4196, CategoryCode.cemc, StringTable.GetString(1523020446));

	public static readonly IndexedEntry Entry24x4197 = Register(24, 4197, CategoryCode.cely, StringTable.GetString(1523019123));

	public static readonly IndexedEntry Entry24x4198 = Register(24, 4198, CategoryCode.cely, StringTable.GetString(1523019115));

	public static readonly IndexedEntry Entry24x4208 = Register(24, 4208, CategoryCode.cemc, StringTable.GetString(1523019077));

	public static readonly IndexedEntry Entry24x4209 = Register(24, 4209, CategoryCode.cely, StringTable.GetString(1523019045));

	public static readonly IndexedEntry Entry24x4210 = Register(24, 4210, CategoryCode.cemm, StringTable.GetString(1523019012));

	public static readonly IndexedEntry Entry24x4211 = Register(24, 4211, CategoryCode.cemm, StringTable.GetString(1523019235));

	public static readonly IndexedEntry Entry24x4212 = Register(24, 4212, CategoryCode.cely, StringTable.GetString(1523019215));

	public static readonly IndexedEntry Entry24x4213 = Register(24, 4213, CategoryCode.cely, StringTable.GetString(1523019181));

	public static readonly IndexedEntry Entry24x4214 = Register(24, 4214, CategoryCode.cely, StringTable.GetString(1523019136));

	public static readonly IndexedEntry Entry24x4224 = Register(24, 4224, CategoryCode.celw, StringTable.GetString(1523018863));

	public static readonly IndexedEntry Entry24x4225 = Register(24, 4225, CategoryCode.cemb, StringTable.GetString(1523018817));

	public static readonly IndexedEntry Entry24x4226 = Register(24, 4226, CategoryCode.cemb, StringTable.GetString(1523018813));

	public static readonly IndexedEntry Entry24x4227 = Register(24, 4227, CategoryCode.cemb, StringTable.GetString(1523018792));

	public static readonly IndexedEntry Entry24x4228 = Register(24, 4228, CategoryCode.cemb, StringTable.GetString(1523018755));

	public static readonly IndexedEntry Entry24x4229 = Register(24, 4229, CategoryCode.cemc, StringTable.GetString(1523019002));

	public static readonly IndexedEntry Entry24x4230 = Register(24, 4230, CategoryCode.cemb, StringTable.GetString(1523018966));

	public static readonly IndexedEntry Entry24x4232 = Register(24, 4232, CategoryCode.cemb, StringTable.GetString(1523018945));

	public static readonly IndexedEntry Entry24x4240 = Register(24, 4240, CategoryCode.cemb, StringTable.GetString(1523018928));

	public static readonly IndexedEntry Entry24x4244 = Register(24, 4244, CategoryCode.cemb, StringTable.GetString(1523018897));

	/// <summary>
	/// 4352 is 0x1100.
	/// </summary>
	public static readonly IndexedEntry Entry24x4352 = Register(24, 4352, CategoryCode.cely, StringTable.GetString(1523018892));

	public static readonly IndexedEntry Entry24x4368 = Register(24, 4368, CategoryCode.cely, StringTable.GetString(1523019618));

	public static readonly IndexedEntry Entry24x4369 = Register(24, 4369, CategoryCode.cely, StringTable.GetString(1523019596));

	public static readonly IndexedEntry Entry24x4384 = Register(24, 4384, CategoryCode.cely, StringTable.GetString(1523019567));

	public static readonly IndexedEntry Entry24x4400 = Register(24, 4400, CategoryCode.cely, StringTable.GetString(1523019520));

	public static readonly IndexedEntry Entry24x4401 = Register(24, 4401, CategoryCode.cely, StringTable.GetString(1523019773));

	public static readonly IndexedEntry Entry24x4416 = Register(24, 4416, CategoryCode.celw, StringTable.GetString(1523019752));

	public static readonly IndexedEntry Entry24x4417 = Register(24, 4417, CategoryCode.cely, StringTable.GetString(1523019715));

	public static readonly IndexedEntry Entry24x4418 = Register(24, 4418, CategoryCode.cely, StringTable.GetString(1523019704));

	public static readonly IndexedEntry Entry24x4419 = Register(24, 4419, CategoryCode.cely, StringTable.GetString(1523019670));

	public static readonly IndexedEntry Entry24x4420 = Register(24, 4420, CategoryCode.cely, StringTable.GetString(1523019655));

	public static readonly IndexedEntry Entry24x4421 = Register(24, 4421, CategoryCode.cely, StringTable.GetString(1523019376));

	public static readonly IndexedEntry Entry24x4422 = Register(24, 4422, CategoryCode.cely, StringTable.GetString(1523019344));

	public static readonly IndexedEntry Entry24x4423 = Register(24, 4423, CategoryCode.celw, StringTable.GetString(1523019342));

	public static readonly IndexedEntry Entry24x4425 = Register(24, 4425, CategoryCode.cemb, StringTable.GetString(1523019296));

	public static readonly IndexedEntry Entry24x4432 = Register(24, 4432, CategoryCode.cemb, StringTable.GetString(1523019266));

	public static readonly IndexedEntry Entry24x4433 = Register(24, 4433, CategoryCode.cemb, StringTable.GetString(1523019518));

	public static readonly IndexedEntry Entry24x4434 = Register(24, 4434, CategoryCode.cemb, StringTable.GetString(1523019473));

	public static readonly IndexedEntry Entry24x4435 = Register(24, 4435, CategoryCode.cemb, StringTable.GetString(1523019462));

	public static readonly IndexedEntry Entry24x4436 = Register(24, 4436, CategoryCode.cely, StringTable.GetString(1523019452));

	public static readonly IndexedEntry Entry24x4437 = Register(24, 4437, CategoryCode.celw, StringTable.GetString(1523019414));

	public static readonly IndexedEntry Entry24x4438 = Register(24, 4438, CategoryCode.celw, StringTable.GetString(1523019406));

	public static readonly IndexedEntry Entry24x4442 = Register(24, 4442, CategoryCode.celw, StringTable.GetString(1523018081));

	public static readonly IndexedEntry Entry24x4446 = Register(24, 4446, CategoryCode.cely, StringTable.GetString(1523018076));

	public static readonly IndexedEntry Entry24x4448 = Register(24, 4448, CategoryCode.cemh, StringTable.GetString(1523018018));

	public static readonly IndexedEntry Entry24x4449 = Register(24, 4449, CategoryCode.cemc, StringTable.GetString(1523018012));

	public static readonly IndexedEntry Entry24x4450 = Register(24, 4450, CategoryCode.cely, StringTable.GetString(1523017994));

	public static readonly IndexedEntry Entry24x4452 = Register(24, 4452, CategoryCode.cely, StringTable.GetString(1523018211));

	public static readonly IndexedEntry Entry24x4454 = Register(24, 4454, CategoryCode.celw, StringTable.GetString(1523018180));

	public static readonly IndexedEntry Entry24x4464 = Register(24, 4464, CategoryCode.cemb, StringTable.GetString(1523018185));

	public static readonly IndexedEntry Entry24x4480 = Register(24, 4480, CategoryCode.cemh, StringTable.GetString(1523018151));

	public static readonly IndexedEntry Entry24x4481 = Register(24, 4481, CategoryCode.celw, StringTable.GetString(1523018136));

	public static readonly IndexedEntry Entry24x4482 = Register(24, 4482, CategoryCode.cemb, StringTable.GetString(1523017846));

	public static readonly IndexedEntry Entry24x4483 = Register(24, 4483, CategoryCode.cely, StringTable.GetString(1523017837));

	public static readonly IndexedEntry Entry24x4484 = Register(24, 4484, CategoryCode.cely, StringTable.GetString(1523017816));

	public static readonly IndexedEntry Entry24x4496 = Register(24, 4496, CategoryCode.cely, StringTable.GetString(1523017783));

	public static readonly IndexedEntry Entry24x4497 = Register(24, 4497, CategoryCode.celw, StringTable.GetString(1523017763));

	public static readonly IndexedEntry Entry24x4512 = Register(24, 4512, CategoryCode.cely, StringTable.GetString(1523017735));

	public static readonly IndexedEntry Entry24x4514 = Register(24, 4514, CategoryCode.cely, StringTable.GetString(1523017977));

	/// <summary>
	/// 4608 is 0x1200.
	/// </summary>
	public static readonly IndexedEntry Entry24x4608 = Register(24, 4608, CategoryCode.celx, StringTable.GetString(1523017937));

	public static readonly IndexedEntry Entry24x4609 = Register(24, 4609, CategoryCode.cemm, StringTable.GetString(1523017910));

	public static readonly IndexedEntry Entry24x4624 = Register(24, 4624, CategoryCode.cemh, StringTable.GetString(1523017879));

	public static readonly IndexedEntry Entry24x4674 = Register(24, 4674, CategoryCode.cemb, StringTable.GetString(1523017870));

	public static readonly IndexedEntry Entry24x4675 = Register(24, 4675, CategoryCode.cemb, StringTable.GetString(1523018594));

	public static readonly IndexedEntry Entry24x4688 = Register(24, 4688, CategoryCode.cemh, StringTable.GetString(1523018589));

	public static readonly IndexedEntry Entry24x4689 = Register(24, 4689, CategoryCode.cemh, StringTable.GetString(1523018549));

	public static readonly IndexedEntry Entry24x4704 = Register(24, 4704, CategoryCode.cemh, StringTable.GetString(1523018540));

	public static readonly IndexedEntry Entry24x4705 = Register(24, 4705, CategoryCode.cemc, StringTable.GetString(1523018527));

	public static readonly IndexedEntry Entry24x4864 = Register(24, 4864, CategoryCode.cemb, StringTable.GetString(1523018507));

	public static readonly IndexedEntry Entry24x4865 = Register(24, 4865, CategoryCode.celw, StringTable.GetString(1523018727));

	public static readonly IndexedEntry Entry24x4866 = Register(24, 4866, CategoryCode.cemb, StringTable.GetString(1523018712));

	public static readonly IndexedEntry Entry24x4880 = Register(24, 4880, CategoryCode.cemp, StringTable.GetString(1523018698));

	public static readonly IndexedEntry Entry24x4882 = Register(24, 4882, CategoryCode.celw, StringTable.GetString(1523018669));

	public static readonly IndexedEntry Entry24x4884 = Register(24, 4884, CategoryCode.cely, StringTable.GetString(1523018357));

	public static readonly IndexedEntry Entry24x4885 = Register(24, 4885, CategoryCode.celw, StringTable.GetString(1523018340));

	public static readonly IndexedEntry Entry24x4886 = Register(24, 4886, CategoryCode.cely, StringTable.GetString(1523018309));

	public static readonly IndexedEntry Entry24x4888 = Register(24, 4888, CategoryCode.cely, StringTable.GetString(1523018319));

	/// <summary>
	/// 5120 is 0x1400.
	/// </summary>
	public static readonly IndexedEntry Entry24x5120 = Register(24, 5120, CategoryCode.cemc, StringTable.GetString(1523018291));

	public static readonly IndexedEntry Entry24x5121 = Register(24, 5121, CategoryCode.cemc, StringTable.GetString(1523018243));

	public static readonly IndexedEntry Entry24x5122 = Register(24, 5122, CategoryCode.celw, StringTable.GetString(1523018474));

	public static readonly IndexedEntry Entry24x5123 = Register(24, 5123, CategoryCode.celw, StringTable.GetString(1523018447));

	public static readonly IndexedEntry Entry24x5124 = Register(24, 5124, CategoryCode.cemp, StringTable.GetString(1523018427));

	public static readonly IndexedEntry Entry24x5125 = Register(24, 5125, CategoryCode.cemb, StringTable.GetString(1523018386));

	public static readonly IndexedEntry Entry24x5200 = Register(24, 5200, CategoryCode.celw, StringTable.GetString(1523017072));

	public static readonly IndexedEntry Entry24x5376 = Register(24, 5376, CategoryCode.celw, StringTable.GetString(1523017064));

	public static readonly IndexedEntry Entry24x5384 = Register(24, 5384, CategoryCode.celw, StringTable.GetString(1523017024));

	public static readonly IndexedEntry Entry24x5392 = Register(24, 5392, CategoryCode.cely, StringTable.GetString(1523017022));

	public static readonly IndexedEntry Entry24x5393 = Register(24, 5393, CategoryCode.cely, StringTable.GetString(1523016991));

	public static readonly IndexedEntry Entry24x5408 = Register(24, 5408, CategoryCode.cely, StringTable.GetString(1523017214));

	public static readonly IndexedEntry Entry24x5409 = Register(24, 5409, CategoryCode.cely, StringTable.GetString(1523017153));

	public static readonly IndexedEntry Entry24x5424 = Register(24, 5424, CategoryCode.cely, StringTable.GetString(1523017130));

	public static readonly IndexedEntry Entry24x5425 = Register(24, 5425, CategoryCode.cely, StringTable.GetString(1523017097));

	/// <summary>
	/// 5632 is 0x1600; the entries from 5634 to 5664 (0x1620) that follow all use
	/// CategoryCode.cemb.
	/// </summary>
	public static readonly IndexedEntry Entry24x5632 = Register(24, 5632, CategoryCode.celw, StringTable.GetString(1523016814));

	public static readonly IndexedEntry Entry24x5634 = Register(24, 5634, CategoryCode.cemb, StringTable.GetString(1523016794));

	public static readonly IndexedEntry Entry24x5636 = Register(24, 5636, CategoryCode.cemb, StringTable.GetString(1523016741));

	public static readonly IndexedEntry Entry24x5638 = Register(24, 5638, CategoryCode.cemb, StringTable.GetString(1523016711));

	public static readonly IndexedEntry Entry24x5640 = Register(24, 5640, CategoryCode.cemb, StringTable.GetString(1523016931));

	public static readonly IndexedEntry Entry24x5648 = Register(24, 5648, CategoryCode.cemb, StringTable.GetString(1523016911));

	public static readonly IndexedEntry Entry24x5650 = Register(24, 5650, CategoryCode.cemb, StringTable.GetString(1523016878));

	public static readonly IndexedEntry Entry24x5664 = Register(24, 5664, CategoryCode.cemb, StringTable.GetString(1523016841));

	/// <summary>
	/// 5888 is 0x1700; this run up to 5920 (0x1720) also uses cemb throughout.
	/// </summary>
	public static readonly IndexedEntry Entry24x5888 = Register(24, 5888, CategoryCode.cemb, StringTable.GetString(1523017553));

	public static readonly IndexedEntry Entry24x5890 = Register(24, 5890, CategoryCode.cemb, StringTable.GetString(1523017550));

	public static readonly IndexedEntry Entry24x5892 = Register(24, 5892, CategoryCode.cemb, StringTable.GetString(1523017514));

	public static readonly IndexedEntry Entry24x5894 = Register(24, 5894, CategoryCode.cemb, StringTable.GetString(1523017713));

	public static readonly IndexedEntry Entry24x5896 = Register(24, 5896, CategoryCode.cemb, StringTable.GetString(1523017694));

	public static readonly IndexedEntry Entry24x5904 = Register(24, 5904, CategoryCode.cemb, StringTable.GetString(1523017639));

	public static readonly IndexedEntry Entry24x5906 = Register(24, 5906, CategoryCode.cemb, StringTable.GetString(1523017603));

	public static readonly IndexedEntry Entry24x5920 = Register(24, 5920, CategoryCode.cemb, StringTable.GetString(1523017327));

	/// <summary>
	/// 20480 is 0x5000. The group jumps from the 0x17xx range straight to 0x50xx with no group 24
	/// entry between them, so no key in between is in the table.
	/// </summary>
	public static readonly IndexedEntry Entry24x20480 = Register(24, 20480, CategoryCode.cemh, StringTable.GetString(1523017264));

	public static readonly IndexedEntry Entry24x20496 = Register(24, 20496, CategoryCode.cemc, StringTable.GetString(1523017261));

	public static readonly IndexedEntry Entry24x20498 = Register(24, 20498, CategoryCode.cely, StringTable.GetString(1523017243));

	public static readonly IndexedEntry Entry24x20512 = Register(24, 20512, CategoryCode.cemc, StringTable.GetString(1523017461));

	public static readonly IndexedEntry Entry24x20513 = Register(24, 20513, CategoryCode.cemc, StringTable.GetString(1523017455));

	public static readonly IndexedEntry Entry24x20514 = Register(24, 20514, CategoryCode.cely, StringTable.GetString(1523017421));

	public static readonly IndexedEntry Entry24x20516 = Register(24, 20516, CategoryCode.cely, StringTable.GetString(1523017402));

	public static readonly IndexedEntry Entry24x20518 = Register(24, 20518, CategoryCode.cely, StringTable.GetString(1523017373));

	public static readonly IndexedEntry Entry24x20519 = Register(24, 20519, CategoryCode.cely, StringTable.GetString(1523016049));

	public static readonly IndexedEntry Entry24x20520 = Register(24, 20520, CategoryCode.cely, StringTable.GetString(1523016017));

	public static readonly IndexedEntry Entry24x20521 = Register(24, 20521, CategoryCode.cely, StringTable.GetString(1523015999));

	public static readonly IndexedEntry Entry24x20560 = Register(24, 20560, CategoryCode.cemb, StringTable.GetString(1523015943));

	/// <summary>
	/// 20736 is 0x5100.
	/// </summary>
	public static readonly IndexedEntry Entry24x20736 = Register(24, 20736, CategoryCode.celw, StringTable.GetString(1523016185));

	public static readonly IndexedEntry Entry24x20737 = Register(24, 20737, CategoryCode.celw, StringTable.GetString(1523016150));

	public static readonly IndexedEntry Entry24x20740 = Register(24, 20740, CategoryCode.cemj, StringTable.GetString(1523016130));

	/// <summary>
	/// 21008 is 0x5210.
	/// </summary>
	public static readonly IndexedEntry Entry24x21008 = Register(24, 21008, CategoryCode.cely, StringTable.GetString(1523016080));

	public static readonly IndexedEntry Entry24x21010 = Register(24, 21010, CategoryCode.cely, StringTable.GetString(1523015794));

	/// <summary>
	/// 24576 is 0x6000. Most of the entries from here up to 24666 (0x605A) step by 2 and use cemp,
	/// cemo, cemi or cema.
	/// </summary>
	public static readonly IndexedEntry Entry24x24576 = Register(24, 24576, CategoryCode.cely, StringTable.GetString(1523015763));

	public static readonly IndexedEntry Entry24x24593 = Register(24, 24593, CategoryCode.cemj, StringTable.GetString(1523015757));

	public static readonly IndexedEntry Entry24x24594 = Register(24, 24594, CategoryCode.cemp, StringTable.GetString(1523015720));

	public static readonly IndexedEntry Entry24x24596 = Register(24, 24596, CategoryCode.cemp, StringTable.GetString(1523015692));

	public static readonly IndexedEntry Entry24x24598 = Register(24, 24598, CategoryCode.cemo, StringTable.GetString(1523015909));

	public static readonly IndexedEntry Entry24x24600 = Register(24, 24600, CategoryCode.cemo, StringTable.GetString(1523015894));

	public static readonly IndexedEntry Entry24x24602 = Register(24, 24602, CategoryCode.cemo, StringTable.GetString(1523015861));

	public static readonly IndexedEntry Entry24x24604 = Register(24, 24604, CategoryCode.cemo, StringTable.GetString(1523015848));

	public static readonly IndexedEntry Entry24x24606 = Register(24, 24606, CategoryCode.cemo, StringTable.GetString(1523015823));

	public static readonly IndexedEntry Entry24x24608 = Register(24, 24608, CategoryCode.cemi, StringTable.GetString(1523016546));

	public static readonly IndexedEntry Entry24x24610 = Register(24, 24610, CategoryCode.cemi, StringTable.GetString(1523016517));

	public static readonly IndexedEntry Entry24x24612 = Register(24, 24612, CategoryCode.cemp, StringTable.GetString(1523016508));

	public static readonly IndexedEntry Entry24x24614 = Register(24, 24614, CategoryCode.cemp, StringTable.GetString(1523016479));

	/// <summary>
	/// The field name does not match the element number (24616) this entry registers under.
	/// </summary>
	public static readonly IndexedEntry Entry24x5672 = Register(24, 24616, CategoryCode.cema, StringTable.GetString(1523016702));

	/// <summary>
	/// From here the field names again carry the same numbers that are passed to Register. 24618 is
	/// 0x602A, which continues the even run 24616, 24618, 24620, 24622 that uses CategoryCode.cema.
	/// </summary>
	public static readonly IndexedEntry Entry24x24618 = Register(24, 24618, CategoryCode.cema, StringTable.GetString(1523016647));

	public static readonly IndexedEntry Entry24x24620 = Register(24, 24620, CategoryCode.cema, StringTable.GetString(1523016620));

	public static readonly IndexedEntry Entry24x24622 = Register(24, 24622, CategoryCode.cema, StringTable.GetString(1523016581));

	public static readonly IndexedEntry Entry24x24624 = Register(24, 24624, CategoryCode.cemo, StringTable.GetString(1523016306));

	public static readonly IndexedEntry Entry24x24625 = Register(24, 24625, CategoryCode.celw, StringTable.GetString(1523016279));

	public static readonly IndexedEntry Entry24x24626 = Register(24, 24626, CategoryCode.cemo, StringTable.GetString(1523016269));

	public static readonly IndexedEntry Entry24x24628 = Register(24, 24628, CategoryCode.cema, StringTable.GetString(1523016236));

	public static readonly IndexedEntry Entry24x24630 = Register(24, 24630, CategoryCode.cema, StringTable.GetString(1523016205));

	public static readonly IndexedEntry Entry24x24632 = Register(24, 24632, CategoryCode.cemo, StringTable.GetString(1523016440));

	/// <summary>
	/// From 24632 to 24643, even elements use cemo and odd elements use cemi. Each call just passes
	/// its own descriptor, so this pattern is not enforced anywhere.
	/// </summary>
	public static readonly IndexedEntry Entry24x24633 = Register(24, 24633, CategoryCode.cemi, StringTable.GetString(1523016395));

	public static readonly IndexedEntry Entry24x24634 = Register(24, 24634, CategoryCode.cemo, StringTable.GetString(1523016336));

	public static readonly IndexedEntry Entry24x24635 = Register(24, 24635, CategoryCode.cemi, StringTable.GetString(1523031395));

	public static readonly IndexedEntry Entry24x24636 = Register(24, 24636, CategoryCode.cemo, StringTable.GetString(1523031368));

	public static readonly IndexedEntry Entry24x24637 = Register(24, 24637, CategoryCode.cemi, StringTable.GetString(1523031316));

	public static readonly IndexedEntry Entry24x24638 = Register(24, 24638, CategoryCode.cemo, StringTable.GetString(1523031310));

	public static readonly IndexedEntry Entry24x24639 = Register(24, 24639, CategoryCode.cemi, StringTable.GetString(1523031530));

	public static readonly IndexedEntry Entry24x24640 = Register(24, 24640, CategoryCode.cemo, StringTable.GetString(1523031500));

	public static readonly IndexedEntry Entry24x24641 = Register(24, 24641, CategoryCode.cemi, StringTable.GetString(1523031464));

	public static readonly IndexedEntry Entry24x24642 = Register(24, 24642, CategoryCode.cemo, StringTable.GetString(1523031426));

	public static readonly IndexedEntry Entry24x24643 = Register(24, 24643, CategoryCode.cemi, StringTable.GetString(1523031150));

	public static readonly IndexedEntry Entry24x24644 = Register(24, 24644, CategoryCode.cemp, StringTable.GetString(1523031104));

	public static readonly IndexedEntry Entry24x24646 = Register(24, 24646, CategoryCode.cemo, StringTable.GetString(1523031085));

	public static readonly IndexedEntry Entry24x24648 = Register(24, 24648, CategoryCode.cemo, StringTable.GetString(1523031046));

	public static readonly IndexedEntry Entry24x24650 = Register(24, 24650, CategoryCode.cemo, StringTable.GetString(1523031264));

	public static readonly IndexedEntry Entry24x24652 = Register(24, 24652, CategoryCode.cemp, StringTable.GetString(1523031235));

	public static readonly IndexedEntry Entry24x24654 = Register(24, 24654, CategoryCode.cemp, StringTable.GetString(1523031214));

	public static readonly IndexedEntry Entry24x24656 = Register(24, 24656, CategoryCode.cemo, StringTable.GetString(1523031182));

	public static readonly IndexedEntry Entry24x24658 = Register(24, 24658, CategoryCode.cemo, StringTable.GetString(1523031915));

	public static readonly IndexedEntry Entry24x24660 = Register(24, 24660, CategoryCode.cema, StringTable.GetString(1523031881));

	public static readonly IndexedEntry Entry24x24662 = Register(24, 24662, CategoryCode.cemo, StringTable.GetString(1523031855));

	public static readonly IndexedEntry Entry24x24664 = Register(24, 24664, CategoryCode.cemo, StringTable.GetString(1523031821));

	public static readonly IndexedEntry Entry24x24666 = Register(24, 24666, CategoryCode.cemo, StringTable.GetString(1523032033));

	/// <summary>
	/// 28672 is 0x7000; the group 24 entries from here on lie in the 0x70xx range.
	/// </summary>
	public static readonly IndexedEntry Entry24x28672 = Register(24, 28672, CategoryCode.celw, StringTable.GetString(1523032001));

	public static readonly IndexedEntry Entry24x28673 = Register(24, 28673, CategoryCode.cely, StringTable.GetString(1523031982));

	public static readonly IndexedEntry Entry24x28676 = Register(24, 28676, CategoryCode.celw, StringTable.GetString(1523031939));

	public static readonly IndexedEntry Entry24x28677 = Register(24, 28677, CategoryCode.celw, StringTable.GetString(1523031679));

	public static readonly IndexedEntry Entry24x28678 = Register(24, 28678, CategoryCode.cemd, StringTable.GetString(1523031634));

	public static readonly IndexedEntry Entry24x28680 = Register(24, 28680, CategoryCode.cemd, StringTable.GetString(1523031607));

	public static readonly IndexedEntry Entry24x28682 = Register(24, 28682, CategoryCode.cemh, StringTable.GetString(1523031587));

	public static readonly IndexedEntry Entry24x28684 = Register(24, 28684, CategoryCode.celx, StringTable.GetString(1523031581));

	public static readonly IndexedEntry Entry24x28686 = Register(24, 28686, CategoryCode.cemm, StringTable.GetString(1523031781));

	public static readonly IndexedEntry Entry24x28688 = Register(24, 28688, CategoryCode.cemb, StringTable.GetString(1523031757));

	public static readonly IndexedEntry Entry24x28689 = Register(24, 28689, CategoryCode.cemb, StringTable.GetString(1523031710));

	public static readonly IndexedEntry Entry24x28690 = Register(24, 28690, CategoryCode.cely, StringTable.GetString(1523030383));

	public static readonly IndexedEntry Entry24x28692 = Register(24, 28692, CategoryCode.cely, StringTable.GetString(1523030327));

	public static readonly IndexedEntry Entry24x28694 = Register(24, 28694, CategoryCode.cely, StringTable.GetString(1523030312));

	public static readonly IndexedEntry Entry24x28698 = Register(24, 28698, CategoryCode.cely, StringTable.GetString(1523030521));

	public static readonly IndexedEntry Entry24x28704 = Register(24, 28704, CategoryCode.cely, StringTable.GetString(1523030486));

	public static readonly IndexedEntry Entry24x28706 = Register(24, 28706, CategoryCode.cely, StringTable.GetString(1523030461));

	public static readonly IndexedEntry Entry24x28708 = Register(24, 28708, CategoryCode.celw, StringTable.GetString(1523030418));

	public static readonly IndexedEntry Entry24x28710 = Register(24, 28710, CategoryCode.cely, StringTable.GetString(1523030134));

	public static readonly IndexedEntry Entry24x28712 = Register(24, 28712, CategoryCode.cely, StringTable.GetString(1523030099));

	public static readonly IndexedEntry Entry24x28720 = Register(24, 28720, CategoryCode.cely, StringTable.GetString(1523030070));

	public static readonly IndexedEntry Entry24x28722 = Register(24, 28722, CategoryCode.cely, StringTable.GetString(1523030059));

	public static readonly IndexedEntry Entry24x28724 = Register(24, 28724, CategoryCode.celw, StringTable.GetString(1523030030));

	public static readonly IndexedEntry Entry24x28736 = Register(24, 28736, CategoryCode.cemd, StringTable.GetString(1523030250));

	public static readonly IndexedEntry Entry24x28737 = Register(24, 28737, CategoryCode.cemd, StringTable.GetString(1523030216));

	public static readonly IndexedEntry Entry24x28738 = Register(24, 28738, CategoryCode.cely, StringTable.GetString(1523030188));

	public static readonly IndexedEntry Entry24x28740 = Register(24, 28740, CategoryCode.cely, StringTable.GetString(1523030171));

	public static readonly IndexedEntry Entry24x28742 = Register(24, 28742, CategoryCode.cemb, StringTable.GetString(1523030154));

	public static readonly IndexedEntry Entry24x28744 = Register(24, 28744, CategoryCode.cely, StringTable.GetString(1523030882));

	public static readonly IndexedEntry Entry24x28748 = Register(24, 28748, CategoryCode.cely, StringTable.GetString(1523030876));

	public static readonly IndexedEntry Entry24x28752 = Register(24, 28752, CategoryCode.cemd, StringTable.GetString(1523030838));

	public static readonly IndexedEntry Entry24x28754 = Register(24, 28754, CategoryCode.cely, StringTable.GetString(1523030828));

	public static readonly IndexedEntry Entry24x28756 = Register(24, 28756, CategoryCode.cely, StringTable.GetString(1523030797));

	public static readonly IndexedEntry Entry24x28768 = Register(24, 28768, CategoryCode.celw, StringTable.GetString(1523031010));

	public static readonly IndexedEntry Entry24x28770 = Register(24, 28770, CategoryCode.cemd, StringTable.GetString(1523030982));

	public static readonly IndexedEntry Entry24x28772 = Register(24, 28772, CategoryCode.celw, StringTable.GetString(1523030958));

	/// <summary>
	/// This is the last group 24 entry; 28773 is 0x7065.
	/// </summary>
	public static readonly IndexedEntry Entry24x28773 = Register(24, 28773, CategoryCode.cely, StringTable.GetString(1523030916));

	/// <summary>
	/// Group 32 (0x20) starts here. Its elements 17 through 24 that follow form an unbroken run,
	/// all registered with CategoryCode.cemb.
	/// </summary>
	public static readonly IndexedEntry Entry32x13 = Register(32, 13, CategoryCode.cemn, StringTable.GetString(1523030655));

	public static readonly IndexedEntry Entry32x14 = Register(32, 14, CategoryCode.cemn, StringTable.GetString(1523030614));

	public static readonly IndexedEntry Entry32x16 = Register(32, 16, CategoryCode.cemh, StringTable.GetString(1523030600));

	public static readonly IndexedEntry Entry32x17 = Register(32, 17, CategoryCode.cemb, StringTable.GetString(1523030585));

	public static readonly IndexedEntry Entry32x18 = Register(32, 18, CategoryCode.cemb, StringTable.GetString(1523030549));

	public static readonly IndexedEntry Entry32x19 = Register(32, 19, CategoryCode.cemb, StringTable.GetString(1523030540));

	public static readonly IndexedEntry Entry32x20 = Register(32, 20, CategoryCode.cemb, StringTable.GetString(1523030778));

	public static readonly IndexedEntry Entry32x21 = Register(32, 21, CategoryCode.cemb, StringTable.GetString(1523030737));

	public static readonly IndexedEntry Entry32x22 = Register(32, 22, CategoryCode.cemb, StringTable.GetString(1523030722));

	public static readonly IndexedEntry Entry32x23 = Register(32, 23, CategoryCode.cemb, StringTable.GetString(1523030712));

	public static readonly IndexedEntry Entry32x24 = Register(32, 24, CategoryCode.cemb, StringTable.GetString(1523030673));

	public static readonly IndexedEntry Entry32x32 = Register(32, 32, CategoryCode.celw, StringTable.GetString(1523030658));

	public static readonly IndexedEntry Entry32x34 = Register(32, 34, CategoryCode.cemp, StringTable.GetString(1523029348));

	public static readonly IndexedEntry Entry32x36 = Register(32, 36, CategoryCode.cemp, StringTable.GetString(1523029331));

	public static readonly IndexedEntry Entry32x48 = Register(32, 48, CategoryCode.cely, StringTable.GetString(1523029324));

	public static readonly IndexedEntry Entry32x50 = Register(32, 50, CategoryCode.cely, StringTable.GetString(1523029307));

	public static readonly IndexedEntry Entry32x55 = Register(32, 55, CategoryCode.cely, StringTable.GetString(1523029272));

	public static readonly IndexedEntry Entry32x80 = Register(32, 80, CategoryCode.cely, StringTable.GetString(1523029498));

	public static readonly IndexedEntry Entry32x82 = Register(32, 82, CategoryCode.cemn, StringTable.GetString(1523029483));

	public static readonly IndexedEntry Entry32x96 = Register(32, 96, CategoryCode.celw, StringTable.GetString(1523029454));

	public static readonly IndexedEntry Entry32x112 = Register(32, 112, CategoryCode.cemc, StringTable.GetString(1523029433));

	public static readonly IndexedEntry Entry32x128 = Register(32, 128, CategoryCode.cemn, StringTable.GetString(1523029395));

	public static readonly IndexedEntry Entry32x256 = Register(32, 256, CategoryCode.cemb, StringTable.GetString(1523029391));

	public static readonly IndexedEntry Entry32x261 = Register(32, 261, CategoryCode.cemb, StringTable.GetString(1523029096));

	public static readonly IndexedEntry Entry32x272 = Register(32, 272, CategoryCode.cely, StringTable.GetString(1523029045));

	/// <summary>
	/// 4096 (0x1000) again, this time under group 32.
	/// </summary>
	public static readonly IndexedEntry Entry32x4096 = Register(32, 4096, CategoryCode.cemb, StringTable.GetString(1523029039));

	public static readonly IndexedEntry Entry32x4098 = Register(32, 4098, CategoryCode.cemb, StringTable.GetString(1523028997));

	public static readonly IndexedEntry Entry32x4100 = Register(32, 4100, CategoryCode.cemb, StringTable.GetString(1523029241));

	public static readonly IndexedEntry Entry32x4160 = Register(32, 4160, CategoryCode.cemc, StringTable.GetString(1523029213));

	public static readonly IndexedEntry Entry32x4161 = Register(32, 4161, CategoryCode.cely, StringTable.GetString(1523029182));

	public static readonly IndexedEntry Entry32x4208 = Register(32, 4208, CategoryCode.cemb, StringTable.GetString(1523029141));

	public static readonly IndexedEntry Entry32x4608 = Register(32, 4608, CategoryCode.cemb, StringTable.GetString(1523029135));

	public static readonly IndexedEntry Entry32x4610 = Register(32, 4610, CategoryCode.cemb, StringTable.GetString(1523029847));

	public static readonly IndexedEntry Entry32x4612 = Register(32, 4612, CategoryCode.cemb, StringTable.GetString(1523029820));

	public static readonly IndexedEntry Entry32x4614 = Register(32, 4614, CategoryCode.cemb, StringTable.GetString(1523029766));

	public static readonly IndexedEntry Entry32x4616 = Register(32, 4616, CategoryCode.cemb, StringTable.GetString(1523029997));

	/// <summary>
	/// 16384 (0x4000) again, this time under group 32.
	/// </summary>
	public static readonly IndexedEntry Entry32x16384 = Register(32, 16384, CategoryCode.cemd, StringTable.GetString(1523029941));

	/// <summary>
	/// Group 40 (0x28) starts here.
	/// </summary>
	public static readonly IndexedEntry Entry40x2 = Register(40, 2, CategoryCode.cemp, StringTable.GetString(1523029920));

	public static readonly IndexedEntry Entry40x4 = Register(40, 4, CategoryCode.celw, StringTable.GetString(1523029915));

	public static readonly IndexedEntry Entry40x6 = Register(40, 6, CategoryCode.cemp, StringTable.GetString(1523029605));

	public static readonly IndexedEntry Entry40x8 = Register(40, 8, CategoryCode.cemb, StringTable.GetString(1523029593));

	public static readonly IndexedEntry Entry40x9 = Register(40, 9, CategoryCode.celv, StringTable.GetString(1523029553));

	public static readonly IndexedEntry Entry40x16 = Register(40, 16, CategoryCode.cemp, StringTable.GetString(1523029527));

	public static readonly IndexedEntry Entry40x17 = Register(40, 17, CategoryCode.cemp, StringTable.GetString(1523029744));

	public static readonly IndexedEntry Entry40x48 = Register(40, 48, CategoryCode.cely, StringTable.GetString(1523029726));

	public static readonly IndexedEntry Entry40x49 = Register(40, 49, CategoryCode.cely, StringTable.GetString(1523029706));

	public static readonly IndexedEntry Entry40x50 = Register(40, 50, CategoryCode.cely, StringTable.GetString(1523029668));

	public static readonly IndexedEntry Entry40x52 = Register(40, 52, CategoryCode.cemb, StringTable.GetString(1523029654));

	public static readonly IndexedEntry Entry40x81 = Register(40, 81, CategoryCode.celw, StringTable.GetString(1523029641));

	public static readonly IndexedEntry Entry40x256 = Register(40, 256, CategoryCode.cemp, StringTable.GetString(1523028327));

	public static readonly IndexedEntry Entry40x257 = Register(40, 257, CategoryCode.cemp, StringTable.GetString(1523028317));

	public static readonly IndexedEntry Entry40x258 = Register(40, 258, CategoryCode.cemp, StringTable.GetString(1523028302));

	public static readonly IndexedEntry Entry40x259 = Register(40, 259, CategoryCode.cemp, StringTable.GetString(1523028286));

	public static readonly IndexedEntry Entry40x262 = Register(40, 262, CategoryCode.cemp, StringTable.GetString(1523028242));

	public static readonly IndexedEntry Entry40x263 = Register(40, 263, CategoryCode.cemp, StringTable.GetString(1523028477));

	public static readonly IndexedEntry Entry40x264 = Register(40, 264, CategoryCode.cemp, StringTable.GetString(1523028445));

	public static readonly IndexedEntry Entry40x265 = Register(40, 265, CategoryCode.cemp, StringTable.GetString(1523028408));

	public static readonly IndexedEntry Entry40x288 = Register(40, 288, CategoryCode.cemp, StringTable.GetString(1523028356));

	public static readonly IndexedEntry Entry40x768 = Register(40, 768, CategoryCode.celw, StringTable.GetString(1523028094));

	public static readonly IndexedEntry Entry40x769 = Register(40, 769, CategoryCode.celw, StringTable.GetString(1523028050));

	public static readonly IndexedEntry Entry40x4160 = Register(40, 4160, CategoryCode.celw, StringTable.GetString(1523028023));

	public static readonly IndexedEntry Entry40x4161 = Register(40, 4161, CategoryCode.cemk, StringTable.GetString(1523027984));

	public static readonly IndexedEntry Entry40x4176 = Register(40, 4176, CategoryCode.cely, StringTable.GetString(1523028216));

	public static readonly IndexedEntry Entry40x4177 = Register(40, 4177, CategoryCode.cely, StringTable.GetString(1523028180));

	public static readonly IndexedEntry Entry40x4178 = Register(40, 4178, CategoryCode.cely, StringTable.GetString(1523028161));

	public static readonly IndexedEntry Entry40x4179 = Register(40, 4179, CategoryCode.cely, StringTable.GetString(1523028153));

	public static readonly IndexedEntry Entry40x4180 = Register(40, 4180, CategoryCode.cemc, StringTable.GetString(1523028117));

	public static readonly IndexedEntry Entry40x4181 = Register(40, 4181, CategoryCode.cemc, StringTable.GetString(1523028102));

	/// <summary>
	/// 4353 is 0x1101. Elements 4353 to 4356 use cemp, while 4609 to 4612 (0x1201 to 0x1204) use
	/// cemf.
	/// </summary>
	public static readonly IndexedEntry Entry40x4353 = Register(40, 4353, CategoryCode.cemp, StringTable.GetString(1523028846));

	public static readonly IndexedEntry Entry40x4354 = Register(40, 4354, CategoryCode.cemp, StringTable.GetString(1523028798));

	public static readonly IndexedEntry Entry40x4355 = Register(40, 4355, CategoryCode.cemp, StringTable.GetString(1523028744));

	public static readonly IndexedEntry Entry40x4356 = Register(40, 4356, CategoryCode.cemp, StringTable.GetString(1523028955));

	public static readonly IndexedEntry Entry40x4609 = Register(40, 4609, CategoryCode.cemf, StringTable.GetString(1523028885));

	public static readonly IndexedEntry Entry40x4610 = Register(40, 4610, CategoryCode.cemf, StringTable.GetString(1523028607));

	public static readonly IndexedEntry Entry40x4611 = Register(40, 4611, CategoryCode.cemf, StringTable.GetString(1523028547));

	public static readonly IndexedEntry Entry40x4612 = Register(40, 4612, CategoryCode.cemf, StringTable.GetString(1523028500));

	public static readonly IndexedEntry Entry40x8464 = Register(40, 8464, CategoryCode.celw, StringTable.GetString(1523028728));

	/// <summary>
	/// 12288 is 0x3000.
	/// </summary>
	public static readonly IndexedEntry Entry40x12288 = Register(40, 12288, CategoryCode.cemj, StringTable.GetString(1523028702));

	public static readonly IndexedEntry Entry40x12290 = Register(40, 12290, CategoryCode.cemp, StringTable.GetString(1523028658));

	public static readonly IndexedEntry Entry40x12291 = Register(40, 12291, CategoryCode.cemc, StringTable.GetString(1523028649));

	public static readonly IndexedEntry Entry40x12292 = Register(40, 12292, CategoryCode.cemc, StringTable.GetString(1523028615));

	public static readonly IndexedEntry Entry40x12294 = Register(40, 12294, CategoryCode.cemp, StringTable.GetString(1523027327));

	public static readonly IndexedEntry Entry40x12304 = Register(40, 12304, CategoryCode.cemj, StringTable.GetString(1523027308));

	/// <summary>
	/// Group 50 (0x32) starts here.
	/// </summary>
	public static readonly IndexedEntry Entry50x10 = Register(50, 10, CategoryCode.celw, StringTable.GetString(1523027269));

	public static readonly IndexedEntry Entry50x12 = Register(50, 12, CategoryCode.celw, StringTable.GetString(1523027251));

	public static readonly IndexedEntry Entry50x18 = Register(50, 18, CategoryCode.cemc, StringTable.GetString(1523027243));

	public static readonly IndexedEntry Entry50x50 = Register(50, 50, CategoryCode.celx, StringTable.GetString(1523027201));

	public static readonly IndexedEntry Entry50x51 = Register(50, 51, CategoryCode.cemm, StringTable.GetString(1523027451));

	public static readonly IndexedEntry Entry50x52 = Register(50, 52, CategoryCode.celx, StringTable.GetString(1523027421));

	public static readonly IndexedEntry Entry50x53 = Register(50, 53, CategoryCode.cemm, StringTable.GetString(1523027403));

	public static readonly IndexedEntry Entry50x4096 = Register(50, 4096, CategoryCode.celx, StringTable.GetString(1523027361));

	public static readonly IndexedEntry Entry50x4097 = Register(50, 4097, CategoryCode.cemm, StringTable.GetString(1523027328));

	public static readonly IndexedEntry Entry50x4112 = Register(50, 4112, CategoryCode.celx, StringTable.GetString(1523027043));

	public static readonly IndexedEntry Entry50x4113 = Register(50, 4113, CategoryCode.cemm, StringTable.GetString(1523027011));

	public static readonly IndexedEntry Entry50x4128 = Register(50, 4128, CategoryCode.cemc, StringTable.GetString(1523026979));

	public static readonly IndexedEntry Entry50x4129 = Register(50, 4129, CategoryCode.celt, StringTable.GetString(1523026944));

	public static readonly IndexedEntry Entry50x4144 = Register(50, 4144, CategoryCode.cemc, StringTable.GetString(1523027176));

	public static readonly IndexedEntry Entry50x4146 = Register(50, 4146, CategoryCode.cemg, StringTable.GetString(1523027137));

	public static readonly IndexedEntry Entry50x4147 = Register(50, 4147, CategoryCode.cemc, StringTable.GetString(1523027130));

	public static readonly IndexedEntry Entry50x4160 = Register(50, 4160, CategoryCode.celx, StringTable.GetString(1523027101));

	public static readonly IndexedEntry Entry50x4161 = Register(50, 4161, CategoryCode.cemm, StringTable.GetString(1523027828));

	public static readonly IndexedEntry Entry50x4176 = Register(50, 4176, CategoryCode.celx, StringTable.GetString(1523027823));

	public static readonly IndexedEntry Entry50x4177 = Register(50, 4177, CategoryCode.cemm, StringTable.GetString(1523027779));

	public static readonly IndexedEntry Entry50x4181 = Register(50, 4181, CategoryCode.celw, StringTable.GetString(1523027751));

	public static readonly IndexedEntry Entry50x4192 = Register(50, 4192, CategoryCode.cemc, StringTable.GetString(1523027719));

	public static readonly IndexedEntry Entry50x4196 = Register(50, 4196, CategoryCode.cemj, StringTable.GetString(1523027949));

	public static readonly IndexedEntry Entry50x4208 = Register(50, 4208, CategoryCode.cemc, StringTable.GetString(1523027893));

	/// <summary>
	/// This is the last group 50 entry: 16384 (0x4000), the third registration of that element
	/// number.
	/// </summary>
	public static readonly IndexedEntry Entry50x16384 = Register(50, 16384, CategoryCode.cemd, StringTable.GetString(1523027882));

	/// <summary>
	/// Group 64 (0x40) starts here, with elements 1 through 9 in an unbroken run.
	/// </summary>
	public static readonly IndexedEntry Entry64x1 = Register(64, 1, CategoryCode.celt, StringTable.GetString(1523027841));

	public static readonly IndexedEntry Entry64x2 = Register(64, 2, CategoryCode.celx, StringTable.GetString(1523027552));

	public static readonly IndexedEntry Entry64x3 = Register(64, 3, CategoryCode.cemm, StringTable.GetString(1523027530));

	public static readonly IndexedEntry Entry64x4 = Register(64, 4, CategoryCode.celx, StringTable.GetString(1523027484));

	public static readonly IndexedEntry Entry64x5 = Register(64, 5, CategoryCode.cemm, StringTable.GetString(1523027684));

	public static readonly IndexedEntry Entry64x6 = Register(64, 6, CategoryCode.cemg, StringTable.GetString(1523027660));

	public static readonly IndexedEntry Entry64x7 = Register(64, 7, CategoryCode.cemc, StringTable.GetString(1523027600));

	public static readonly IndexedEntry Entry64x8 = Register(64, 8, CategoryCode.cemj, StringTable.GetString(1523026277));

	public static readonly IndexedEntry Entry64x9 = Register(64, 9, CategoryCode.cemh, StringTable.GetString(1523026242));

	public static readonly IndexedEntry Entry64x16 = Register(64, 16, CategoryCode.cemh, StringTable.GetString(1523026220));

	public static readonly IndexedEntry Entry64x17 = Register(64, 17, CategoryCode.cemh, StringTable.GetString(1523026179));

	public static readonly IndexedEntry Entry64x18 = Register(64, 18, CategoryCode.cemc, StringTable.GetString(1523026411));

	public static readonly IndexedEntry Entry64x32 = Register(64, 32, CategoryCode.celw, StringTable.GetString(1523026374));

	public static readonly IndexedEntry Entry64x256 = Register(64, 256, CategoryCode.cemj, StringTable.GetString(1523026348));

	/// <summary>
	/// 544 is 0x0220.
	/// </summary>
	public static readonly IndexedEntry Entry64x544 = Register(64, 544, CategoryCode.cemj, StringTable.GetString(1523026036));

	public static readonly IndexedEntry Entry64x577 = Register(64, 577, CategoryCode.celt, StringTable.GetString(1523025993));

	public static readonly IndexedEntry Entry64x578 = Register(64, 578, CategoryCode.cemh, StringTable.GetString(1523025960));

	public static readonly IndexedEntry Entry64x579 = Register(64, 579, CategoryCode.cemh, StringTable.GetString(1523025935));

	public static readonly IndexedEntry Entry64x580 = Register(64, 580, CategoryCode.celx, StringTable.GetString(1523026150));

	public static readonly IndexedEntry Entry64x581 = Register(64, 581, CategoryCode.cemm, StringTable.GetString(1523026120));

	public static readonly IndexedEntry Entry64x592 = Register(64, 592, CategoryCode.celx, StringTable.GetString(1523026066));

	public static readonly IndexedEntry Entry64x593 = Register(64, 593, CategoryCode.cemm, StringTable.GetString(1523026810));

	public static readonly IndexedEntry Entry64x594 = Register(64, 594, CategoryCode.celw, StringTable.GetString(1523026754));

	public static readonly IndexedEntry Entry64x595 = Register(64, 595, CategoryCode.cemh, StringTable.GetString(1523026728));

	public static readonly IndexedEntry Entry64x596 = Register(64, 596, CategoryCode.cemc, StringTable.GetString(1523026698));

	public static readonly IndexedEntry Entry64x597 = Register(64, 597, CategoryCode.cemc, StringTable.GetString(1523026911));

	public static readonly IndexedEntry Entry64x608 = Register(64, 608, CategoryCode.cemj, StringTable.GetString(1523026848));

	public static readonly IndexedEntry Entry64x624 = Register(64, 624, CategoryCode.cemj, StringTable.GetString(1523026825));

	public static readonly IndexedEntry Entry64x629 = Register(64, 629, CategoryCode.cemj, StringTable.GetString(1523026512));

	public static readonly IndexedEntry Entry64x640 = Register(64, 640, CategoryCode.ceml, StringTable.GetString(1523026482));

	public static readonly IndexedEntry Entry64x659 = Register(64, 659, CategoryCode.cemj, StringTable.GetString(1523026435));

	public static readonly IndexedEntry Entry64x660 = Register(64, 660, CategoryCode.cely, StringTable.GetString(1523026683));

	public static readonly IndexedEntry Entry64x661 = Register(64, 661, CategoryCode.cemj, StringTable.GetString(1523026664));

	public static readonly IndexedEntry Entry64x662 = Register(64, 662, CategoryCode.cemj, StringTable.GetString(1523026633));

	public static readonly IndexedEntry Entry64x768 = Register(64, 768, CategoryCode.cemp, StringTable.GetString(1523026605));

	public static readonly IndexedEntry Entry64x769 = Register(64, 769, CategoryCode.cemp, StringTable.GetString(1523026573));

	public static readonly IndexedEntry Entry64x770 = Register(64, 770, CategoryCode.cemp, StringTable.GetString(1523025261));

	public static readonly IndexedEntry Entry64x771 = Register(64, 771, CategoryCode.cemp, StringTable.GetString(1523025241));

	public static readonly IndexedEntry Entry64x774 = Register(64, 774, CategoryCode.cely, StringTable.GetString(1523025226));

	public static readonly IndexedEntry Entry64x775 = Register(64, 775, CategoryCode.cely, StringTable.GetString(1523025172));

	public static readonly IndexedEntry Entry64x784 = Register(64, 784, CategoryCode.ceml, StringTable.GetString(1523025399));

	public static readonly IndexedEntry Entry64x786 = Register(64, 786, CategoryCode.cely, StringTable.GetString(1523025366));

	public static readonly IndexedEntry Entry64x788 = Register(64, 788, CategoryCode.cely, StringTable.GetString(1523025347));

	public static readonly IndexedEntry Entry64x790 = Register(64, 790, CategoryCode.cely, StringTable.GetString(1523025336));

	public static readonly IndexedEntry Entry64x792 = Register(64, 792, CategoryCode.celw, StringTable.GetString(1523025323));

	public static readonly IndexedEntry Entry64x800 = Register(64, 800, CategoryCode.cemj, StringTable.GetString(1523025287));

	public static readonly IndexedEntry Entry64x801 = Register(64, 801, CategoryCode.cemj, StringTable.GetString(1523025005));

	public static readonly IndexedEntry Entry64x804 = Register(64, 804, CategoryCode.cemj, StringTable.GetString(1523024973));

	public static readonly IndexedEntry Entry64x816 = Register(64, 816, CategoryCode.cemj, StringTable.GetString(1523024913));

	public static readonly IndexedEntry Entry64x832 = Register(64, 832, CategoryCode.cemj, StringTable.GetString(1523025144));

	/// <summary>
	/// 1024 is 0x0400.
	/// </summary>
	public static readonly IndexedEntry Entry64x1024 = Register(64, 1024, CategoryCode.cemd, StringTable.GetString(1523025112));

	public static readonly IndexedEntry Entry64x1290 = Register(64, 1290, CategoryCode.cemc, StringTable.GetString(1523025065));

	public static readonly IndexedEntry Entry64x1360 = Register(64, 1360, CategoryCode.cemj, StringTable.GetString(1523025033));

	public static readonly IndexedEntry Entry64x1361 = Register(64, 1361, CategoryCode.cemc, StringTable.GetString(1523025761));

	public static readonly IndexedEntry Entry64x1365 = Register(64, 1365, CategoryCode.cemj, StringTable.GetString(1523025755));

	public static readonly IndexedEntry Entry64x1366 = Register(64, 1366, CategoryCode.ceml, StringTable.GetString(1523025700));

	public static readonly IndexedEntry Entry64x1434 = Register(64, 1434, CategoryCode.cemj, StringTable.GetString(1523025666));

	public static readonly IndexedEntry Entry64x1786 = Register(64, 1786, CategoryCode.cemc, StringTable.GetString(1523025900));

	public static readonly IndexedEntry Entry64x1818 = Register(64, 1818, CategoryCode.cemj, StringTable.GetString(1523025861));

	public static readonly IndexedEntry Entry64x1834 = Register(64, 1834, CategoryCode.cely, StringTable.GetString(1523025835));

	public static readonly IndexedEntry Entry64x1850 = Register(64, 1850, CategoryCode.cely, StringTable.GetString(1523025533));

	public static readonly IndexedEntry Entry64x1866 = Register(64, 1866, CategoryCode.cely, StringTable.GetString(1523025479));

	public static readonly IndexedEntry Entry64x2264 = Register(64, 2264, CategoryCode.cemj, StringTable.GetString(1523025449));

	public static readonly IndexedEntry Entry64x2266 = Register(64, 2266, CategoryCode.cemj, StringTable.GetString(1523025420));

	public static readonly IndexedEntry Entry64x2282 = Register(64, 2282, CategoryCode.cemj, StringTable.GetString(1523025617));

	public static readonly IndexedEntry Entry64x4097 = Register(64, 4097, CategoryCode.cemh, StringTable.GetString(1523025599));

	public static readonly IndexedEntry Entry64x4098 = Register(64, 4098, CategoryCode.cemc, StringTable.GetString(1523025554));

	public static readonly IndexedEntry Entry64x4099 = Register(64, 4099, CategoryCode.cemh, StringTable.GetString(1523024229));

	public static readonly IndexedEntry Entry64x4100 = Register(64, 4100, CategoryCode.cemc, StringTable.GetString(1523024198));

	public static readonly IndexedEntry Entry64x4101 = Register(64, 4101, CategoryCode.cemc, StringTable.GetString(1523024173));

	public static readonly IndexedEntry Entry64x4102 = Register(64, 4102, CategoryCode.cemh, StringTable.GetString(1523024142));

	public static readonly IndexedEntry Entry64x4103 = Register(64, 4103, CategoryCode.cemh, StringTable.GetString(1523024340));

	public static readonly IndexedEntry Entry64x4104 = Register(64, 4104, CategoryCode.cemc, StringTable.GetString(1523024306));

	public static readonly IndexedEntry Entry64x4105 = Register(64, 4105, CategoryCode.cemh, StringTable.GetString(1523024279));

	public static readonly IndexedEntry Entry64x4112 = Register(64, 4112, CategoryCode.cemg, StringTable.GetString(1523024270));

	public static readonly IndexedEntry Entry64x5120 = Register(64, 5120, CategoryCode.cemd, StringTable.GetString(1523023964));

	public static readonly IndexedEntry Entry64x8193 = Register(64, 8193, CategoryCode.cemc, StringTable.GetString(1523023929));

	public static readonly IndexedEntry Entry64x8196 = Register(64, 8196, CategoryCode.celx, StringTable.GetString(1523023884));

	public static readonly IndexedEntry Entry64x8197 = Register(64, 8197, CategoryCode.cemm, StringTable.GetString(1523024080));

	public static readonly IndexedEntry Entry64x8198 = Register(64, 8198, CategoryCode.cemh, StringTable.GetString(1523024036));

	public static readonly IndexedEntry Entry64x8199 = Register(64, 8199, CategoryCode.cemh, StringTable.GetString(1523024762));

	public static readonly IndexedEntry Entry64x8200 = Register(64, 8200, CategoryCode.cemg, StringTable.GetString(1523024696));

	public static readonly IndexedEntry Entry64x8201 = Register(64, 8201, CategoryCode.cemh, StringTable.GetString(1523024657));

	public static readonly IndexedEntry Entry64x8208 = Register(64, 8208, CategoryCode.cemh, StringTable.GetString(1523024886));

	public static readonly IndexedEntry Entry64x8214 = Register(64, 8214, CategoryCode.cemc, StringTable.GetString(1523024848));

	public static readonly IndexedEntry Entry64x8215 = Register(64, 8215, CategoryCode.cemc, StringTable.GetString(1523024812));

	public static readonly IndexedEntry Entry64x9216 = Register(64, 9216, CategoryCode.cemd, StringTable.GetString(1523024504));

	public static readonly IndexedEntry Entry64x12289 = Register(64, 12289, CategoryCode.cemc, StringTable.GetString(1523024449));

	/// <summary>
	/// 33538 is 0x8302, the first element in this file above 32767. It fits because Register's
	/// parameters are ushort, whose range reaches 65535, whereas a short would stop at 32767.
	/// </summary>
	public static readonly IndexedEntry Entry64x33538 = Register(64, 33538, CategoryCode.cely, StringTable.GetString(1523024388));

	/// <summary>
	/// 40976 is 0xA010. Group 64 continues through the 0xA0xx to 0xA7xx ranges; for example, 42800
	/// is 0xA730.
	/// </summary>
	public static readonly IndexedEntry Entry64x40976 = Register(64, 40976, CategoryCode.celw, StringTable.GetString(1523024633));

	public static readonly IndexedEntry Entry64x40999 = Register(64, 40999, CategoryCode.cemc, StringTable.GetString(1523024593));

	public static readonly IndexedEntry Entry64x41008 = Register(64, 41008, CategoryCode.celz, StringTable.GetString(1523024564));

	public static readonly IndexedEntry Entry64x41010 = Register(64, 41010, CategoryCode.celz, StringTable.GetString(1523024555));

	public static readonly IndexedEntry Entry64x41024 = Register(64, 41024, CategoryCode.celw, StringTable.GetString(1523024527));

	public static readonly IndexedEntry Entry64x41027 = Register(64, 41027, CategoryCode.cemj, StringTable.GetString(1523039614));

	public static readonly IndexedEntry Entry64x41040 = Register(64, 41040, CategoryCode.celw, StringTable.GetString(1523039577));

	public static readonly IndexedEntry Entry64x41075 = Register(64, 41075, CategoryCode.cemj, StringTable.GetString(1523039549));

	public static readonly IndexedEntry Entry64x41077 = Register(64, 41077, CategoryCode.cemg, StringTable.GetString(1523039519));

	public static readonly IndexedEntry Entry64x41096 = Register(64, 41096, CategoryCode.cemj, StringTable.GetString(1523039741));

	public static readonly IndexedEntry Entry64x41136 = Register(64, 41136, CategoryCode.cemp, StringTable.GetString(1523039691));

	public static readonly IndexedEntry Entry64x41248 = Register(64, 41248, CategoryCode.celz, StringTable.GetString(1523039636));

	public static readonly IndexedEntry Entry64x41249 = Register(64, 41249, CategoryCode.celx, StringTable.GetString(1523039621));

	public static readonly IndexedEntry Entry64x41250 = Register(64, 41250, CategoryCode.cemm, StringTable.GetString(1523039630));

	public static readonly IndexedEntry Entry64x41251 = Register(64, 41251, CategoryCode.cemg, StringTable.GetString(1523039347));

	public static readonly IndexedEntry Entry64x41252 = Register(64, 41252, CategoryCode.cemn, StringTable.GetString(1523039341));

	public static readonly IndexedEntry Entry64x41264 = Register(64, 41264, CategoryCode.celw, StringTable.GetString(1523039319));

	public static readonly IndexedEntry Entry64x41266 = Register(64, 41266, CategoryCode.cemo, StringTable.GetString(1523039305));

	public static readonly IndexedEntry Entry64x41270 = Register(64, 41270, CategoryCode.cemp, StringTable.GetString(1523039275));

	public static readonly IndexedEntry Entry64x41272 = Register(64, 41272, CategoryCode.cely, StringTable.GetString(1523039240));

	public static readonly IndexedEntry Entry64x41274 = Register(64, 41274, CategoryCode.celz, StringTable.GetString(1523039470));

	public static readonly IndexedEntry Entry64x41312 = Register(64, 41312, CategoryCode.cemq, StringTable.GetString(1523039424));

	public static readonly IndexedEntry Entry64x41320 = Register(64, 41320, CategoryCode.cemj, StringTable.GetString(1523039411));

	public static readonly IndexedEntry Entry64x41344 = Register(64, 41344, CategoryCode.cemp, StringTable.GetString(1523039383));

	public static readonly IndexedEntry Entry64x41365 = Register(64, 41365, CategoryCode.cemj, StringTable.GetString(1523040117));

	public static readonly IndexedEntry Entry64x41728 = Register(64, 41728, CategoryCode.cemj, StringTable.GetString(1523040104));

	public static readonly IndexedEntry Entry64x41738 = Register(64, 41738, CategoryCode.cely, StringTable.GetString(1523040078));

	public static readonly IndexedEntry Entry64x41824 = Register(64, 41824, CategoryCode.cemj, StringTable.GetString(1523040058));

	public static readonly IndexedEntry Entry64x41840 = Register(64, 41840, CategoryCode.cemj, StringTable.GetString(1523040001));

	public static readonly IndexedEntry Entry64x41842 = Register(64, 41842, CategoryCode.cemj, StringTable.GetString(1523040227));

	public static readonly IndexedEntry Entry64x41845 = Register(64, 41845, CategoryCode.cemj, StringTable.GetString(1523040203));

	public static readonly IndexedEntry Entry64x41861 = Register(64, 41861, CategoryCode.cemj, StringTable.GetString(1523040135));

	public static readonly IndexedEntry Entry64x42129 = Register(64, 42129, CategoryCode.celw, StringTable.GetString(1523039855));

	public static readonly IndexedEntry Entry64x42130 = Register(64, 42130, CategoryCode.cemc, StringTable.GetString(1523039813));

	public static readonly IndexedEntry Entry64x42131 = Register(64, 42131, CategoryCode.celw, StringTable.GetString(1523039783));

	public static readonly IndexedEntry Entry64x42244 = Register(64, 42244, CategoryCode.cemj, StringTable.GetString(1523039775));

	public static readonly IndexedEntry Entry64x42277 = Register(64, 42277, CategoryCode.cemj, StringTable.GetString(1523039999));

	public static readonly IndexedEntry Entry64x42800 = Register(64, 42800, CategoryCode.cemj, StringTable.GetString(1523039960));

	/// <summary>
	/// 45088 is 0xB020.
	/// </summary>
	public static readonly IndexedEntry Entry64x45088 = Register(64, 45088, CategoryCode.cemj, StringTable.GetString(1523039921));

	/// <summary>
	/// 56064 is 0xDB00. The entries from here to 56179 (0xDB73) close group 64.
	/// </summary>
	public static readonly IndexedEntry Entry64x56064 = Register(64, 56064, CategoryCode.celw, StringTable.GetString(1523039890));

	public static readonly IndexedEntry Entry64x56070 = Register(64, 56070, CategoryCode.celz, StringTable.GetString(1523038580));

	public static readonly IndexedEntry Entry64x56071 = Register(64, 56071, CategoryCode.celz, StringTable.GetString(1523038573));

	public static readonly IndexedEntry Entry64x56075 = Register(64, 56075, CategoryCode.celw, StringTable.GetString(1523038528));

	public static readonly IndexedEntry Entry64x56076 = Register(64, 56076, CategoryCode.cemn, StringTable.GetString(1523038502));

	public static readonly IndexedEntry Entry64x56077 = Register(64, 56077, CategoryCode.cemn, StringTable.GetString(1523038472));

	public static readonly IndexedEntry Entry64x56179 = Register(64, 56179, CategoryCode.cemo, StringTable.GetString(1523038679));

	/// <summary>
	/// Group 84 (0x54) starts here.
	/// </summary>
	public static readonly IndexedEntry Entry84x17 = Register(84, 17, CategoryCode.cemp, StringTable.GetString(1523038654));

	public static readonly IndexedEntry Entry84x18 = Register(84, 18, CategoryCode.cemj, StringTable.GetString(1523038623));

	public static readonly IndexedEntry Entry84x19 = Register(84, 19, CategoryCode.cemj, StringTable.GetString(1523038310));

	public static readonly IndexedEntry Entry84x20 = Register(84, 20, CategoryCode.cely, StringTable.GetString(1523038275));

	public static readonly IndexedEntry Entry84x21 = Register(84, 21, CategoryCode.cely, StringTable.GetString(1523038243));

	public static readonly IndexedEntry Entry84x22 = Register(84, 22, CategoryCode.cemj, StringTable.GetString(1523038211));

	public static readonly IndexedEntry Entry84x23 = Register(84, 23, CategoryCode.cemb, StringTable.GetString(1523038416));

	public static readonly IndexedEntry Entry84x24 = Register(84, 24, CategoryCode.cemh, StringTable.GetString(1523038390));

	public static readonly IndexedEntry Entry84x32 = Register(84, 32, CategoryCode.cemp, StringTable.GetString(1523038377));

	public static readonly IndexedEntry Entry84x33 = Register(84, 33, CategoryCode.cemp, StringTable.GetString(1523038343));

	public static readonly IndexedEntry Entry84x34 = Register(84, 34, CategoryCode.cemj, StringTable.GetString(1523039097));

	public static readonly IndexedEntry Entry84x48 = Register(84, 48, CategoryCode.cemp, StringTable.GetString(1523039045));

	public static readonly IndexedEntry Entry84x49 = Register(84, 49, CategoryCode.cemp, StringTable.GetString(1523039030));

	public static readonly IndexedEntry Entry84x50 = Register(84, 50, CategoryCode.cemj, StringTable.GetString(1523039023));

	public static readonly IndexedEntry Entry84x51 = Register(84, 51, CategoryCode.cemp, StringTable.GetString(1523038990));

	public static readonly IndexedEntry Entry84x54 = Register(84, 54, CategoryCode.cemb, StringTable.GetString(1523039214));

	public static readonly IndexedEntry Entry84x56 = Register(84, 56, CategoryCode.cemb, StringTable.GetString(1523039192));

	public static readonly IndexedEntry Entry84x57 = Register(84, 57, CategoryCode.celw, StringTable.GetString(1523039165));

	public static readonly IndexedEntry Entry84x80 = Register(84, 80, CategoryCode.cemp, StringTable.GetString(1523039125));

	public static readonly IndexedEntry Entry84x81 = Register(84, 81, CategoryCode.cemp, StringTable.GetString(1523039107));

	public static readonly IndexedEntry Entry84x82 = Register(84, 82, CategoryCode.cemj, StringTable.GetString(1523038821));

	public static readonly IndexedEntry Entry84x83 = Register(84, 83, CategoryCode.cemp, StringTable.GetString(1523038785));

	public static readonly IndexedEntry Entry84x96 = Register(84, 96, CategoryCode.cemp, StringTable.GetString(1523038754));

	public static readonly IndexedEntry Entry84x97 = Register(84, 97, CategoryCode.cemp, StringTable.GetString(1523038724));

	public static readonly IndexedEntry Entry84x98 = Register(84, 98, CategoryCode.cemj, StringTable.GetString(1523038970));

	public static readonly IndexedEntry Entry84x99 = Register(84, 99, CategoryCode.cemj, StringTable.GetString(1523038917));

	public static readonly IndexedEntry Entry84x112 = Register(84, 112, CategoryCode.cemp, StringTable.GetString(1523038885));

	public static readonly IndexedEntry Entry84x113 = Register(84, 113, CategoryCode.cemp, StringTable.GetString(1523038866));

	public static readonly IndexedEntry Entry84x114 = Register(84, 114, CategoryCode.cemj, StringTable.GetString(1523037559));

	public static readonly IndexedEntry Entry84x115 = Register(84, 115, CategoryCode.cely, StringTable.GetString(1523037522));

	public static readonly IndexedEntry Entry84x128 = Register(84, 128, CategoryCode.cemp, StringTable.GetString(1523037513));

	public static readonly IndexedEntry Entry84x129 = Register(84, 129, CategoryCode.cemp, StringTable.GetString(1523037498));

	public static readonly IndexedEntry Entry84x144 = Register(84, 144, CategoryCode.cemp, StringTable.GetString(1523037459));

	public static readonly IndexedEntry Entry84x256 = Register(84, 256, CategoryCode.cemp, StringTable.GetString(1523037685));

	public static readonly IndexedEntry Entry84x257 = Register(84, 257, CategoryCode.cemp, StringTable.GetString(1523037677));

	public static readonly IndexedEntry Entry84x512 = Register(84, 512, CategoryCode.cely, StringTable.GetString(1523037633));

	public static readonly IndexedEntry Entry84x514 = Register(84, 514, CategoryCode.celw, StringTable.GetString(1523037619));

	public static readonly IndexedEntry Entry84x528 = Register(84, 528, CategoryCode.cemb, StringTable.GetString(1523037585));

	public static readonly IndexedEntry Entry84x529 = Register(84, 529, CategoryCode.cemp, StringTable.GetString(1523037580));

	public static readonly IndexedEntry Entry84x544 = Register(84, 544, CategoryCode.cemj, StringTable.GetString(1523037294));

	public static readonly IndexedEntry Entry84x546 = Register(84, 546, CategoryCode.cemj, StringTable.GetString(1523037249));

	public static readonly IndexedEntry Entry84x768 = Register(84, 768, CategoryCode.cemj, StringTable.GetString(1523037219));

	public static readonly IndexedEntry Entry84x770 = Register(84, 770, CategoryCode.cemj, StringTable.GetString(1523037186));

	public static readonly IndexedEntry Entry84x772 = Register(84, 772, CategoryCode.cemj, StringTable.GetString(1523037397));

	public static readonly IndexedEntry Entry84x774 = Register(84, 774, CategoryCode.cemj, StringTable.GetString(1523037373));

	public static readonly IndexedEntry Entry84x776 = Register(84, 776, CategoryCode.cemp, StringTable.GetString(1523037341));

	public static readonly IndexedEntry Entry84x1024 = Register(84, 1024, CategoryCode.cemh, StringTable.GetString(1523038070));

	public static readonly IndexedEntry Entry84x1040 = Register(84, 1040, CategoryCode.cemj, StringTable.GetString(1523038055));

	public static readonly IndexedEntry Entry84x1042 = Register(84, 1042, CategoryCode.cemj, StringTable.GetString(1523038031));

	public static readonly IndexedEntry Entry84x1044 = Register(84, 1044, CategoryCode.cemj, StringTable.GetString(1523037982));

	public static readonly IndexedEntry Entry84x1280 = Register(84, 1280, CategoryCode.celw, StringTable.GetString(1523038190));

	/// <summary>
	/// 4096 (0x1000) under group 84, the fifth group in this file with that element number.
	/// </summary>
	public static readonly IndexedEntry Entry84x4096 = Register(84, 4096, CategoryCode.celw, StringTable.GetString(1523038152));

	public static readonly IndexedEntry Entry84x4097 = Register(84, 4097, CategoryCode.celw, StringTable.GetString(1523038138));

	public static readonly IndexedEntry Entry84x4098 = Register(84, 4098, CategoryCode.celw, StringTable.GetString(1523038126));

	public static readonly IndexedEntry Entry84x4100 = Register(84, 4100, CategoryCode.celw, StringTable.GetString(1523038106));

	public static readonly IndexedEntry Entry84x4352 = Register(84, 4352, CategoryCode.celw, StringTable.GetString(1523037820));

	public static readonly IndexedEntry Entry84x4353 = Register(84, 4353, CategoryCode.cemc, StringTable.GetString(1523037788));

	public static readonly IndexedEntry Entry84x4354 = Register(84, 4354, CategoryCode.celw, StringTable.GetString(1523037752));

	public static readonly IndexedEntry Entry84x4355 = Register(84, 4355, CategoryCode.cemc, StringTable.GetString(1523037713));

	public static readonly IndexedEntry Entry84x4356 = Register(84, 4356, CategoryCode.cemc, StringTable.GetString(1523037941));

	public static readonly IndexedEntry Entry84x4357 = Register(84, 4357, CategoryCode.cemc, StringTable.GetString(1523037907));

	public static readonly IndexedEntry Entry84x4608 = Register(84, 4608, CategoryCode.cely, StringTable.GetString(1523037875));

	public static readonly IndexedEntry Entry84x4609 = Register(84, 4609, CategoryCode.cemb, StringTable.GetString(1523037864));

	public static readonly IndexedEntry Entry84x4610 = Register(84, 4610, CategoryCode.cemb, StringTable.GetString(1523037851));

	public static readonly IndexedEntry Entry84x4611 = Register(84, 4611, CategoryCode.cely, StringTable.GetString(1523036529));

	public static readonly IndexedEntry Entry84x4624 = Register(84, 4624, CategoryCode.cely, StringTable.GetString(1523036501));

	public static readonly IndexedEntry Entry84x4640 = Register(84, 4640, CategoryCode.celw, StringTable.GetString(1523036490));

	public static readonly IndexedEntry Entry84x4864 = Register(84, 4864, CategoryCode.cely, StringTable.GetString(1523036462));

	public static readonly IndexedEntry Entry84x4880 = Register(84, 4880, CategoryCode.cemb, StringTable.GetString(1523036419));

	public static readonly IndexedEntry Entry84x4881 = Register(84, 4881, CategoryCode.cemb, StringTable.GetString(1523036628));

	public static readonly IndexedEntry Entry84x4896 = Register(84, 4896, CategoryCode.cely, StringTable.GetString(1523036593));

	public static readonly IndexedEntry Entry84x4897 = Register(84, 4897, CategoryCode.cely, StringTable.GetString(1523036566));

	public static readonly IndexedEntry Entry84x4898 = Register(84, 4898, CategoryCode.cely, StringTable.GetString(1523036547));

	public static readonly IndexedEntry Entry84x4899 = Register(84, 4899, CategoryCode.cely, StringTable.GetString(1523036257));

	public static readonly IndexedEntry Entry84x4900 = Register(84, 4900, CategoryCode.cely, StringTable.GetString(1523036231));

	public static readonly IndexedEntry Entry84x4912 = Register(84, 4912, CategoryCode.cemp, StringTable.GetString(1523036220));

	public static readonly IndexedEntry Entry84x5120 = Register(84, 5120, CategoryCode.celw, StringTable.GetString(1523036206));

	public static readonly IndexedEntry Entry84x5121 = Register(84, 5121, CategoryCode.celw, StringTable.GetString(1523036164));

	/// <summary>
	/// Group 8240 is 0x2030. It has two entries, elements 16 and 32 (0x10 and 0x20).
	/// </summary>
	public static readonly IndexedEntry Entry8240x16 = Register(8240, 16, CategoryCode.cemp, StringTable.GetString(1523036388));

	public static readonly IndexedEntry Entry8240x32 = Register(8240, 32, CategoryCode.cemc, StringTable.GetString(1523036382));

	/// <summary>
	/// Group 8272 is 0x2050, with elements 16, 32 and 1280 (0x0500).
	/// </summary>
	public static readonly IndexedEntry Entry8272x16 = Register(8272, 16, CategoryCode.cemj, StringTable.GetString(1523036360));

	public static readonly IndexedEntry Entry8272x32 = Register(8272, 32, CategoryCode.celw, StringTable.GetString(1523036328));

	public static readonly IndexedEntry Entry8272x1280 = Register(8272, 1280, CategoryCode.cemj, StringTable.GetString(1523036303));

	/// <summary>
	/// Group 12290 is 0x3002.
	/// </summary>
	public static readonly IndexedEntry Entry12290x2 = Register(12290, 2, CategoryCode.cemh, StringTable.GetString(1523037008));

	public static readonly IndexedEntry Entry12290x3 = Register(12290, 3, CategoryCode.cemc, StringTable.GetString(1523037007));

	public static readonly IndexedEntry Entry12290x4 = Register(12290, 4, CategoryCode.ceml, StringTable.GetString(1523036987));

	public static readonly IndexedEntry Entry12290x10 = Register(12290, 10, CategoryCode.celw, StringTable.GetString(1523036956));

	public static readonly IndexedEntry Entry12290x12 = Register(12290, 12, CategoryCode.celw, StringTable.GetString(1523037171));

	public static readonly IndexedEntry Entry12290x13 = Register(12290, 13, CategoryCode.cely, StringTable.GetString(1523037166));

	public static readonly IndexedEntry Entry12290x14 = Register(12290, 14, CategoryCode.cely, StringTable.GetString(1523037111));

	public static readonly IndexedEntry Entry12290x16 = Register(12290, 16, CategoryCode.cely, StringTable.GetString(1523037078));

	public static readonly IndexedEntry Entry12290x17 = Register(12290, 17, CategoryCode.cely, StringTable.GetString(1523037067));

	public static readonly IndexedEntry Entry12290x18 = Register(12290, 18, CategoryCode.cely, StringTable.GetString(1523036779));

	public static readonly IndexedEntry Entry12290x32 = Register(12290, 32, CategoryCode.cemh, StringTable.GetString(1523036739));

	public static readonly IndexedEntry Entry12290x34 = Register(12290, 34, CategoryCode.cely, StringTable.GetString(1523036710));

	public static readonly IndexedEntry Entry12290x36 = Register(12290, 36, CategoryCode.cely, StringTable.GetString(1523036698));

	public static readonly IndexedEntry Entry12290x38 = Register(12290, 38, CategoryCode.cely, StringTable.GetString(1523036926));

	public static readonly IndexedEntry Entry12290x40 = Register(12290, 40, CategoryCode.cely, StringTable.GetString(1523036907));

	public static readonly IndexedEntry Entry12290x41 = Register(12290, 41, CategoryCode.cemb, StringTable.GetString(1523036861));

	public static readonly IndexedEntry Entry12290x48 = Register(12290, 48, CategoryCode.cemj, StringTable.GetString(1523036843));

	public static readonly IndexedEntry Entry12290x50 = Register(12290, 50, CategoryCode.cely, StringTable.GetString(1523036803));

	public static readonly IndexedEntry Entry12290x52 = Register(12290, 52, CategoryCode.cely, StringTable.GetString(1523035515));

	public static readonly IndexedEntry Entry12290x64 = Register(12290, 64, CategoryCode.cemj, StringTable.GetString(1523035474));

	public static readonly IndexedEntry Entry12290x65 = Register(12290, 65, CategoryCode.celw, StringTable.GetString(1523035447));

	public static readonly IndexedEntry Entry12290x66 = Register(12290, 66, CategoryCode.cely, StringTable.GetString(1523035433));

	/// <summary>
	/// Group 12292 is 0x3004. After element 1, its elements step by 2 from 2 up to 20, then resume
	/// at 64.
	/// </summary>
	public static readonly IndexedEntry Entry12292x1 = Register(12292, 1, CategoryCode.celw, StringTable.GetString(1523035392));

	public static readonly IndexedEntry Entry12292x2 = Register(12292, 2, CategoryCode.celw, StringTable.GetString(1523035633));

	public static readonly IndexedEntry Entry12292x4 = Register(12292, 4, CategoryCode.celw, StringTable.GetString(1523035616));

	public static readonly IndexedEntry Entry12292x6 = Register(12292, 6, CategoryCode.cemc, StringTable.GetString(1523035600));

	public static readonly IndexedEntry Entry12292x8 = Register(12292, 8, CategoryCode.cely, StringTable.GetString(1523035597));

	public static readonly IndexedEntry Entry12292x10 = Register(12292, 10, CategoryCode.celw, StringTable.GetString(1523035559));

	public static readonly IndexedEntry Entry12292x12 = Register(12292, 12, CategoryCode.cely, StringTable.GetString(1523035545));

	public static readonly IndexedEntry Entry12292x14 = Register(12292, 14, CategoryCode.cely, StringTable.GetString(1523035262));

	public static readonly IndexedEntry Entry12292x16 = Register(12292, 16, CategoryCode.cemj, StringTable.GetString(1523035222));

	public static readonly IndexedEntry Entry12292x18 = Register(12292, 18, CategoryCode.cely, StringTable.GetString(1523035211));

	public static readonly IndexedEntry Entry12292x20 = Register(12292, 20, CategoryCode.celw, StringTable.GetString(1523035194));

	public static readonly IndexedEntry Entry12292x64 = Register(12292, 64, CategoryCode.cely, StringTable.GetString(1523035136));

	public static readonly IndexedEntry Entry12292x66 = Register(12292, 66, CategoryCode.cely, StringTable.GetString(1523035366));

	public static readonly IndexedEntry Entry12292x80 = Register(12292, 80, CategoryCode.cemj, StringTable.GetString(1523035331));

	public static readonly IndexedEntry Entry12292x82 = Register(12292, 82, CategoryCode.cely, StringTable.GetString(1523035324));

	public static readonly IndexedEntry Entry12292x84 = Register(12292, 84, CategoryCode.celw, StringTable.GetString(1523035285));

	public static readonly IndexedEntry Entry12292x86 = Register(12292, 86, CategoryCode.cemb, StringTable.GetString(1523035266));

	public static readonly IndexedEntry Entry12292x88 = Register(12292, 88, CategoryCode.cely, StringTable.GetString(1523036005));

	public static readonly IndexedEntry Entry12292x96 = Register(12292, 96, CategoryCode.cemj, StringTable.GetString(1523036010));

	public static readonly IndexedEntry Entry12292x98 = Register(12292, 98, CategoryCode.celw, StringTable.GetString(1523035956));

	public static readonly IndexedEntry Entry12292x112 = Register(12292, 112, CategoryCode.cely, StringTable.GetString(1523035924));

	public static readonly IndexedEntry Entry12292x114 = Register(12292, 114, CategoryCode.cely, StringTable.GetString(1523035917));

	public static readonly IndexedEntry Entry12292x116 = Register(12292, 116, CategoryCode.cely, StringTable.GetString(1523036154));

	/// <summary>
	/// Group 12298 is 0x300A; 179 is 0x00B3.
	/// </summary>
	public static readonly IndexedEntry Entry12298x179 = Register(12298, 179, CategoryCode.celw, StringTable.GetString(1523036118));

	public static readonly IndexedEntry Entry12298x240 = Register(12298, 240, CategoryCode.cemb, StringTable.GetString(1523036085));

	public static readonly IndexedEntry Entry12298x286 = Register(12298, 286, CategoryCode.cely, StringTable.GetString(1523036066));

	public static readonly IndexedEntry Entry12298x288 = Register(12298, 288, CategoryCode.cely, StringTable.GetString(1523036063));

	public static readonly IndexedEntry Entry12298x290 = Register(12298, 290, CategoryCode.cely, StringTable.GetString(1523035774));

	public static readonly IndexedEntry Entry12298x296 = Register(12298, 296, CategoryCode.cely, StringTable.GetString(1523035730));

	public static readonly IndexedEntry Entry12298x297 = Register(12298, 297, CategoryCode.cely, StringTable.GetString(1523035708));

	public static readonly IndexedEntry Entry12298x298 = Register(12298, 298, CategoryCode.cely, StringTable.GetString(1523035674));

	/// <summary>
	/// Group 12300 is 0x300C.
	/// </summary>
	public static readonly IndexedEntry Entry12300x6 = Register(12300, 6, CategoryCode.cemb, StringTable.GetString(1523035877));

	public static readonly IndexedEntry Entry12300x8 = Register(12300, 8, CategoryCode.cely, StringTable.GetString(1523035864));

	public static readonly IndexedEntry Entry12300x34 = Register(12300, 34, CategoryCode.cemb, StringTable.GetString(1523035809));

	/// <summary>
	/// Group 32736 is 0x7FE0 and element 16 is 0x0010. This is the only group in the file with a
	/// single entry.
	/// </summary>
	public static readonly IndexedEntry Entry32736x16 = Register(32736, 16, CategoryCode.cemf, StringTable.GetString(1523035790));

	/// <summary>
	/// Group 65534 (0xFFFE) is the highest group registered. Its three entries, elements 57344,
	/// 57357 and 57565 (0xE000, 0xE00D, 0xE0DD), are the only ones that pass null as the
	/// descriptor, so code that reads the descriptor of an entry from FindByCode or FindByName must
	/// allow for null.
	/// </summary>
	public static readonly IndexedEntry Entry65534x57344 = Register(65534, 57344, null, StringTable.GetString(1523034489));

	/// <summary>
	/// Passing null compiles because TagDescriptor is a reference or nullable type. Register hands
	/// the value to the IndexedEntry constructor unchanged.
	/// </summary>
	public static readonly IndexedEntry Entry65534x57357 = Register(65534, 57357, null, StringTable.GetString(1523034466));

	public static readonly IndexedEntry Entry65534x57565 = Register(65534, 57565, null, StringTable.GetString(1523034433));

	/// <summary>
	/// The dictionary lives in its own nested static class so that it exists before the first
	/// Register call. Static field initializers of Registry2 run in textual order, so a plain
	/// Entries field declared after the entries would still be null when Entry2x0 is built, and Add
	/// would throw NullReferenceException. Reading EntryTable.Entries makes the runtime initialize
	/// EntryTable first.
	/// </summary>
	private static class EntryTable
	{
		/// <summary>
		/// The dictionary maps the int from IndexedEntry.ToKey to the entry, using the default int
		/// comparer. Register is the only code shown that adds to it, and that happens only during
		/// type initialization; afterwards the shown methods only read it. It is public, but the
		/// enclosing class is private, so it can be reached only from inside Registry2.
		/// </summary>
		public static readonly Dictionary<int, IndexedEntry> Entries = new Dictionary<int, IndexedEntry>();
	}

	/// <summary>
	/// Looks up an entry by its dictionary key. The caller must pass the same int that ToKey
	/// produced for the wanted entry, not a group or element number on its own.
	/// </summary>
	public static IndexedEntry FindByCode(int code)
	{
		// TryGetValue does the hash lookup once and reports a miss instead of throwing
		// KeyNotFoundException, as the indexer would.
		if (!Registry2.EntryTable.Entries.TryGetValue(code, out var value))
		{
			// Any key that was never registered gives null, so callers must check the result
			// before using it.
			return null;
		}
		return value;
	}

	/// <summary>
	/// Finds the first entry whose Label equals name by walking every registered entry, so each
	/// call costs time in proportion to the table size; no index by label exists. If two entries
	/// share a label, which one is returned depends on Dictionary's enumeration order, which its
	/// contract does not specify.
	/// </summary>
	public static IndexedEntry FindByName(string name)
	{
		// The values collection's enumerator is used through the IEnumerator<IndexedEntry>
		// interface, which is why it is disposed explicitly below.
		IEnumerator<IndexedEntry> enumerator = Registry2.EntryTable.Entries.Values.GetEnumerator();
		// The try/finally ensures the enumerator is disposed both on an early return with a match
		// and when the loop ends without one.
		try
		{
			while (enumerator.MoveNext())
			{
				IndexedEntry current = enumerator.Current;
				// Equals is called on the entry's Label with name as the argument, so matching
				// follows Label's own Equals. For a string, that is an exact, case-sensitive,
				// ordinal comparison, and a null name matches nothing.
				if (current.Label.Equals(name))
				{
					// The first match ends the scan at once; entries after it are not examined.
					return current;
				}
			}
		}
		finally
		{
			// Dispose runs whether the loop found a match, ran out of entries or ended with an
			// exception; the null test only guards that call.
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		// Reached only after every entry has been compared without a match; an empty table also
		// lands here.
		return null;
	}

	/// <summary>
	/// Creates one entry, records it in EntryTable.Entries, and returns it so the calling field
	/// holds the same instance. group and element are ushort, so every literal passed here must lie
	/// between 0 and 65535. descriptor may be null, as the three group 65534 entries show.
	/// </summary>
	private static IndexedEntry Register(ushort group, ushort element, TagDescriptor descriptor, string label)
	{
		// All four arguments go straight to the constructor; Register itself checks none of them.
		IndexedEntry entry = new IndexedEntry(group, element, descriptor, label);
		// ToKey is called on the finished entry, so the key comes from what the constructor
		// stored. Unlike the indexer, Dictionary.Add throws ArgumentException when the key is
		// already present. Two registrations that map to one key therefore stop type
		// initialization instead of one silently replacing the other.
		Registry2.EntryTable.Entries.Add(entry.ToKey(), entry);
		// Returning the stored instance keeps each field and the table entry it came from as one
		// object.
		return entry;
	}
}
