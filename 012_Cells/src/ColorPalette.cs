/*
 * Holds three system colours, resolved once on first use, for control faces, control shadows and
 * window text.
 */
using System.Drawing;

internal sealed class ColorPalette
{
	internal static readonly Color ControlColor = Color.FromKnownColor(KnownColor.Control);
	internal static readonly Color ControlDarkColor = Color.FromKnownColor(KnownColor.ControlDark);
	internal static readonly Color WindowTextColor = SystemColors.WindowText;
}
