/// <summary>
/// Defines <see cref="DefaultStateFactory" />
/// </summary>
internal sealed class DefaultStateFactory : ShapeBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultStateFactory"/> class.
    /// </summary>
    /// <param name="handler">The handler<see cref="ShapeBase.ChangedHandler"/></param>
    public DefaultStateFactory(ShapeBase.ChangedHandler handler) : base(handler)
    {
    }
    /// <summary>
    /// The CreateTransform
    /// </summary>
    /// <returns>The <see cref="Transform2D"/></returns>
    protected override Transform2D CreateTransform()
    {
        return new Transform2D();
    }
}
