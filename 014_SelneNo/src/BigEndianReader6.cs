/// <summary>
/// Returns byte j of the array shifted into the int's top eight bits, ignoring d and i.
/// </summary>
internal class BigEndianReader6 : ColorTransformFactory
{
	protected byte[] data;
	public BigEndianReader6(byte[] arr)
	{
		data = arr;
	}
	public override int GetBackgroundColor(int d, int i, int j)
	{
		return data[j] << 24;
	}
}
