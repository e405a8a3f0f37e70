internal sealed partial class Coordinate4 : global::Transformer
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override int GetLevel()
    {
        return -5;
    }
    /// <summary>
    /// Copies a Coordinate4 source by rebuilding it from its weight and count; any other
    /// Transformer type returns false with a null result.
    /// </summary>
    protected override bool TryCreate(global::Transformer source, out global::Transformer result)
    {
        result = null;
        global::Coordinate4 coordinate = source as global::Coordinate4;
        if (coordinate == null)
        {
            return false;
        }
        result = new global::Coordinate4(coordinate.GetWeight(), coordinate.GetCount());
        return true;
    }
    protected override bool TryCreate(int level, double weight, int count, out global::Transformer result)
    {
        result = null;
        // A new instance is built only when the requested level equals GetLevel, which is -5;
        // every other level returns false and leaves result null.
        if (level != GetLevel())
        {
            return false;
        }
        result = new global::Coordinate4(weight, count);
        return true;
    }
}
