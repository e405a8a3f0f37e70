/// <summary>
/// Copies ACXiFd from another nF3, and ToString prefixes it with a YFP.O string.
/// </summary>
internal sealed class zFK : nF3
{
	public zFK(nF3 source)
		: base(source.ACXiFd())
	{
	}

	public override string ToString()
	{
		return YFP.O(-746303331) + ACXiFd();
	}
}
