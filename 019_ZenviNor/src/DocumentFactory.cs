/// <summary>
/// Builds a new CompositeNode4 on each GetSource call, applies the stored metadata reader to it
/// through IEffectApplier, and returns it.
/// </summary>
internal sealed class DocumentFactory : ISourceProvider
    {
        private readonly IMetadataReader reader;

        public DocumentFactory(IMetadataReader reader)
        {
            this.reader = reader;
        }

        public ICadNode GetSource()
        {
            var node = new CompositeNode4();
            ((IEffectApplier)node).Apply(this.reader);
            return node;
        }
    }
