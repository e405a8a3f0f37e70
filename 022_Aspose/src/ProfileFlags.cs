/*
 * Bit flags for a profile: EmbeddedProfile is bit 0 and UseWithEmbeddedDataOnly is bit 1, and they
 * combine with bitwise OR.
 */
using System;

/// <summary>
/// With Flags, ToString lists the combined names, so value 3 prints as EmbeddedProfile,
/// UseWithEmbeddedDataOnly.
/// </summary>
[Flags]
enum ProfileFlags : uint
{
	EmbeddedProfile = 0x00000001,
	UseWithEmbeddedDataOnly = 0x00000002,
}
