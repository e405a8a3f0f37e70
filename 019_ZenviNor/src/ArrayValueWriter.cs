/// <summary>
/// Writes the ByteCharacter array through WriteArray, turning each element into text with its
/// ToString; flag is ignored.
/// </summary>
internal sealed class ArrayValueWriter : ValueBase2<ByteCharacter[]>
{
    public override void Write(FbxAsciiWriter writer, bool flag)
    {
        var items = new ArrayEnumerator<ByteCharacter>(Value);
        FbxNodeExtensions.WriteArray<ByteCharacter>(items, writer, item => item.ToString());
    }
}
