/// <summary>
/// Walks a NodeRange5 by index: Advance moves to the next index and reloads current from enot, and
/// IsAtEnd becomes true once index reaches enop(). The constructor takes current as given.
/// </summary>
internal sealed class SequenceCursor {

		private readonly NodeRange5 sequence;

		private int index;

		private int current;

		public SequenceCursor(NodeRange5 sequence, int index, int current)
		{
			this.sequence = sequence;
			this.index = index;
			this.current = current;
		}

		public void Advance()
		{
			index++;
			current = sequence.enot(index);
		}

		public bool IsAtEnd()
		{
			return sequence.enop() <= index;
		}

		public NodeRange5 GetSequence()
		{
			return sequence;
		}

		public int GetIndex()
		{
			return index;
		}

		public int GetCurrent()
		{
			return current;
		}
	}
