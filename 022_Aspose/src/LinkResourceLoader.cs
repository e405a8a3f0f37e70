/*
 * Reads link resources. CanLoad passes the 8-byte signature and key to the subclass's IsSupported
 * check. Load then reads a length whose field width depends on the PSD version, followed by data
 * sources read through ReadDataSource until the declared end is reached. Subclasses choose which
 * headers are accepted and build the data source and resource objects.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal abstract partial class LinkResourceLoader : ILayerResourceLoader
{
    internal abstract bool IsSupported(int signature, int key);

    internal abstract LinkDataSource CreateDataSource(LinkDataSourceType type, int version, Guid uniqueId, string fileName, string fileType, string fileCreator);

    internal abstract LinkResource CreateResource();

    internal abstract LinkResource CreateResource(LinkDataSource[] dataSources);

    public bool CanLoad(StreamContainer stream, int psdVersion)
    {
        bool canLoad = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8)
        {
            int signature = ByteReader.ToInt32(header, 0);
            int key = ByteReader.ToInt32(header, 4);
            canLoad = this.IsSupported(signature, key);
        }

        return canLoad;
    }

    public LayerResource Load(StreamContainer stream, int psdVersion)
    {
        stream.Seek(8L, SeekOrigin.Begin);
        // The length field comes straight after the 8-byte signature and key.
        long length = TextEncodingHolder2.ReadLength(stream, psdVersion);
        // A zero length yields a resource with no data sources.
        if (length == 0L)
        {
            return this.CreateResource();
        }

        // Data starts after the 4 × psdVersion byte length field: version 1 starts at 12, and with
        // a length of 200 ends at 212.
        long position = 8 + 4 * psdVersion;
        long endPosition = position + length;
        var dataSources = new List<LinkDataSource>();
        do
        {
            // ReadDataSource advances position by reference; if the stream falls short of it, the
            // seek below skips ahead.
            LinkDataSource dataSource = this.ReadDataSource(stream, ref position);
            dataSources.Add(dataSource);
            if (position - stream.Position > 0L)
            {
                stream.Seek(position, SeekOrigin.Begin);
            }
        }
        while (endPosition - stream.Position > 4L);

        // Leaves the stream exactly at the declared end.
        stream.Seek(endPosition, SeekOrigin.Begin);
        return this.CreateResource(dataSources.ToArray());
    }
}
