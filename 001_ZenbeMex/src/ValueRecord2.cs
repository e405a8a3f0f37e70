/// <summary>
/// Immutable pair: the constructor's first argument is returned as the index, the second as the
/// weight.
/// </summary>
internal sealed class ValueRecord2
	{
		private readonly int index;

		private readonly float weight;

		public ValueRecord2(int factor, float divisor)
		{
			this.index = factor;
			this.weight = divisor;
		}

		public int GetIndex()
		{
			return index;
		}

		public float GetWeight()
		{
			return weight;
		}
	}
