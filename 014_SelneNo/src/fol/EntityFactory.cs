namespace fol
{
    /// <summary>
    /// Creates point entities.
    /// </summary>
    internal sealed class EntityFactory : IHasTransformer
    {
        /// <inheritdoc/>
        public StyledElement GetTransformer()
        {
            // Returns a new point entity on every call. Nothing is cached.
            return new CadPointEntity2();
        }
    }
}
