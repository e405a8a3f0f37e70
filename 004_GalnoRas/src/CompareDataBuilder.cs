internal sealed partial class CompareDataBuilder {
    private readonly IDocumentElementFactory elementFactory;

    private readonly System.Collections.Generic.List<ComparisonResult2> chunks;
    private System.Collections.Generic.List<IRecordSet> recordSets;

    private System.Collections.Generic.List<ChangeElement> fragments;
    private System.Collections.Generic.List<ComparisonOptionsBase> blocks;
    private System.Collections.Generic.List<IMetadataList> markers;
    /// <summary>
    /// Each result list starts out empty, so the getters never return null before BuildAll runs.
    /// The four SetBlocks overloads are chosen by the list's element type, so each call fills a
    /// different field.
    /// </summary>
    internal CompareDataBuilder(
        System.Collections.Generic.List<ComparisonResult2> mixedChunks,
        IDocumentElementFactory differ, GalnoRas.Comparison.Options.CompareOptions comparisonOptions) {
        chunks = mixedChunks;
        elementFactory = differ;
        SetBlocks(new System.Collections.Generic.List<IRecordSet>());
        SetBlocks(new System.Collections.Generic.List<ChangeElement>());
        SetBlocks(new System.Collections.Generic.List<ComparisonOptionsBase>());
        SetBlocks(new System.Collections.Generic.List<IMetadataList>());
    }

    internal System.Collections.Generic.List<IRecordSet> GetRecordSets() {
        return recordSets;
    }

    internal void SetBlocks(System.Collections.Generic.List<IRecordSet> value) {
        recordSets = value;
    }

    internal System.Collections.Generic.List<ChangeElement> GetFragments() {
        return fragments;
    }

    internal void SetBlocks(System.Collections.Generic.List<ChangeElement> value) {
        fragments = value;
    }

    internal System.Collections.Generic.List<ComparisonOptionsBase> GetBlocks() {
        return blocks;
    }

    internal void SetBlocks(System.Collections.Generic.List<ComparisonOptionsBase> value) {
        blocks = value;
    }

    internal System.Collections.Generic.List<IMetadataList> GetMarkers() {
        return markers;
    }

    internal void SetBlocks(System.Collections.Generic.List<IMetadataList> value) {
        markers = value;
    }

    /// <summary>
    /// BuildRecordSets appends its merged record sets to the fragments list. Running it first
    /// places them at the front of that list, ahead of anything added afterwards.
    /// </summary>
    internal void BuildAll() {
        BuildRecordSets();
        BuildFragments();
        BuildBlocks();
        BuildElements();
        BuildMarkers();
    }

    private void BuildRecordSets() {
        // Gathers one paragraph list per chunk, in chunk order, so the merger receives every
        // chunk's input together.
        System.Collections.Generic.List<System.Collections.Generic.List<IRecordSet>>
            list = new System.Collections.Generic.List<System.Collections.Generic.List<IRecordSet>>();
        foreach (ComparisonResult2 chunk in chunks) {
            list.Add(chunk.GetParagraphs());
        }

        {
            AnnotationMerger merger = new AnnotationMerger();
            // The merged result replaces recordSets through the IRecordSet overload. The same
            // merged objects are then also appended to fragments, so they appear in both lists.
            SetBlocks(merger.Merge(list, elementFactory));
            AddFragments<IRecordSet>(GetRecordSets());
        }
    }

    private void BuildMarkers() {
        // Collects one change list per chunk and hands them to MarkerBuilder. The builder's output
        // then replaces the markers list through the IMetadataList overload.
        System.Collections.Generic.List<System.Collections.Generic.List<IMetadataList>>
            list = new System.Collections.Generic.List<System.Collections.Generic.List<IMetadataList>>();
        foreach (ComparisonResult2 chunk in chunks) {
            list.Add(chunk.GetChanges());
        }

        {
            MarkerBuilder builder = new MarkerBuilder();
            SetBlocks(builder.Build(list, elementFactory));
        }
    }

    /// <summary>
    /// Builds one list per chunk that holds only the chunk's elements assignable to T, in their
    /// original order. A chunk with no matches still adds an empty list, so the outer list stays
    /// aligned with chunks. The cast through object lets T be any type, including an interface.
    /// </summary>
    private System.Collections.Generic.List<System.Collections.Generic.List<T>> CollectElements<T>() {
        System.Collections.Generic.List<System.Collections.Generic.List<T>> list =
            new System.Collections.Generic.List<System.Collections.Generic.List<T>>();
        foreach (ComparisonResult2 chunk in chunks) {
            System.Collections.Generic.List<T> items = new System.Collections.Generic.List<T>();
            foreach (ChangeElement element in chunk.GetElements()) {
                if ((object)element is T) {
                    items.Add((T)(object)element);
                }
            }
            list.Add(items);
        }

        return list;
    }

    /// <summary>
    /// Appends to the current fragments list, so that list must already be set by the constructor
    /// or a SetBlocks call. The ChangeElement constraint lets each item be added without a cast.
    /// </summary>
    private void AddFragments<T>(System.Collections.Generic.IEnumerable<T> collection) where T : ChangeElement {
        foreach (T item in collection) {
            GetFragments().Add(item);
        }
    }
}
