/// <summary>
/// Answers whether a feature, named by a string, is supported.
/// </summary>
internal interface IDocumentParser
{
	bool SupportsFeature(string node);
}
