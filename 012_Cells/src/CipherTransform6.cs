/*
 * Signs or verifies data under a key, either in one call or through a returned sink that the
 * caller feeds. All four entry points go through BuildTransform. The signing paths wrap the key in
 * AuthOptionsWrapper with bect.nrt(), while the verifying paths pass the key unchanged. A non-null
 * pair selects a MessageAuthenticator, and a null pair selects a SignedStream backed by a
 * CipherTransform3 key source.
 */
using System;

internal sealed class CipherTransform6 : KeyedCipher
{
    public override byte[] ApplyWithKey(BytePair pair, FlaggedEquatable key, byte[] data)
    {
        ByteSink sink = BuildTransform(pair, true, true, new AuthOptionsWrapper((CipherParameters)key, bect.nrt()));
        sink.AppendBytes(data, 0, data.Length);
        return sink.Sign();
    }

    public override bool VerifyWithKey(BytePair pair, byte[] expected, FlaggedEquatable key, byte[] data)
    {
        ByteSink sink = BuildTransform(pair, true, false, (CipherParameters)key);
        sink.AppendBytes(data, 0, data.Length);
        return sink.Verify(expected);
    }

    public override ByteSink EncodeWithKey(BytePair pair, FlaggedEquatable key)
    {
        return BuildTransform(pair, false, true, new AuthOptionsWrapper((CipherParameters)key, bect.nrt()));
    }

    public override ByteSink DecodeWithKey(BytePair pair, FlaggedEquatable key)
    {
        return BuildTransform(pair, false, false, (CipherParameters)key);
    }

    public override bool IsValid(FlaggedEquatable key)
    {
        // Only a KeyHolder whose flag is false counts as valid.
        if (!(key is KeyHolder))
        {
            return false;
        }
        return !key.GetFlag();
    }

    protected ByteSink BuildTransform(BytePair pair, bool buffered, bool forSigning, CipherParameters parameters)
    {
        // A pair must be supplied exactly when StreamIO.azeb(bect) is true, and that pair's second
        // part must equal 1.
        if ((pair != null) != StreamIO.azeb(bect))
        {
            throw new InvalidOperationException();
        }
        if (pair != null && pair.Second() != 1)
        {
            throw new InvalidOperationException();
        }
        // One-shot calls always use Digest2. Streaming sinks use CompositeBlock when there is no
        // pair, or the digest that StreamIO.azea picks for the pair's first part.
        BlockCipher digest;
        if (buffered)
        {
            digest = new Digest2();
        }
        else
        {
            if (pair == null)
            {
                digest = new CompositeBlock();
            }
            else
            {
                digest = StreamIO.azea(pair.First());
            }
        }
        ByteSink sink;
        if (pair != null)
        {
            sink = new MessageAuthenticator(digest, StreamIO.azeb(pair.First()));
        }
        else
        {
            sink = new SignedStream(CreateKeySource(), digest);
        }
        sink.Configure(forSigning, parameters);
        return sink;
    }

    protected ICipherTransform CreateKeySource()
    {
        return new CipherTransform3(new RsaKeyMaterial());
    }
}
