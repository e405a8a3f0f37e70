/// <summary>
/// Maps one long value to another.
/// </summary>
internal interface ILongConverter
{
	long Convert(long value);
}
