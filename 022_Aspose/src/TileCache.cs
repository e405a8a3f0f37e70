/// <summary>
/// Sealed TileBase subclass holding an index, a byte buffer, a long position and a size.
/// </summary>
internal sealed class TileCache : TileBase
{
	private int _index;

	private byte[] _data;

	private long _position;

	private int _size;
}
