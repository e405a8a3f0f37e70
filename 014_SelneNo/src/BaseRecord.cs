/// <summary>
/// Base for records built either from a font file and a font, or from a context, tag, offset and
/// length. Scale, brush, pen and the CanUpdate flag are only read here; derived types assign them
/// and implement ReadBody.
/// </summary>
internal abstract class BaseRecord : DataBlock4, IUpdatable
{
	protected float scale;

	protected NamedValueCollection brush;

	protected TagCollection pen;

	protected bool enabledFlag;

	internal BaseRecord(FontFile fontFile, TrueTypeFont font)
		: base(fontFile, font)
	{
	}

	internal BaseRecord(LayoutContext context, uint tag, uint offset, uint length)
		: base(context, tag, offset, length)
	{
	}

	public float GetScale()
	{
		return scale;
	}

	public NamedValueCollection GetBrush()
	{
		return brush;
	}

	public TagCollection GetPen()
	{
		return pen;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool CanUpdate()
	{
		return enabledFlag;
	}

	internal abstract void ReadBody(ushort recordType, BigEndianReader5 reader);
}
