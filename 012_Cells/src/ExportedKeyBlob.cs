/*
 * Type-169 record; WriteKeyBlob fills an eight-byte body with two 4-byte values: camj(arhd()) at
 * offset 0 and arhe() at offset 4.
 */
using System;


internal sealed class ExportedKeyBlob : RecordBase3
{
    internal ExportedKeyBlob()
    {
        typeCode = 169;
    }

    internal void WriteKeyBlob(EcParameters parameters)
    {
        bodyBytes = new byte[8];
        Array.Copy(BitConverter.GetBytes(BitCodec.camj(parameters.arhd())), 0, bodyBytes, 0, 4);
        Array.Copy(BitConverter.GetBytes(parameters.arhe()), 0, bodyBytes, 4, 4);
    }
}
