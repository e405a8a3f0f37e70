internal sealed partial class uCj : OCj
{
	/// <summary>
	/// Holds three short values that are read together as one group, and the DebuggerBrowsable
	/// attributes hide each field from debugger views.
	/// </summary>
	private struct ShortTriple
	{
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public short First;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public short Second;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public short Third;

		public ShortTriple(short first, short second, short third)
		{
			this.First = first;
			this.Second = second;
			this.Third = third;
		}

		/// <summary>
		/// Reads the index-th group of three from a flat array, so index 2 takes values[6],
		/// values[7] and values[8]. An index past the last full group throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static uCj.ShortTriple FromArray(short[] values, int index)
		{
			int offset = index * 3;
			return new uCj.ShortTriple(values[offset], values[offset + 1], values[offset + 2]);
		}
	}

}
