/// <summary>
/// Abstract MeasureBase that also implements IByteSource, leaving GetBytes for subclasses to
/// supply.
/// </summary>
internal abstract class ByteMeasure : MeasureBase, IByteSource
{
    [System.Runtime.CompilerServices.SpecialName]
    public abstract byte[] GetBytes();
}
