/// <summary>
/// Plain mutable holder. Array fields stay null until assigned, and the bool and byte fields start
/// at false and 0.
/// </summary>
internal sealed class CodecState4
{
	public byte Mode;

	public bool IsInterlaced;

	public bool HasAlpha;

	public ushort[] Codes;

	public ushort[] Lengths;

	public byte[] Symbols;

	public byte BitDepth;

	public bool UseTransparency;

	public byte[] Palette;

	/// <summary>
	/// This is a jagged array, so each row is its own array and rows may differ in length.
	/// </summary>
	public byte[][] Rows;

	public byte Quality;

	public bool[] Flags;

	public byte[] Data;

	public bool[] Mask;
}
