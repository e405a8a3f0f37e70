/// <summary>
/// Sealed serializer that adds only a public parameterless constructor to StringFormatSerializer.
/// </summary>
internal sealed class DefaultBase : StringFormatSerializer
{
	public DefaultBase()
	{
	}
}
