/// <summary>
/// Bit flags: Set01 to Set20 each own one bit, from 0x1 up to 0x80000, and combine with |, e.g.
/// Set01 | Set03 = 0x5.
/// </summary>
[global::System.Flags]
internal enum FieldFlags
{
	/// <summary>
	/// HasFlag(Default) is true for every value, so test for no flags with == Default.
	/// </summary>
	Default = 0,
	Set01 = 0x1,
	Set02 = 0x2,
	Set03 = 0x4,
	Set04 = 0x8,
	Set05 = 0x10,
	Set06 = 0x20,
	Set07 = 0x40,
	Set08 = 0x80,
	Set09 = 0x100,
	Set10 = 0x200,
	Set11 = 0x400,
	Set12 = 0x800,
	Set13 = 0x1000,
	Set14 = 0x2000,
	Set15 = 0x4000,
	Set16 = 0x8000,
	Set17 = 0x10000,
	Set18 = 0x20000,
	Set19 = 0x40000,
	Set20 = 0x80000
}
