/// <summary>
/// Element structure.
/// </summary>
internal sealed class CumulativeTable
{
	public int ElementType;
	public int AtomType;
	public int RowIndex;
	public int ColumnIndex;
	public int Depth;
	/// <summary>
	/// Starts, Lengths, Increments, Indices and Links are parallel arrays with one slot per
	/// element, all sized by numElements in the constructor.
	/// </summary>
	public int [ ] Starts;
	public int [ ] Lengths;
	public int [ ] Increments;
	/// <summary>
	/// Kept up to date by SetIncrement. It is not recomputed when Increments is written directly.
	/// </summary>
	public int Total;
	public int [ ] [ ] Indices;
	public int [ ] Links;

	/// <summary>
	/// Creates new instance.
	/// </summary>
	public CumulativeTable(int elementType, int atomType, int rowIndex, int columnIndex, int numElements)
	{
		ElementType = elementType;
		AtomType = atomType;
		RowIndex = rowIndex;
		ColumnIndex = columnIndex;
		Lengths = new int [ numElements ];
		Starts = new int [ numElements ];
		Increments = new int [ numElements ];
		// Inner Indices arrays stay null until assigned, and ToString skips the null ones.
		Indices = new int [ numElements ] [ ];
		Links = new int [ numElements ];
		// Every link starts at -1. With numElements 0, all arrays are empty.
		for ( int i = numElements - 1; i >= 0; i-- )
			Links [ i ] = -1;
	}

	/// <summary>
	/// Sets the 'count' of the level and sums the counts of this level and all levels before.
	/// </summary>
	public void SetIncrement( int level, int count )
	{
		Increments [ level ] = count;
		Total = 0;
		// Only levels 0 through level are summed. With Increments {2, 3, 5}, SetIncrement(1, 4)
		// gives Total 2 + 4 = 6 and leaves out the 5.
		for ( int i = 0; i <= level; i++ )
			Total += Increments [ i ];
	}

	/// <summary>
	/// Builds a debug text from the header fields, then one entry per element with its length,
	/// start, increment, link and any indices, then the total.
	/// </summary>
	public override string ToString()
	{
		string display = StringTable2.Lookup(-2076506220);
		display = display + ElementType.ToString() + StringTable2.Lookup(-2076897292) + AtomType.ToString() + StringTable2.Lookup(-2076897292) + RowIndex.ToString() + StringTable2.Lookup(-2076897292) + ColumnIndex.ToString();
		display = display + StringTable2.Lookup(-2076506179) + Depth.ToString() + StringTable2.Lookup(-2076506188);
		if (Starts != null)
		{
			for ( int i = 0; i < Starts.Length; i++ )
			{
				display = display + StringTable2.Lookup(-2076506159) + i.ToString() + StringTable2.Lookup(-2076506161) + Lengths [ i ].ToString() + StringTable2.Lookup(-2076506120) + Starts [ i ].ToString() + StringTable2.Lookup(-2076506133) + Increments [ i ].ToString() + StringTable2.Lookup(-2076506138) + Links [ i ].ToString();
				if (Indices != null && Indices [ i ] != null)
				{
					display = display + StringTable2.Lookup(-2076430120);
					for ( int j = 0; j < Indices [ i ].Length; j++ )
					{
						display = display + Indices [ i ] [ j ].ToString() + StringTable2.Lookup(-2076895500);
					}

					display = display + StringTable2.Lookup(-2076769271);
				}

				display = display + StringTable2.Lookup(-2076895631);
			}
		}

		display = display + StringTable2.Lookup(-2076506602) + Total.ToString();
		return display;
	}
}
