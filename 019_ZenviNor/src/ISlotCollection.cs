/// <summary>
/// Integer-keyed slots, each yielding render settings and a Change entry.
/// </summary>
interface ISlotCollection {
    System.Collections.Generic.IReadOnlyCollection<int> GetSlotIds();
    IRenderSettings GetSlot(int id);
    Change<IVisitor, VertexDelta, EmptyAccessor> GetSlotEntry(int id);
}
