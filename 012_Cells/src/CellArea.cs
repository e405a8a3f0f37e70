/// <summary>
/// Abstract StepBase that reports a size, a position and a current CellValue2 key.
/// </summary>
internal abstract class CellArea : StepBase
{
    public abstract int Size();
    public abstract int Position();
    public abstract CellValue2 CurrentKey();
}
