/*
 * Holds a pair of non-null color values, and wraps a block engine in a buffered cipher that is set
 * up once per instance for one direction. Each transform call hands a byte range to that encoder
 * and returns its output in a binary blob. The key info accessor returns a binding fixed at
 * construction.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class EndpointPair2
{
    private ColorValue first;
    private ColorValue second;

    public EndpointPair2(ColorValue first, ColorValue second)
    {
        // Going through the setters applies the null check to constructor arguments too.
        this.First(first);
        this.Second(second);
    }

    public ColorValue First()
    {
        return this.first;
    }

    public void First(ColorValue value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1247027487));
        }

        this.first = value;
    }

    public ColorValue Second()
    {
        return this.second;
    }

    public void Second(ColorValue value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1247027476));
        }

        this.second = value;
    }
}

internal sealed class StreamTransformer : BaseTransform, ITransform
{
    private readonly Binding binding;
    private readonly IStreamEncoder2 encoder;

    public StreamTransformer(bool forEncryption, ICipherParameters2 parameters)
    {
        this.binding = new Binding(StyleKeys.StyleKey002, (DocumentHandleBase)DefaultOptions2.DefaultHandle);
        this.encoder = new BufferedCipher(new BlockEngine());
        // Direction and parameters are fixed here, and nothing later initializes the encoder
        // again.
        this.encoder.Initialize(forEncryption, parameters);
    }

    [SpecialName]
    public object KeyInfo()
    {
        return this.binding;
    }

    public IChecksum TransformBlock(byte[] input, int offset, int length)
    {
        return new BinaryBlob(this.encoder.ComputeShare(input, offset, length));
    }

    public IChecksum Wrap(byte[] input)
    {
        // Covers the whole array, so a null input fails when its length is read.
        return new BinaryBlob(this.encoder.ComputeShare(input, 0, input.Length));
    }
}
