/*
 * Describes a font as a sequentially laid-out record for marshalling to unmanaged code. Face and
 * family names are fixed 32-character inline strings, and a size field is filled from the
 * marshalled size.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Field order defines the unmanaged layout, so reordering, adding or removing fields changes the
/// record. CharSet.Auto decides whether the inline strings take one or two bytes per character.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal sealed class FontRecord2
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	internal string FaceName;

	internal short Height;

	internal short Width;

	private short structSize;

	internal short Escapement;

	internal int Orientation;

	internal Position Color;

	internal int LineSpacing;

	internal int Extra;

	internal short Weight;

	internal short Italic;

	internal short Underline;

	internal short StrikeOut;

	internal short CharSet;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	internal string Family;

	internal short Quality;

	internal int Reserved01;

	internal int Reserved02;

	internal int Reserved03;

	internal int Reserved04;

	internal int Reserved05;

	internal int Reserved06;

	internal int Reserved07;

	internal int Reserved08;

	internal int Reserved09;

	internal int Reserved10;

	internal int Reserved11;

	internal int Reserved12;

	internal int Reserved13;

	internal FontRecord2()
	{
		// Marshal.SizeOf reports the unmanaged size, which depends on the character set in use,
		// and the size is stored as a short.
		structSize = (short)Marshal.SizeOf(this);
	}
}
