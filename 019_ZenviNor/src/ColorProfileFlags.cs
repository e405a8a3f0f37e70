/*
 * Combinable color-profile flags: EmbeddedProfile is bit 0 and UseWithEmbeddedDataOnly is bit 1,
 * so both together give 3.
 */
using System;

[Flags]
internal enum ColorProfileFlags : uint
{
	EmbeddedProfile = 1u,
	UseWithEmbeddedDataOnly = 2u
}
