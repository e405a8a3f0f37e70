/// <summary>
/// Indexed access to entries and encoder states, with a HasEntry check, a selector setter that
/// reports success, and topology.
/// </summary>
internal interface IDocumentAccessor
{
	bool TrySetSelector(CodecSelector selector);

	BoundaryGraphWalker GetEntry(int index);

	EncoderState GetState(int index);

	bool HasEntry(int index);

	bool GetIsEmpty();

	bool GetIsReadOnly();

	CodecSelector GetFirst();

	TriangleMeshTopology GetTopology();
}
