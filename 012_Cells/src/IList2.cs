/// <summary>
/// Adds a run at an index and returns it as a Cell5.
/// </summary>
internal interface IList2
{
    Cell5 AddRun(int index);
}
