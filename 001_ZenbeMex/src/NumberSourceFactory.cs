/// <summary>
/// Creates number sources: values InlineNumberSource can hold are wrapped directly, otherwise the
/// value is an offset the reader seeks to before reading a stored source.
/// </summary>
internal abstract class NumberSourceFactory
{
  public abstract int Resolve(int value);

  public abstract void Apply(BinaryWriter3 writer);

  public abstract ChangeCounter Bind(RunLengthTable table);

  public abstract int Count();

  protected NumberSourceFactory()
  {
  }

  public static NumberSourceFactory Create(BinaryReader2 reader, int value)
  {
    if (InlineNumberSource.CanHold(value))
      return (NumberSourceFactory) new InlineNumberSource(value);
    reader.Seek(value);
    return (NumberSourceFactory) StoredNumberSource.Read(reader);
  }
}
