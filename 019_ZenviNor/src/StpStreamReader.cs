/// <summary>
/// Stream-backed StpModelLoader that supplies the pieces the base loader asks for: a decoder over
/// the held stream, an AsciiSanitizer2 context, a ChunkedTextReader reading the decoded text, a
/// StrategyLocator built from WriterOptionsImpl, and a FacetQueueProvider built from the base's
/// strategy. The Try methods report failure by returning false with a null or empty out value
/// instead of throwing. HasPending is false whenever no stream is held.
/// </summary>
internal sealed class StpStreamReader : StpModelLoader
{
	private System.IO.Stream baseStream;

	internal StpStreamReader(System.IO.Stream stream)
	{
		SetBaseStream(stream);
	}

	protected override IStpInterpreterHolder GetSource()
	{
		return new FacetQueueProvider(GetStrategy());
	}

	protected override IStreamDecoder CreateDecoder()
	{
		return new StreamDataSource(BaseStream());
	}

	protected override IBinaryStringParser GetContext()
	{
		return new AsciiSanitizer2();
	}

	protected override ContentProcessor GetLocator()
	{
		// Each call builds a new decoder and text chain over the same base stream.
		IStreamDecoder decoder = CreateDecoder();
		return new ChunkedTextReader(new DecodedTextSource(decoder, GetContext()));
	}

	protected override IInterpreterLocator GetLoadOptions()
	{
		return new WriterOptionsImpl();
	}

	protected override IStpStrategyFactory GetFormat()
	{
		return new StrategyLocator(GetLoadOptions());
	}

	protected System.IO.Stream BaseStream()
	{
		return baseStream;
	}

	private void SetBaseStream(System.IO.Stream stream)
	{
		baseStream = stream;
	}

	public sealed override bool HasPending()
	{
		if (BaseStream() == null)
		{
			return false;
		}
		return base.HasPending();
	}

	protected override bool TryReadFacets(IStpInterpreterHolder holder, out System.Collections.Generic.Queue<ZenviNor.FileFormats.Stp.StpLibrary.Core.Models.TriangularFacet> facets)
	{
		if (holder == null)
		{
			facets = null;
			return false;
		}
		System.Collections.Generic.Queue<ZenviNor.FileFormats.Stp.StpLibrary.Core.Models.TriangularFacet> queue = holder.GetFacetQueue();
		// An empty queue counts as no facets, so callers receive only a queue holding at least one
		// facet.
		if (queue.Count == 0)
		{
			facets = null;
			return false;
		}
		facets = queue;
		return true;
	}

	protected override bool TryCreateStrategy(string name, IStpStrategyFactory factory, out ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpreterFactory.IStpInterpreterStrategy strategy)
	{
		if (factory == null)
		{
			strategy = null;
			return false;
		}
		strategy = factory.CreateInterpreter(name);
		// The out strategy is already null here when the factory returns null.
		if (strategy == null)
		{
			return false;
		}
		return true;
	}

	protected override bool TryGetStrategyName(ContentProcessor processor, out string name)
	{
		if (processor == null)
		{
			name = string.Empty;
			return false;
		}
		if (processor.TryReadText(out string text))
		{
			name = text;
			return true;
		}
		name = string.Empty;
		return false;
	}
}
