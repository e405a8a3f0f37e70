/// <summary>
/// Read-only view over one morph target index across all sources; no positions are copied up front.
/// </summary>
internal readonly struct VectorList : System.Collections.Generic.IReadOnlyList<System.Numerics.Vector3>, System.Collections.Generic.IReadOnlyCollection<System.Numerics.Vector3>, System.Collections.Generic.IEnumerable<System.Numerics.Vector3>, System.Collections.IEnumerable
{
    private readonly System.Collections.Generic.IReadOnlyList<MorphTargetSource> morphTargets;
    private readonly int targetIndex;
    public VectorList(System.Collections.Generic.IReadOnlyList<MorphTargetSource> a, int b)
    {
        this.morphTargets = a;
        this.targetIndex = b;
    }
    /// <summary>Gets the element at the specified index in the read-only list.</summary>
    /// <param name="index">The zero-based index of the element to get.</param>
    /// <returns>The element at the specified index in the read-only list.</returns>
    public System.Numerics.Vector3 this[int index]
    {
        get
        {
            ref readonly VectorList local = ref this;
            // Each access calls GetPositionMorph again, so an index out of range fails in the
            // source list, not here.
            return local.morphTargets[index].GetPositionMorph(local.targetIndex);
        }
    }
    /// <summary>Gets the number of elements in the collection.</summary>
    /// <returns>The number of elements in the collection. </returns>
    public int Count
    {
        get
        {
            ref readonly VectorList local = ref this;
            // The length is the number of sources, not the number of targets.
            return local.morphTargets.Count;
        }
    }
}
