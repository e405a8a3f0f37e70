/// <summary>
/// Abstract processor that visits an IVisitor2 and can duplicate itself.
/// </summary>
internal abstract class ProcessorBase2
{
    [MarkerAttribute2(true)] public abstract void Process(IVisitor2 p0);

    public abstract ProcessorBase2 Duplicate();
}
