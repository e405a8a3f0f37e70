/// <summary>
/// Holds a CurvePoint array and returns that same array reference from GetItems, without copying.
/// </summary>
internal sealed class ArrayHolder : ArrayHolderBase
{
    private readonly CurvePoint[] enumValueGroups;

    internal ArrayHolder(CurvePoint[] enumValueGroups)
    {
        this.enumValueGroups = enumValueGroups;
    }

    internal CurvePoint[] GetItems()
    {
        return this.enumValueGroups;
    }
}
