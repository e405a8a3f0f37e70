/// <summary>
/// Builds ready CipherTransform or AeadTransform objects by choosing an engine, a chaining mode and
/// a padding for each entry point. Each method configures or initializes its chain once with
/// KeyMaterial6, wrapped in AesKey when an IV is given, and then wraps the result. The boolean
/// passed to Configure or Initialize is fixed per method or taken from the caller.
/// </summary>
internal static class CipherStreamFactory
{
    public static CipherTransform CreateCipher(string d, int e, byte[] x, byte[] y)
    {
        // The size is given in bytes and becomes the engine's bit size, so 16 gives 128. If d
        // equals the string-table value, a CfbBlockMode with that same feedback size is used;
        // otherwise a CbcBlockMode is used.
        int bits = e << 3;
        IStreamDecoder engine = new VariableBlockEngine(bits);
        IStreamDecoder mode = engine;
        if (!(d == StringTable.GetString(1247031230)))
        {
            mode = new CbcBlockMode(engine);
        }
        else
        {
            mode = new CfbBlockMode(engine, bits);
        }
        BlockBufferedTransform transform = new BlockBufferedTransform(mode);
        ((IBlockCodec)transform).Configure(false, (ICipherParameters2)new AesKey((ICipherParameters2)new KeyMaterial6(x), y));
        return new CipherTransform((IBlockCodec)transform);
    }

    public static CipherTransform CreateCipher(byte[] d)
    {
        // The key length also sets the block size: a 32-byte key gives 256 bits.
        // CreateCipherStream below differs only in passing true instead of false.
        BlockBufferedTransform transform = new BlockBufferedTransform(new VariableBlockEngine(d.Length << 3));
        ((IBlockCodec)transform).Configure(false, (ICipherParameters2)new KeyMaterial6(d));
        return new CipherTransform((IBlockCodec)transform);
    }

    public static CipherTransform CreateCipherStream(byte[] d)
    {
        BlockBufferedTransform transform = new BlockBufferedTransform(new VariableBlockEngine(d.Length << 3));
        ((IBlockCodec)transform).Configure(true, (ICipherParameters2)new KeyMaterial6(d));
        return new CipherTransform((IBlockCodec)transform);
    }

    public static CipherTransform CreateCipher(bool d, byte[] e, byte[] x)
    {
        // The IV length sets the CFB feedback size in bits: a 16-byte IV gives 128.
        CfbBlockMode mode = new CfbBlockMode(new AesEngine(), x.Length * 8);
        AesKey param = new AesKey((ICipherParameters2)new KeyMaterial6(e), x);
        ((IStreamDecoder)mode).Initialize(d, (ICipherParameters2)param);
        return new CipherTransform((IStreamDecoder)mode);
    }

    public static CipherTransform CreateCipherStream(bool d, byte[] e, byte[] x)
    {
        // Uses Pkcs7Padding over CBC. CreateBlockCipher uses ZeroBytePadding with no IV, and
        // CreateCipher(byte[], byte[]) initializes a bare CbcBlockMode with no padding layer.
        PaddedBlockTransform transform = new PaddedBlockTransform((IStreamDecoder)new CbcBlockMode(new DefaultSettingsNode()), (IBufferChannel)new Pkcs7Padding());
        AesKey param = new AesKey((ICipherParameters2)new KeyMaterial6(e), x);
        ((IBlockCodec)transform).Configure(d, (ICipherParameters2)param);
        return new CipherTransform((IBlockCodec)transform);
    }

    public static CipherTransform CreateBlockCipher(byte[] d)
    {
        PaddedBlockTransform transform = new PaddedBlockTransform((IStreamDecoder)new CbcBlockMode(new DefaultSettingsNode()), (IBufferChannel)new ZeroBytePadding());
        ((IBlockCodec)transform).Configure(true, (ICipherParameters2)new KeyMaterial6(d));
        return new CipherTransform((IBlockCodec)transform);
    }

    public static CipherTransform CreateCipher(byte[] d, byte[] e)
    {
        CbcBlockMode mode = new CbcBlockMode(new DefaultSettingsNode());
        AesKey param = new AesKey((ICipherParameters2)new KeyMaterial6(d), e);
        ((IStreamDecoder)mode).Initialize(true, (ICipherParameters2)param);
        return new CipherTransform((IStreamDecoder)mode);
    }

    public static AeadTransform CreateStreamCipher(bool d, byte[] e, byte[] x)
    {
        AeadBlockMode mode = new AeadBlockMode((IStreamDecoder)new DefaultSettingsNode());
        CcmParameters parameters = new CcmParameters(new KeyMaterial6(e), 128, x, null);
        mode.Init(d, (ICipherParameters2)parameters);
        return new AeadTransform(mode);
    }
}
