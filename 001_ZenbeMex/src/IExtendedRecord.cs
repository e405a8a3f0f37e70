/*
 * Extends IDocumentPart2 with eleven Payload overloads: eight return void, and three return a key
 * from bytes, raw bytes, or a RecordEntry2 from item options. It also has getters for format info,
 * indices, version, blobs, tags and related objects.
 */
using System.Collections.Generic;

internal interface IExtendedRecord : IDocumentPart2
{
    void Payload(DataPayload payload);

    IEncryptionKey Payload(byte[] data);

    byte[] Payload();

    RecordEntry2 Payload(IList<ItemOption> options);

    void Payload(IEncryptionKey key);

    void Payload(EffectFormat format);

    void Payload(bool value);

    void Payload(int[] values);

    void Payload(IDictionary<int, byte[]> blobs);

    EffectFormat Info();

    int[] Indices();

    int Version();

    IDictionary<int, byte[]> Blobs();

    void Info(IDictionary<int, byte[]> info);

    IList<CachedImage> Tags();

    /// <summary>
    /// Options, Style, Policy, Context and Flags return the IResultProvider, IByteTransform,
    /// PackedResource, NodeReference and FlagSet3 types that IRequest and the IRecordCollection Get
    /// and Find overloads take as arguments.
    /// </summary>
    IResultProvider Options();

    TypedValueEnvelope Extra();

    KeyPayload Footer();

    IByteTransform Style();

    PackedResource Policy();

    NodeReference Context();

    FlagSet3 Flags();

    void Payload(IList<CachedImage> images);

    void Payload(ContentEncryptor encryptor);

    StreamPayload Meta();
}
