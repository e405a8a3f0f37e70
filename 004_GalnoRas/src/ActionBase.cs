/// <summary>
/// Abstract base whose subclasses implement Execute, taking an integer and an IndexList.
/// </summary>
internal abstract class ActionBase
{
    internal abstract void Execute(int p0, IndexList p1);
}
