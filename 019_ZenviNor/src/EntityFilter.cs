/*
 * Reduces mesh elements to top-level CAD nodes and composite sources. Nodes owned by a composite
 * are dropped and other element kinds are discarded; the provider's source is the fallback when
 * nothing remains.
 */
using System.Collections.Generic;
internal sealed class EntityFilter : IFilter {
    public IMeshElement[] Filter(IMeshElement[] elements, ISourceProvider sourceProvider) {
        List<IMeshElement> result;
        List<ICadNode> nodes = new List<ICadNode>();
        List<ICompositeSource> composites = new List<ICompositeSource>();
        foreach (IMeshElement element in elements) {
            // An element that implements both interfaces is counted only as a node.
            if ((object)element is ICadNode) {
                nodes.Add((ICadNode)(object)element);
            } else if ((object)element is ICompositeSource) {
                composites.Add((ICompositeSource)(object)element);
            }
        }
        foreach (ICompositeSource composite in composites) {
            foreach (ICadNode child in composite.GetChildren()) {
                // Remove drops one equal entry per call, so a node listed twice in elements keeps
                // one copy.
                nodes.Remove(child);
            }
        }
        {
            result = new List<IMeshElement>();
            result.AddRange((System.Collections.Generic.IEnumerable<IMeshElement>)nodes.ToArray());
            result.AddRange((System.Collections.Generic.IEnumerable<IMeshElement>)composites.ToArray());
            if (result.Count == 0) {
                result.Add((IMeshElement)sourceProvider.GetSource());
            }
            return result.ToArray();
        }
    }
}
