using System.Collections;

/// <summary>
/// A simple dictionary of dictionaries
/// </summary>
internal sealed class MultiKeyTable : Hashtable
{
	public MultiKeyTable()
	{
	}

	/// <summary>
	/// Adds a record to its row, unless the row already holds its key
	/// </summary>
	public void AddRecord( int row, Record5 record )
	{
		// Creates a row's inner table the first time that row is used.
		if ( ! ContainsKey( row ) )
		{
			base [ row ] = new Hashtable();
		}
		Hashtable xRow = (Hashtable) base [ row ];
		// The first record added under a key is kept. Later records with the same key are ignored.
		if ( ! xRow.ContainsKey( record.d ) )
		{
			xRow.Add( record.d, record );
		}
	}

	/// <summary>
	/// Gets a row
	/// </summary>
	[System.Runtime.CompilerServices.IndexerName("d")]
	public Hashtable this[int row]
	{
		get
		{
			// Returns null for a missing row rather than an empty table.
			if ( ContainsKey( row ) )
			{
				return (Hashtable) base [ row ];
			}
			return null;
		}
	}

}
