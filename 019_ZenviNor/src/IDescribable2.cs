/// <summary>
/// Supplies a text description of the implementing object.
/// </summary>
internal interface IDescribable2
{
	string GetDescription();
}
