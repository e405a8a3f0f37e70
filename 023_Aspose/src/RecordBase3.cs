/// <summary>
/// Abstract base whose subclasses produce their record as a ByteBuffer.
/// </summary>
internal abstract class RecordBase3
{
	public abstract ByteBuffer BuildRecord();

	protected RecordBase3()
	{
	}
}
