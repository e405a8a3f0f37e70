/// <summary>
/// Abstract ImageStream whose subclasses must implement the boolean IsPrimary.
/// </summary>
abstract class ResourceNodeBase : ImageStream
{
    public abstract bool IsPrimary();
}
