/// <summary>
/// Passes all four constructor arguments unchanged to ProcessorBase2 and adds no members.
/// </summary>
internal sealed class LayerStreamProcessor : ProcessorBase2
{
	internal LayerStreamProcessor(ChunkBase2 layer, RecordBase2 strategy, ItemOwner stride, IIteratorFactory useStreamExceptOverri)
		: base(layer, strategy, stride, useStreamExceptOverri)
	{
	}
}
