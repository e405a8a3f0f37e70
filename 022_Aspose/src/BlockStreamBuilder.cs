/// <summary>
/// Fills children with one iterator per item of akbl, at the same index as the item. The iterator
/// class is chosen from each item's tib() value, and each iterator is handed the factory passed to
/// the constructor.
/// </summary>
internal sealed class BlockStreamBuilder : LayerCandidateFilter
{
	private IIteratorFactory iteratorFactory;

	internal BlockStreamBuilder(EmptyPixelSource source, ItemOwner owner, IIteratorFactory factory) : base(source, owner)
	{
		this.iteratorFactory = factory;
	}

	protected override void InitializeRules()
	{
        this.children = new IIterator[this.akbl.GetItems().Count];
        for (int i = 0; i < this.akbl.GetItems().Count; i++)
        {
            int kind = this.akbl.GetItems()[i].tib();
            // Kind 2 must be a TypedChunk and gets a ProcessorBase2, and kind 3 must be a dkf and
            // gets a bkq; both share akbl, settings and the factory. A kind whose item has the
            // wrong type raises DecodeException, and any other kind raises ChannelDataException.
            switch (kind)
            {
                case 2:
                    var typedChunk = akbl.GetItems()[i] as TypedChunk;
                    if (typedChunk == null)
                    {
                        throw new DecodeException(string.Format(StringTable.DecodeString(2109590347), this.akbl.GetKind()));
                    }

                    this.children[i] = new ProcessorBase2(typedChunk, this.akbl, this.settings, this.iteratorFactory);
                    break;
                case 3:
                    var otherChunk = akbl.GetItems()[i] as dkf;
                    if (otherChunk == null)
                    {
                        throw new DecodeException(string.Format(StringTable.DecodeString(2109590347), this.akbl.GetKind()));
                    }

                    this.children[i] = new bkq(otherChunk, this.akbl, this.settings, this.iteratorFactory);
                    break;
                default:
                    throw new ChannelDataException(string.Format(StringTable.DecodeString(2109590167), this.akbl.GetKind(), this.akbl.GetItems()[i].tib()));
            }
        }
    }
}
