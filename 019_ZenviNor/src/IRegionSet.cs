/// <summary>
/// Indexed set of regions. Each index can be queried for its region, encoder state, and whether it
/// is set or empty.
/// </summary>
internal interface IRegionSet
{
    bool Apply(CompactImageWriter writer);
    BoundaryGraphWalker GetRegion(int index);
    EncoderState GetState(int index);
    bool IsSet(int index);
    bool IsEmpty(int index);
    bool HasData();
    TriangleMeshTopology GetTopology();
    CompactImageWriter GetOffset();
}
