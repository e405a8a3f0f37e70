/// <summary>
/// Wraps a 16-bit value in a new ShortEntry and returns it as a Chunk.
/// </summary>
internal sealed class FilterFactory : ItemFactoryBase
{
	public FilterFactory()
	{
	}

   public Chunk CreateFilter(ushort value)
   {
      return new ShortEntry(value);
   }
}
