/// <summary>
/// Maps one integer index to another.
/// </summary>
internal interface IIndexMapper
{
    int MapIndex(int p0);
}
