/*
 * Extends IDocumentPart2 with nine void Payload overloads, each taking a different source type,
 * and a Payload getter returning an IEncryptionKey. It also has getters for entries, int-keyed
 * blobs, keys, tags and the encryption flag; Blobs returns the same dictionary type that one
 * Payload overload accepts.
 */
using System.Collections.Generic;
using ZenbeMex;

internal interface IDocumentRecord : IDocumentPart2
{
    void Payload(IAnnotatable events);
    
    IEncryptionKey Payload();
    
    IList<RecordEntry2> Entries();
    
    bool IsEncrypted();
    
    IDictionary<int, byte[]> Blobs();
    
    IList<int> Keys();
    
    void Payload(EffectFormat revisionColl);
    
    void Payload(IEncryptionKey layoutEnumerator);
    
    void Payload(byte[] ascii85Data);
    
    void Payload(int oleControlsCount);
    
    void Payload(IBlockSource shapeLayoutInCell);
    
    void Payload(IDictionary<int, byte[]> outlineLevelsLookUp);
    
    void Payload(IList<CachedImage> revisionRuns);
    
    IBlockSink Layout();
    
    IKeyProvider2 Body();
    
    /// <summary>
    /// Filter, Validator, Body and Layout return the IAccessFilter, IPolicyCheck, IKeyProvider2 and
    /// IBlockSink types that IRecordCollection.Get overloads accept as arguments.
    /// </summary>
    IAccessFilter Filter();
    
    IPolicyCheck Validator();
    
    IBinder Metadata();
    
    IList<CachedImage> Tags();
    
    void Payload(StreamPayload value);
}
