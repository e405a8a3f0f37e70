internal interface IFactory
{
    /// <summary>
    /// Produces a SceneNode through a single Clone call.
    /// </summary>
    SceneNode Clone();
}
