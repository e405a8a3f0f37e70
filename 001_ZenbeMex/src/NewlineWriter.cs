/*
 * Writes bytes through a stream engine that Open creates from a ColorRecord's style and color
 * space and the context's key. The record's index, read once in the constructor, sets the layout
 * mode. In mode 1 every byte passes through PutSingle, which turns a lone CR, a lone LF or a CR LF
 * pair into a single CR LF; in other modes bytes pass straight through. Open must run before any
 * write, because m_oSlave is only assigned there. The getters read the record live, and WriteTo
 * serializes the record itself.
 */
using System;
using System.IO;

internal sealed class NewlineWriter
{
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // Constructors & Destructor
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    #region Constructors & Destructor
    internal NewlineWriter(ISourceRecord _record)
        : this(GetCallbackHandler(_record.GetOutputObject()))
    {
    }

    internal NewlineWriter(ColorRecord _callback)
    {
        m_oCallbackHandler = _callback;
        m_nLayoutMode = _callback.GetIndex();
    }

    private static ColorRecord GetCallbackHandler(IOutputObject _docObject)
    {
        var oHandler = _docObject as ColorRecord;
        // An output object that is not a ColorRecord fails with an IOException whose message ends
        // with that object.
        if (oHandler == null)
            throw new IOException(StringTable.Get(1246076162) + _docObject);

        return oHandler;
    }
    #endregion

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // Public methods
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    #region Public methods

    public void Open(DataEntry _ctx)
    {
        // Resets the pair state so that an LF at the start of the new stream is not paired with a
        // CR written earlier.
        m_nCRLFPairState = 0;
        AsymmetricKey key = _ctx.GetKey();
        try
        {
            m_oSlave = StreamFactory.CreateCryptoEngine(m_oCallbackHandler.GetStyle(),
                                                        m_oCallbackHandler.GetColorSpace(), key);
        }
        catch (Exception ex)
        {
            // Failures in creating or initializing the engine are both rethrown as WriteException
            // with the cause attached, each with its own message.
            throw new WriteException(StringTable.Get(1246073128), ex);
        }

        try
        {
            m_oSlave.Initialize(false, (ICipherParameters2)key);
        }
        catch (DocumentException3 _e)
        {
            throw new WriteException(StringTable.Get(1246073091), _e);
        }
    }

    public void WriteByte(byte _nByte)
    {
        if (1 == m_nLayoutMode)
            PutSingle(_nByte);
        else
            m_oSlave.Write(_nByte);
    }

    public void Write(byte[] _arrBytes)
    {
        Write(_arrBytes, 0, _arrBytes.Length);
    }

    public void Write(byte[] _arrBytes, int _nStart, int _nByteLen)
    {
        if (1 == m_nLayoutMode)
        {
            // Steps ii from _nStart up to the end index; a zero length writes nothing.
            for (int i = _nStart + _nByteLen, ii = _nStart; i != ii; ii++)
                PutSingle(_arrBytes[ii]);
        }
        else
            m_oSlave.Write(_arrBytes, _nStart, _nByteLen);
    }

    public bool WriteBlock(Attribute3 _oLayout)
    {
        byte[] oData = _oLayout.GetPrefix();
        m_oSlave.Write(oData, 0, oData.Length);

        // The prefix goes through the engine before the digest is checked, and the check's result
        // is returned.
        return m_oSlave.Verify(_oLayout.GetDigest());
    }

    public long GetLength()
    {
        return m_oCallbackHandler.GetValue();
    }

    public int GetNewlineMode()
    {
        return m_oCallbackHandler.GetIndex();
    }

    public ChunkKind GetOptions()
    {
        return m_oCallbackHandler.GetColorSpace();
    }

    public IStreamTarget GetTarget()
    {
        return m_oCallbackHandler.GetStyle();
    }

    public byte[] ToArray()
    {
        MemoryStream stm = new MemoryStream();
        WriteTo(stm);

        return stm.ToArray();
    }

    public void WriteTo(Stream _stm)
    {
        BlockStreamWriter.Wrap(_stm).WriteValue(m_oCallbackHandler);
    }
    #endregion

    private readonly ColorRecord m_oCallbackHandler;

    private IStreamBuffer2 m_oSlave;

    private readonly int m_nLayoutMode;

    private byte m_nCRLFPairState;

    private void PutSingle(byte _nByte)
    {
        if (_nByte == '\r')
        {
            StoreCR();
        }
        else if (_nByte == '\n')
        {
            // Example: CR then LF writes CR LF once, because the LF sees the saved CR; an LF
            // alone, or after any other byte, writes CR LF.
            if (m_nCRLFPairState != '\r')
                StoreCR();
        }
        else
        {
            m_oSlave.Write(_nByte);
        }

        // Saved after every byte, so only the byte just before an LF decides whether it is paired.
        m_nCRLFPairState = _nByte;
    }

    private void StoreCR()
    {
        m_oSlave.Write((byte)'\r');
        m_oSlave.Write((byte)'\n');
    }
}
