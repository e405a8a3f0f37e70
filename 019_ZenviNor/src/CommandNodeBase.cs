/// <summary>
/// Base class for resource descriptors bound to a target component.
/// </summary>
internal abstract class CommandNodeBase : IResourceDescriptor
{
    /// <summary>
    /// The target component
    /// </summary>
    private ComponentBase target;

    /// <summary>
    /// Gets the version.
    /// </summary>
    /// <returns>The version.</returns>
    public abstract int GetVersion();

    /// <summary>
    /// Gets the location.
    /// </summary>
    /// <returns>The location.</returns>
    public abstract string GetLocation();

    /// <summary>
    /// Gets the flags.
    /// </summary>
    /// <returns>The flags.</returns>
    public abstract int GetFlags();

    /// <summary>
    /// Verifies the document against a value.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="value">The value.</param>
    /// <returns>True if verified; False - otherwise.</returns>
    public abstract bool Verify(IDrawingDocument document, string value);

    /// <summary>
    /// Gets the target component.
    /// </summary>
    /// <returns>The target component.</returns>
    protected ComponentBase GetTarget()
    {
        return this.target;
    }

    /// <summary>
    /// Assigns the target component.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public virtual void AssignTarget(ComponentBase newValue)
    {
        // Virtual so subclasses can react when the target changes; null is accepted.
        this.target = newValue;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is read-only.
    /// </summary>
    /// <returns>Always false.</returns>
    public virtual bool IsReadOnly()
    {
        // Subclasses must override to report read-only.
        return false;
    }
}
