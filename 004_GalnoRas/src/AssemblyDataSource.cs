/*
 * Read-only source of a drawing unit, base X and Y dimensions, a resolution and an auto-correction
 * flag.
 */
using System.Drawing;

internal interface AssemblyDataSource
{
	GraphicsUnit GraphicsUnit { get; }

	float BaseXDimension { get; }

	float BaseYDimension { get; }

	float Resolution { get; }

	bool UseAutoCorrection { get; }
}
