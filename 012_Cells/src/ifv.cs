/// <summary>
/// Reads nodes one at a time from a Node3 source and hands each one out as a different wrapper.
/// Each getter pulls a node into _current if none is waiting and clears it once it converts it. A
/// node of the wrong kind stays waiting for the next getter. RenderOptions holds four plain values
/// with paired get and set methods. ImageHeaderRecord packs a header into a 15-byte record, and
/// EncryptedStreamBuilder joins a cipher, a vector and a payload factory into an EncryptedStream.
/// </summary>
internal sealed class LazyNodeAccessor
{
    private Node3 _source;
    private CachedNode _cached;
    private IHasHeader _current;
    private bool _resolved;

    public LazyNodeAccessor(Node3 source)
    {
        this._source = source;
        // This constructor takes one node from the source for _cached, so the getters begin with
        // the node after it.
        this._cached = (CachedNode)source.GetNext();
    }

    public CachedNode GetCachedNode()
    {
        return _cached;
    }

    public Wrapper ResolveAlias()
    {
        // The flag is set even when nothing resolves, so TakeResolved calls this at most once.
        _resolved = true;
        if (_current == null)
            _current = _source.GetNext();
        // Only a node whose Lookup() returns 0 is used up here; any other node stays in _current.
        if (_current is IPdfNode && ((IPdfNode)_current).Lookup() == 0)
        {
            Node3 node = (Node3)((IPdfNode)_current).Lookup(16, false);
            _current = null;
            return Wrapper.Create(node.GetHeader());
        }
        return null;
    }

    public INodeWrapper TakeResolved()
    {
        if (!_resolved)
            ResolveAlias();
        if (_current == null)
            _current = _source.GetNext();
        // If the waiting node isn't an INodeWrapper, this cast throws.
        INodeWrapper result = (INodeWrapper)_current;
        _current = null;
        return result;
    }

    public KeyContext GetWrapper()
    {
        if (_current == null)
            _current = _source.GetNext();
        if (_current != null)
        {
            Node3 node = (Node3)_current;
            _current = null;
            return KeyContext.Create(node.GetHeader());
        }
        return null;
    }

    public KeyContext GetOwnedWrapper()
    {
        if (_current == null)
            _current = _source.GetNext();
        // A node that isn't an IPdfNode stays waiting, and null is returned.
        if (_current is IPdfNode)
        {
            KeyContext result = KeyContext.Create((RecordReader)_current.GetHeader(), false);
            _current = null;
            return result;
        }
        return null;
    }

    public Builder GetBuilder()
    {
        if (_current == null)
            _current = _source.GetNext();
        if (_current != null)
        {
            Node3 node = (Node3)_current;
            _current = null;
            return new Builder(node);
        }
        return null;
    }

    public INodeWrapper GetStyleNode()
    {
        if (_current == null)
            _current = _source.GetNext();
        if (_current is IPdfNode)
        {
            IHasHeader node = _current;
            _current = null;
            return (INodeWrapper)((IPdfNode)node).Lookup(17, false);
        }
        return null;
    }

    public ByteBuffer GetGroupNode()
    {
        if (_current == null)
            _current = _source.GetNext();
        IHasHeader node = _current;
        _current = null;
        return ByteBuffer.Create(node.GetHeader());
    }

    public INodeWrapper GetTextNode()
    {
        return GetStyleNode();
    }
}

[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
[System.ComponentModel.Browsable(false)]
internal sealed class RenderOptions
{
    private double _scale;
    private double _offset;
    private double _spacing;
    private bool _enabled;

    public double Scale2()
    {
        return _scale;
    }

    public void Scale2(double value)
    {
        _scale = value;
    }

    public double Offset2()
    {
        return _offset;
    }

    public void Offset2(double value)
    {
        _offset = value;
    }

    public double Spacing2()
    {
        return _spacing;
    }

    public void Spacing2(double value)
    {
        _spacing = value;
    }

    public bool Enabled2()
    {
        return _enabled;
    }

    public void Enabled2(bool value)
    {
        _enabled = value;
    }
}

internal sealed class ImageHeaderRecord : HeaderBase
{
    internal ImageHeaderRecord(SourceHeader header)
    {
        RecordType = 1165;
        Data = new byte[15];
        // Bytes 0 to 3 stay zero. Bytes 4 and 5 take the id's first two bytes, and id 65534 also
        // sets bytes 6 and 7 to 255.
        System.Array.Copy(System.BitConverter.GetBytes(header.GetId()), 0, Data, 4, 2);
        if (header.GetId() == 65534)
        {
            Data[6] = 255;
            Data[7] = 255;
        }
        if (header.Source != null)
        {
            // Bytes 8 to 11 hold the source position and stay zero when there is no source. Bytes
            // 12 and 13 hold the kind.
            System.Array.Copy(System.BitConverter.GetBytes(header.Source.GetPosition()), 0, Data, 8, 4);
        }
        System.Array.Copy(System.BitConverter.GetBytes((int)header.Kind), 0, Data, 12, 2);
        byte flags = 0;
        if (header.IsVisible())
        {
            flags |= 1;
        }
        Data[14] = flags;
    }
}

internal sealed class EncryptedStreamBuilder
{
    private readonly RandomSource _source;
    private IPayloadFactory _factory;
    private byte[] _vector;

    public EncryptedStreamBuilder(RandomSource source, bool predictionResistant)
    {
        _source = source;
        // This constructor wraps the random source in a Reader, while the other takes a factory
        // directly and leaves _source null.
        _factory = new Reader(_source, predictionResistant);
    }

    public EncryptedStreamBuilder(IPayloadFactory factory)
    {
        _source = null;
        _factory = factory;
    }

    public EncryptedStreamBuilder WithKey(byte[] bytes)
    {
        _vector = bytes;
        return this;
    }

    public EncryptedStream OpenEncrypted(Cipher cipher, HashResult hash, bool predictionResistant)
    {
        if (_vector == null)
        {
            // With no key set, the vector is one cipher block long, and the current millisecond
            // count is written at offset 0. The vector is kept for later calls.
            _vector = new byte[cipher.GetBlockSize()];
            Random.WriteUInt64((ulong)Seed.CurrentMillis(), _vector, 0);
        }
        cipher.Init(true, hash);
        // The factory is asked for the block size in bits, so a 16-byte block requests 128.
        return new EncryptedStream(_source, new CipherStream(cipher, _vector, _factory.Get(cipher.GetBlockSize() * 8)), predictionResistant);
    }
}
