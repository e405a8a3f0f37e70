/// <summary>
/// Creates a new UShortValue chunk for the given tag on each call.
/// </summary>
internal sealed class ValueFactory : ItemFactoryBase
{
  public ValueFactory()
  {
  }

  public Chunk CreateValue(ushort tag) => new UShortValue(tag);
}
