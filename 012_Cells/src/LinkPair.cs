/// <summary>
/// Immutable pair: both values are set once in the constructor and are readonly.
/// </summary>
internal sealed class LinkPair
{
	public readonly BigNumber2 First;
	
	public readonly BigNumber2 Second;

	///<summary>
	///Constructor of <see cref="T:LinkPair"/>
	///</summary>
	public LinkPair(BigNumber2 first, BigNumber2 second)
	{
		this.First = first;
		this.Second = second;
	}
}
