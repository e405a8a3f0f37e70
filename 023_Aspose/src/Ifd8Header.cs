/// <summary>
/// Array value of 64-bit unsigned integers that reports the TIFF IFD8 field type.
/// </summary>
internal sealed class Ifd8Header : UInt64ArrayValue
{
	public Ifd8Header(ushort id) : base(id) { }
	public Ifd8Header(FieldKind2 id) : base((ushort)id) { }

	public override TiffFieldType GetFieldType()
	{
		return TiffFieldType.IFD8;
	}
}
