/// <summary>
/// Memberless class that carries only the Label attribute.
/// </summary>
[Label]
internal sealed class EmptyMarker26
{
	public EmptyMarker26()
	{
	}
}
