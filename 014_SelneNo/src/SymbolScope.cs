/// <summary>
/// Pairs an array of ColorStopSet values with an ObjectPair. Both are set in the constructor and
/// have no setters, and the array is kept by reference.
/// </summary>
[Label]
internal sealed class SymbolScope
	{
		private ColorStopSet[] symbols;
		private ObjectPair scope;

		public SymbolScope(ColorStopSet[] a, ObjectPair b)
		{
			this.symbols = a;
			this.scope = b;
		}

		public ColorStopSet[] GetSymbols()
		{
			return this.symbols;
		}

		public ObjectPair GetScope()
		{
			return this.scope;
		}
	}
