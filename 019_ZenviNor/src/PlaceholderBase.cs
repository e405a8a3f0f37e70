/// <summary>
/// Abstract base whose only member creates a BinaryRecord reader.
/// </summary>
[StringValue("This class not in use. Remove this attribute when this class in use.")]
abstract class PlaceholderBase
{
    public abstract BinaryRecord CreateReader();
}
