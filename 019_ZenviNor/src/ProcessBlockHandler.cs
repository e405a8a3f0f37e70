/// <summary>
/// Callback taking an index, int values and a count, and returning an int.
/// </summary>
delegate int ProcessBlockHandler(
    int index, int[] values, int count);
