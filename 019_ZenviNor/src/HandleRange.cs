/// <summary>
/// Named uint codes that all have the high bit set, counting up from 0x80000000. No name takes
/// 0x80000009, so Code8 is 0x80000008 and Code9 jumps to 0x8000000A. From Code9 to Code18 each
/// value is therefore the base plus its suffix plus one; for example, Code18 is 0x80000013.
/// </summary>
internal enum HandleRange : uint
{
	Code0 = unchecked((uint)0x80000000),
	Code1 = unchecked((uint)0x80000001),
	Code2 = unchecked((uint)0x80000002),
	Code3 = unchecked((uint)0x80000003),
	Code4 = unchecked((uint)0x80000004),
	Code5 = unchecked((uint)0x80000005),
	Code6 = unchecked((uint)0x80000006),
	Code7 = unchecked((uint)0x80000007),
	Code8 = unchecked((uint)0x80000008),
	Code9 = unchecked((uint)0x8000000A),
	Code10 = unchecked((uint)0x8000000B),
	Code11 = unchecked((uint)0x8000000C),
	Code12 = unchecked((uint)0x8000000D),
	Code13 = unchecked((uint)0x8000000E),
	Code14 = unchecked((uint)0x8000000F),
	Code15 = unchecked((uint)0x80000010),
	Code16 = unchecked((uint)0x80000011),
	Code17 = unchecked((uint)0x80000012),
	Code18 = unchecked((uint)0x80000013)
}
