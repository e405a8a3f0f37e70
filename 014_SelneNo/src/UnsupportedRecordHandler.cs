/// <summary>
/// An empty sealed subclass of SerializableBlock that adds no members or behavior of its own.
/// </summary>
[TagAttribute("This class not in use. Remove this attribute when this class in use.")]
internal sealed class UnsupportedRecordHandler : SerializableBlock
{
}
