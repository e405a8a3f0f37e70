/// <summary>
/// Unsigned 32-bit platform signature values, with Unknown mapped to zero.
/// </summary>
enum PlatformSignature : uint
{
	Macintosh = 0x41_50_50_4C,
	Microsoft = 0x4D_53_46_54,
	Solaris = 0x53_55_4E_57,
	Sgi = 0x53_47_49_20,
	Taligent = 0x54_47_4E_54,
	Unknown = 0x0,
}
