/// <summary>
/// Abstract operation applied to a StreamInflater.
/// </summary>
internal abstract class StreamInflaterHandler
{
	public abstract void Apply(StreamInflater item);
}
