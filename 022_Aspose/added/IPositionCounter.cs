using System.Collections.Generic;

/// <summary>
/// Writes decoded samples into a pixel buffer, keeping its place in the region.
/// </summary>
internal interface IPositionCounter
{
    int ReadPosition();

    void WriteFrom(object data, int end, ref int offset);

    void SeekRange(int x, int y);

    void ReadInto(IList<byte> source, int count, object data, int end, ref int offset);
}
