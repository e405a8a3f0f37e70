/// <summary>
/// Decodes connectivity states in which each symbol comes from one of six context arrays, chosen by
/// the count held for a vertex. Callers set the vertex count with SetDepth and then call
/// TryGetRange to read the headers and the context arrays. After that they alternate GetState and
/// Resize. GetState returns the next state from the active context. Resize adds that state's
/// increments to the counts of three corners and picks the context for the following GetState.
/// MoveTo folds one vertex's count into another.
/// </summary>
internal sealed class ContextStateDecoder : SectionReaderBase
{
	/// <summary>
	/// Maps each decoded symbol value to the state that GetState returns.
	/// </summary>
	private static readonly BufferState[] SymbolStates;

	private TriangleMeshTopology topology;

	private int vertexCount;

	private int[] valences;

	private IntView[] contextSymbols;

	private int[] contextCounters;

	/// <summary>
	/// Kept so Resize knows which increments to apply for the state GetState last returned.
	/// </summary>
	private BufferState lastState = BufferState.Invalid;

	/// <summary>
	/// A value of -1 means no context is chosen yet, so the first GetState falls back to the base
	/// reader below version 22 and to TopologyE from 22 on.
	/// </summary>
	private int activeContext = -1;

	private int minValence = 2;

	private int maxValence = 7;

	public override void Initialize(IDocumentAccessor accessor)
	{
		base.Initialize(accessor);
		topology = accessor.GetTopology();
	}

	public override void SetDepth(int count)
	{
		vertexCount = count;
	}

	public override bool TryGetRange(out ByteReader reader)
	{
		reader = null;
		if (GetVersion() < 22 && !ReadHeader())
		{
			return NumericHelpers.AlwaysFalse();
		}
		if (!ReadBody())
		{
			return NumericHelpers.AlwaysFalse();
		}
		if (!ReadItems())
		{
			return NumericHelpers.AlwaysFalse();
		}
		reader = Stream.Clone();
		if (GetVersion() < 22)
		{
			int symbolCount;
			// Below version 20 the count is a plain int; versions 20 and 21 store it as a
			// compressed unsigned value.
			if (GetVersion() < 20)
			{
				if (!reader.Read(out symbolCount))
				{
					return NumericHelpers.AlwaysFalse();
				}
			}
			else
			{
				uint encodedCount;
				if (!U3dIntegerDecoder.ReadCompressedUInt(out encodedCount, reader))
				{
					return NumericHelpers.AlwaysFalse();
				}
				symbolCount = (int)encodedCount;
			}
			// A count equal to or above the vertex count rejects the data.
			if (symbolCount >= vertexCount)
			{
				return NumericHelpers.AlwaysFalse();
			}
			byte mode;
			if (!reader.Read(out mode))
			{
				return NumericHelpers.AlwaysFalse();
			}
			// Only mode 0 is accepted, and it keeps the range at 2 to 7.
			if (mode == 0)
			{
				minValence = 2;
				maxValence = 7;
			}
			else
			{
				return NumericHelpers.AlwaysFalse();
			}
		}
		else
		{
			minValence = 2;
			maxValence = 7;
		}
		if (vertexCount < 0)
		{
			return NumericHelpers.AlwaysFalse();
		}
		valences = new int[vertexCount];
		// The range 2 to 7 gives 6 contexts: index 0 for a count of 2, up to index 5 for a count
		// of 7.
		int contextCount = maxValence - minValence + 1;
		contextSymbols = new IntView[contextCount];
		contextCounters = new int[contextSymbols.Length];
		for (int j = 0; j < contextSymbols.Length; j++)
		{
			uint size;
			if (!U3dIntegerDecoder.ReadCompressedUInt(out size, reader))
			{
				return NumericHelpers.AlwaysFalse();
			}
			// A size of 0 leaves this context's array null and its counter at 0, so GetState on it
			// returns Invalid before it indexes anything.
			if (size > 0)
			{
				contextSymbols[j] = IntView.Allocate((int)size);
				if (!U3dIntegerDecoder.ReadIntArray((int)size, 1, reader, contextSymbols[j]))
				{
					return NumericHelpers.AlwaysFalse();
				}
				contextCounters[j] = (int)size;
			}
		}
		return true;
	}

	public override BufferState GetState()
	{
		if (activeContext != -1)
		{
			// Symbols are consumed from the end backwards. With size 3, the first call reads index
			// 2, and the fourth call reaches -1 and returns Invalid.
			int counter = --contextCounters[activeContext];
			if (counter < 0)
			{
				return BufferState.Invalid;
			}
			int symbol = contextSymbols[activeContext][counter];
			lastState = SymbolStates[symbol];
		}
		else
		{
			if (GetVersion() < 22)
			{
				lastState = base.GetState();
			}
			else
			{
				lastState = BufferState.TopologyE;
			}
		}
		return lastState;
	}

	public override void Resize(int corner)
	{
		// The switch adds each state's contribution to the counts of corner and of the two corners
		// the topology derives from it.
		int next = topology.AdjustToMultipleOfThree(corner);
		int previous = topology.ComputeOffset(corner);
		switch (lastState)
		{
		case BufferState.TopologyC:
		case BufferState.TopologyS:
			valences[topology.GetItemSize(next)]++;
			valences[topology.GetItemSize(previous)]++;
			break;
		case BufferState.TopologyR:
			valences[topology.GetItemSize(corner)]++;
			valences[topology.GetItemSize(next)]++;
			valences[topology.GetItemSize(previous)] += 2;
			break;
		case BufferState.TopologyL:
			valences[topology.GetItemSize(corner)]++;
			valences[topology.GetItemSize(next)] += 2;
			valences[topology.GetItemSize(previous)]++;
			break;
		case BufferState.TopologyE:
			valences[topology.GetItemSize(corner)] += 2;
			valences[topology.GetItemSize(next)] += 2;
			valences[topology.GetItemSize(previous)] += 2;
			break;
		case BufferState.Reserved2:
		case BufferState.Reserved4:
		case BufferState.Reserved6:
			break;
		}
		int valence = valences[topology.GetItemSize(next)];
		// Clamps into 2 to 7. For example, a count of 9 gives 7 and context 5, and a count of 1
		// gives 2 and context 0.
		int clamped = ((valence < minValence) ? minValence : ((valence <= maxValence) ? valence : maxValence));
		activeContext = clamped - minValence;
	}

	public override void MoveTo(int target, int source)
	{
		// The source count is added to the target and is itself left unchanged.
		valences[target] += valences[source];
	}
}
