/// <summary>
/// Reads entryCount CodePair records, then totalCount minus entryCount shorts via bskc. Low indices
/// return a stored pair. Higher ones pair the last entry's albf with the matching short, or with 0:
/// given 3 entries and 2 shorts, index 4 uses offsets[1] and index 6 gets 0.
/// </summary>
internal sealed class EntryTable2
{
    internal CodePair[] entries;
    internal short[] offsets;

    internal EntryTable2( BigEndianReader4 reader, int entryCount, int totalCount )
    {
        entries = new CodePair[ entryCount ];
        int i;
        for ( i = 0; i < entries.Length; i++ )
        {
            entries[ i ] = new CodePair( reader );
        }

        int offsetCount = totalCount - entryCount;
        offsets = new short[ offsetCount ];
        for ( int j = 0; j < offsets.Length; j++ )
        {
            offsets[ j ] = reader.bskc();
        }
    }

    internal CodePair GetEntry( int index )
    {
        if ( index < entries.Length )
        {
            return entries[ index ];
        }

        CodePair last = entries[ entries.Length - 1 ];
        short value = 0;
        if ( index - entries.Length < offsets.Length )
        {
            value = offsets[ index - entries.Length ];
        }

        return new CodePair( last.albf, value );
    }
}
