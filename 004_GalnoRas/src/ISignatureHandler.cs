using ZenbeMex;

/// <summary>
/// Gets or replaces the ZenbeMex document through a method pair, not a property.
/// </summary>
internal interface ISignatureHandler
{
	Document Document();

	void Document(Document value);
}
