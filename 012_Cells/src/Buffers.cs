/// <summary>
/// Counted list whose entries each give a start and an end IPoint.
/// </summary>
internal interface Buffers
{
    int Count();
    IPoint GetStart(int index);
    IPoint GetEnd(int index);
}
