/*
 * Abstract base for search services that carries a numeric service index and a storage path and
 * can round-trip both through XML settings or a binary stream. Saving writes the service type
 * first. The static factories read that type back and pick the matching concrete subclass, whose
 * constructor then reads the remaining values through the base constructors here. An unknown type
 * makes either factory throw NotSupportedException.
 */
using System;
using System.IO;

using GalnoRas.Search.Scaling;
using GalnoRas.Search.Scaling.Configuring;

internal abstract class SearchService
{
    private int serviceIndex;
    private string storagePath;

    public abstract ServiceType GetServiceType();

    public abstract NodeContext CreateNode(SearchNetworkNode node);

    // Constructors
    public SearchService(int serviceIndex, string storagePath)
    {
        // Null and empty paths are both rejected with ArgumentNullException. The stream and XML
        // constructors apply no such check.
        if (string.IsNullOrEmpty(storagePath))
        {
            throw new ArgumentNullException("storagePath", "The value must be a valid directory path.");
        }
        this.SetServiceIndex(serviceIndex);
        this.SetStoragePath(storagePath);
    }

    public SearchService(Stream stream)
    {
        // Reads the index and then the path, matching the order in which WriteToStream writes them
        // after the type code. ReadFromStream has already consumed that type code.
        this.SetServiceIndex(BinarySerializer.ReadVarInt(stream));
        this.SetStoragePath(BinarySerializer.ReadString(stream));
    }

    public SearchService(XmlElementReader reader)
    {
        this.SetServiceIndex(reader.GetRequiredInt("ServiceIndex"));
        this.SetStoragePath(reader.GetRequiredString("StoragePath"));
    }

    public int GetServiceIndex()
    {
        return this.serviceIndex;
    }

    private void SetServiceIndex(int value)
    {
        this.serviceIndex = value;
    }

    public string GetStoragePath()
    {
        return this.storagePath;
    }

    private void SetStoragePath(string value)
    {
        this.storagePath = value;
    }

    public virtual void SaveSettings(XmlElementWriter writer)
    {
        writer.AddServiceTypeChild("ServiceType", this.GetServiceType());
        writer.AddIntChild("ServiceIndex", this.GetServiceIndex());
        writer.AddTextChild("StoragePath", this.GetStoragePath());
    }

    /// <summary>
    /// The element names read here and in the XML constructor must match those written by
    /// SaveSettings.
    /// </summary>
    public static SearchService CreateFromSettings(XmlElementReader reader)
    {
        switch (reader.GetRequiredServiceType("ServiceType"))
        {
            case ServiceType.Indexer:
                return new SearchNodeFactory(reader);
            case ServiceType.Searcher:
                return new NodeSearcher(reader);
            case ServiceType.Extractor:
                return new ServiceFactory(reader);
            case ServiceType.Shard:
                return new IndexItem(reader);
        }
        throw new NotSupportedException();
    }

    public static SearchService ReadFromStream(Stream stream)
    {
        switch ((ServiceType)BinarySerializer.ReadVarInt(stream))
        {
            case ServiceType.Indexer:
                return new SearchNodeFactory(stream);
            case ServiceType.Searcher:
                return new NodeSearcher(stream);
            case ServiceType.Extractor:
                return new ServiceFactory(stream);
            case ServiceType.Shard:
                return new IndexItem(stream);
        }
        throw new NotSupportedException();
    }

    // Methods
    public virtual void WriteToStream(Stream stream)
    {
        // The type code is written first so that ReadFromStream can choose the subclass before any
        // other field is read.
        BinarySerializer.WriteVarInt((int)GetServiceType(), stream);
        BinarySerializer.WriteVarInt(this.GetServiceIndex(), stream);
        BinarySerializer.Write(this.GetStoragePath(), stream);
    }
}
