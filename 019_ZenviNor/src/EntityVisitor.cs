/// <summary>
/// Base for handlers that consume one entity from a byte stream reader, given the current reader
/// context.
/// </summary>
internal abstract class EntityVisitor {

	public abstract void Visit(ByteStreamReader2 reader, ReferenceReader2.ReaderContext context);
}
