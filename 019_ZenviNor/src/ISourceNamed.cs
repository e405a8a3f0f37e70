/// <summary>
/// String matcher that also reports a source name, path and identifier.
/// </summary>
internal interface ISourceNamed : IStringMatcher
{
	string GetSourceName();

	string GetSourcePath();

	string GetSourceId();
}
