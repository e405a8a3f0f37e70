/// <summary>
/// Abstract holder of an integer value and an offset; subclasses supply the accessors and the
/// buffer filling.
/// </summary>
internal abstract class ValueHolderBase
{
	private int value;

	public abstract int Value();

	public abstract void Value(int value);

	public abstract int Offset();

	public abstract void Offset(int offset);

	public abstract void FillBuffer(byte[] buffer);

	protected ValueHolderBase()
	{
	}
}
