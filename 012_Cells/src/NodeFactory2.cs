/*
 * Casts a value to Algorithm and wraps it, together with the stored flag, in an
 * EncryptedFileStream; the children come from KeyCodec.
 */
using System.Collections;
internal sealed class NodeFactory2 : IValueResolver
{
	private readonly FlaggedEquatable flag;

	public NodeFactory2(FlaggedEquatable flag)
	{
		this.flag = flag;
	}

	public EncryptedFileBase Resolve(object value)
	{
		return new EncryptedFileStream((Algorithm)value, this.flag);
	}

	public IEnumerable GetChildren()
	{
		return KeyCodec.btpf();
	}
}
