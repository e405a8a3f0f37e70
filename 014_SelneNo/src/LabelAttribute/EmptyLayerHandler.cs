    /// <summary>
    /// Declares an internal sealed class that has no members or behaviour.
    /// </summary>
    internal sealed class EmptyLayerHandler
    {
    }
