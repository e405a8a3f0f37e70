internal sealed class IndexedSet
{
    /// <summary>
    /// The counter is shared by all instances and is not synchronized. ResetCounter restarts
    /// numbering, so ids are unique only between resets.
    /// </summary>
    private static int _serialNextID; //next id to get
    private int _id; //id value
    private int[] _key;

    /// <summary>      
    /// Constructor
    /// </summary>      
    internal IndexedSet(int[] ints)
    {
        // The array is stored by reference, and GetIndices returns that same array.
        SetName(ints);
        int id = _serialNextID++;
        SetId(id);
    }

    /// <summary>      
    /// Get the ID of the object
    /// </summary>      
    /// <returns></returns>     
    internal int GetId()
    {
        return _id;
    }

    /// <summary>      
    /// Set the ID of the object
    /// </summary>      
    /// <param name="id">objects's id</param>     
    private void SetId(int id)
    {
        _id = id;
    }

    internal int[] GetIndices()
    {
        return _key;
    }

    private void SetName(int[] ints)
    {
        _key = ints;
    }

    /// <summary>      
    /// Set the next ID to start at zero
    /// </summary>              
    internal static void ResetCounter()
    {
        _serialNextID = 0;
    }
}
