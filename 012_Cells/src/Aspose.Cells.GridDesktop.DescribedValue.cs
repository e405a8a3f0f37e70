/// <summary>
/// Text form is a pooled prefix string followed by oxq's result.
/// </summary>
sealed class DescribedValue : DescriptorBase2
{
	public override string ToString()
	{
		return StringPool.Lookup(-188346452) + this.oxq();
	}
}
