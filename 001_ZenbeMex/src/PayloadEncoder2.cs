/*
 * Encodes a fixed byte sink through a stream produced by the given factory. The output is
 * collected in memory and returned together with the factory's cipher object as an encoded
 * payload.
 */
using System;
using System.IO;

internal sealed class PayloadEncoder2
{
    private readonly ByteSink sink;

    public PayloadEncoder2(byte[] data)
        : this(ByteSink.FromObject(data))
    {
    }

    public PayloadEncoder2(ByteSink byteSink)
    {
        sink = (byteSink ?? throw new ArgumentNullException(StringTable2.Lookup(-2077796787)));
    }

    public EncodedResult Encode(IStreamFactory factory)
    {
        try
        {
            CertificateChain chain = (CertificateChain)factory.GetCipher();
            MemoryStream memoryStream = new MemoryStream();
            using (Stream stream = factory.CreateWriter(memoryStream).GetStream())
            {
                sink.WriteTo(stream);
            }
            // ToArray runs after the using block, so the writer stream is disposed first.
            // MemoryStream.ToArray still works if that disposal closed the memory stream.
            ByteSequence sequence = ByteSequence.FromBuffer(memoryStream.ToArray());
            return new EncodedResult(new EncodedPayload5(chain, (ByteSource2)sequence));
        }
        catch (IOException)
        {
            // Only IOException is converted here; other exceptions, including a failed cast of the
            // cipher, propagate unchanged.
            throw new InvalidOperationException(StringTable2.Lookup(-2077796742));
        }
    }
}
