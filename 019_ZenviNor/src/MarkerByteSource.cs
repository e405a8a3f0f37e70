/// <summary>
/// Reports its kind as the byte code of the character 'X'.
/// </summary>
internal sealed class MarkerByteSource : ShapeSettings
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        return global::System.Convert.ToByte('X');
    }
}
