/// <summary>
/// Runs EntryWriterBase.d, then writes entry.d() through BlockWriter3.jUFiFd; a context that is not
/// a StoreEntry makes the cast throw.
/// </summary>
internal sealed class EntrySerializer2 : EntryWriterBase
{
  public EntrySerializer2() : base()
  {
  }
  internal override bool Serialize(ReadContext context, System.IO.BinaryWriter writer)
  {
    EntryWriterBase.d(context, writer); 
    StoreEntry entry = (StoreEntry)context;
    new BlockWriter3().jUFiFd(writer, entry.d());
    return true;
  }
}
