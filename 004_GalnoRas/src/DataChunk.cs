/// <summary>
/// Holds one chunk's name, index, file offset and data bytes; the constructor rejects null data
/// through Guard before any field is set. GetNextIndex returns the index itself when
/// RationalApproximation.IsEven accepts it and the index plus one otherwise, and the header length
/// is a fixed 8 that subclasses may override. ToString prints the name, offset and index with the
/// invariant culture.
/// </summary>
internal class DataChunk
{
  private string name;
  private uint index;
  private byte[] data;
  private long offset;
  public DataChunk(long chunkOffset, string chunkName, uint chunkIndex, byte[] chunkData)
  {
    byte[] value = chunkData;
    string parameterName = "data";
    Guard.ThrowIfNull(value, parameterName);
    SetOffset(chunkOffset);
    SetName(chunkName);
    SetIndex(chunkIndex);
    SetData(chunkData);
  }
  public string GetChunkName()
  {
    return name;
  }
  protected void SetName(string value)
  {
    name = value;
  }
  public uint GetIndex()
  {
    return index;
  }
  private void SetIndex(uint value)
  {
    index = value;
  }
  public uint GetNextIndex()
  {
    if (RationalApproximation.IsEven(GetIndex()))
    {
      return GetIndex();
    }
    else
    {
      return GetIndex() + 1;
    }
  }
  
  public virtual long GetHeaderLength()
  {
    return 8;
  }
  public byte[] GetData()
  {
    return data;
  }
  private void SetData(byte[] value)
  {
    data = value;
  }
  public long GetOffset()
  {
    return offset;
  }
  private void SetOffset(long value)
  {
    offset = value;
  }
  public override string ToString()
  {
    var culture = System.Globalization.CultureInfo.InvariantCulture;
    var format = "chunk: {0}, offset: {1}, length: {2}";
    return string.Format(culture, format, GetChunkName(), GetOffset(), GetIndex());
  }
}
