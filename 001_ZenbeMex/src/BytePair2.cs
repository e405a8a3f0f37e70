/// <summary>
/// Holds two byte arrays, primary and secondary, stored as given in mutable fields.
/// </summary>
internal sealed class BytePair2
{
	internal byte[] primary;

	internal byte[] secondary;

	internal BytePair2(byte[] primary, byte[] secondary)
	{
		this.primary = primary;
		this.secondary = secondary;
	}
}
