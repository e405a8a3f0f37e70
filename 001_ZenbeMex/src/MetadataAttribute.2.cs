/// <summary>
/// Attribute whose constructor takes a uls value but stores nothing.
/// </summary>
internal sealed class MetadataAttribute : System.Attribute
{
	public MetadataAttribute(uls value)
	{ }
}
