/*
 * Writer with Open and Close calls and separate writes for certificate chains, streams, blocks and
 * headers. Stream closing has its own call, and ToBytes returns the result as a byte array.
 */
using System.IO;

internal interface IStreamWriter2
{
    void Write();

    void WriteItem(CertificateChain item);

    void Close();

    void WriteStream(Stream stream);

    void WriteBlock(ItemBundle block);

    void Open();

    void WriteHeader(InputItem header);

    void CloseStream(Stream stream);

    byte[] ToBytes();
}
