/// <summary>
/// Builds a TypeDescriptor2 from input with the given depth and kind and replaces input with it. It
/// then skips the rest of the record. A depth over 8 reads a four-byte mode and seeks depth − 8, so
/// depth 12 reads 4 bytes and skips 4. Smaller depths seek depth − 4. It always returns true.
/// </summary>
internal sealed class RecordParser
{
    public static bool ReadRecord(ref ImageWrapper2 input, System.IO.BinaryReader reader, int dateStampFlag, int old_timeFlag)
    {
        TypeDescriptor2 temp = new TypeDescriptor2(input);
        temp.SetDepth(dateStampFlag);
        temp.ApplyState((DepthNode.ContainerKind)old_timeFlag);
        if (temp.GetDepth() > 8)
        {
            temp.SetMode((TypeDescriptor2.TypeMode)reader.ReadInt32());
            reader.BaseStream.Seek(temp.GetDepth() - 8, System.IO.SeekOrigin.Current);
        }
        else
            reader.BaseStream.Seek(temp.GetDepth() - 4, System.IO.SeekOrigin.Current);

        input = temp;

        return true;
    }
}
