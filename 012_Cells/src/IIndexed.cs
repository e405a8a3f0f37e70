/// <summary>
/// Contract with an int membership test, an emptiness check and a getter for a dps cursor.
/// </summary>
internal interface IIndexed
{
    bool Contains(int iRow);

    bool IsEmpty();

    dps GetCursor();
}
