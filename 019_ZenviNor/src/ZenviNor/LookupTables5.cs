namespace ZenviNor
{
	/// <summary>
	/// Holds lookup tables indexed by sequence kind.
	/// </summary>
    internal sealed class LookupTables5
	{
		/// <summary>
		/// The integer values.
		/// </summary>
        private static int[] intValues;

		/// <summary>
		/// The first table.
		/// </summary>
        private static short[][] tableA;

		/// <summary>
		/// The second table.
		/// </summary>
        private static short[][] tableB;

		/// <summary>
		/// The third table.
		/// </summary>
        private static short[][] tableC;

        /// <summary>
        /// Gets the integer value for the specified kind.
        /// </summary>
        /// <param name="a">The kind.</param>
		public static int GetIntValue(SequenceKind a)
		{
			SequenceKind kind = a;
			var table = intValues;
			// The kind's numeric value is used directly as an index, so a value outside the table
			// throws IndexOutOfRangeException, and using these before the tables are filled throws
			// NullReferenceException.
			return table[(int)kind];
		}

		/// <summary>
		/// Gets the entry of the first table for the specified kind.
		/// </summary>
		/// <param name="a">The kind.</param>
		/// <returns>short[].</returns>
		public static short[] GetTableA(SequenceKind a)
		{
			var kind = a;
			var table = tableA;
			// The inner array itself is returned, so changes made by a caller alter the shared
			// table for everyone.
			return table[(int)kind];
		}

		/// <summary>
		/// Gets the entry of the second table for the specified kind.
		/// </summary>
		/// <param name="a">The kind.</param>
		public static short[] GetTableB(SequenceKind a)
		{
			var kind = a;
			var table = tableB;
			return table[(int)kind];
		}

		/// <summary>
		/// Gets the entry of the third table for the specified kind.
		/// </summary>
		/// <param name="a">The kind.</param>
		/// <returns>short[].</returns>
		public static short[] GetTableC(SequenceKind a)
		{
			var kind = a;
			var table = tableC;
			return table[(int)kind];
		}
	}

}
