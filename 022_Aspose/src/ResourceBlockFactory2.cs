/*
 * Reads one image resource block from a stream and turns its payload into a typed ResourceBlock.
 * ReadBlock reads the header, the padded name, the length and the payload in that order, skipping
 * pad bytes so the stream ends at the next block. CreateBlock then picks a reader from a static
 * table keyed by resource id, falling back to a generic reader for unknown ids. LoadData wraps
 * every read, so any read failure surfaces as a PsdImageResourceException.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;

using System;
using System.Collections;

/// <summary>
/// Resource block loader.
/// </summary>
internal sealed class ResourceBlockFactory2
{
    #region Static fields

    /// <summary>
    /// Resource block load methods dictionary.
    /// </summary>
    private static readonly Hashtable ResourceBlockLoadMethods = new Hashtable();

    /// <summary>
    /// Unknown resource block loader.
    /// </summary>
    private static readonly ResourceFactory2 UnknownResourceBlockLoader = new ResourceFactory2();

    #endregion

    #region Static constructor

    /// <summary>
    /// Initializes static members of the <see cref="ResourceBlockFactory2"/> class.
    /// </summary>
    static ResourceBlockFactory2()
    {
        IResourceReader[] readers = new IResourceReader[]
        {
            new GridAndGuidesLoader(),
            new ThumbnailBaseResource(),
            new ThumbnailResource4(),
            new ImageResourceLoaderA(),
            new ImageResourceLoaderB(),
            new ResolutionResourceBlock(),
            new CaptionDigestResourceFactory(),
            new ImageResourceLoaderC(),
            new GlobalAngleResourceFactory(),
            new GlobalAltitudeHandler(),
            new PrintFlagsResourceReader(),
            new HalftoneResourceParser(),
            new ColorTransferResourceLoader(),
            new LayerStateResourceFactory(),
            new LayerGroupInformationLoader(),
            new LayerGroupsEnabledResourceFactory(),
            new LayerSelectionIdsLoader(),
            new UrlListResourceBlock(),
            new PixelAspectRatioHandler(),
            new ImageResourceLoaderD(),
            new DocumentIdsResourceFactory(),
            new VersionInfoResourceLoader(),
            new QuickMaskResourceLoader(),
            new WatermarkResourceLoader(),
            new UnicodeAlphaNamesBlockReader(),
            new XmpResourceBlock(),
            new BackgroundColorLoader(),
            new ImageResourceLoaderE(),
            new WorkingPathResourceLoader(),
            new ResourceBlockFactory(),
            new AnimatedDataSectionParser()
        };

        foreach (IResourceReader reader in readers)
        {
            // Readers are keyed by GetBlockCount(), and the indexer overwrites existing keys. If
            // two readers return the same key, the later one in the array wins.
            ResourceBlockLoadMethods[reader.GetBlockCount()] = reader;
        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Retrieves resource block.
    /// </summary>
    /// <param name="dataStream">Data stream.</param>
    /// <returns>Resource block.</returns>
    public static ResourceBlock ReadBlock(StreamContainer dataStream)
    {
        if (dataStream == null)
        {
            throw new ArgumentNullException("dataStream");
        }
 
        // Get resource block ID, name and resource length
        byte[] resourceSignature = new byte[7];
        // The first seven bytes are a four-byte big-endian signature, a two-byte big-endian id and
        // a one-byte name length.
        LoadData(dataStream, resourceSignature, null);
        int resType = BigEndianConverter.ReadInt32(resourceSignature, 0);
        switch (resType)
        {
            case 0x3842494D:
            case 0x4D654461:
                int id = BigEndianConverter.ReadInt16(resourceSignature, 4);
                byte nameLength = resourceSignature[6];
                byte nameLengthRequested = nameLength;
                // The length byte plus the name is padded to an even count. A length of 3 reads 3
                // bytes, a length of 4 reads 5, and a length of 0 still reads one pad byte. A
                // length of 255 is never incremented, so the byte cannot overflow.
                if ((nameLength + 1) % 2 != 0)
                {
                    nameLengthRequested++;
                }

                resourceSignature = new byte[nameLengthRequested];
                LoadData(dataStream, resourceSignature, null);
                // Only the first nameLength bytes are decoded, which leaves out the pad byte; the
                // encoding used is the one the table string names.
                String name = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109646081)).GetString(resourceSignature, 0, nameLength);

                resourceSignature = new byte[4];
                LoadData(dataStream, resourceSignature, null);
                int resourceSize = BigEndianConverter.ReadInt32(resourceSignature, 0);
                if (resourceSize < 0)
                {
                    throw new PsdImageResourceException("Negative resource length", null);
                }

                resourceSignature = new byte[resourceSize];
                LoadData(dataStream, resourceSignature, null);
                // A payload of odd size is followed by one pad byte, which is skipped so the
                // stream is positioned at the next block. A size of 5 reads 5 bytes and skips 1.
                if (resourceSize % 2 != 0)
                {
                    dataStream.Seek(1, SeekOrigin.Current);
                }

                // The name, id and signature are set after ParseBlock returns, so a reader cannot
                // see them while parsing.
                ResourceBlock resBlock = CreateBlock(id, resourceSignature);
                resBlock.Name = name;
                resBlock.ID = (short)id;
                resBlock.SetSignature(resType);
                return resBlock;
            default:
                throw new PsdImageResourceException("Not supported res. type", null);
        }
    }
    #endregion

    #region Private methods

    /// <summary>
    /// Gets the resource block.
    /// </summary>
    /// <param name="resourceId">The resource ID.</param>
    /// <param name="data">The data.</param>
    /// <returns></returns>
    internal static ResourceBlock CreateBlock(int resourceId, byte[] data)
    {
        ResourceBlock resourceBlock;
        if (ResourceBlockLoadMethods.ContainsKey(resourceId))
        {
            resourceBlock = ((IResourceReader)ResourceBlockLoadMethods[resourceId]).ParseBlock(data);
        }
        else
        {
            resourceBlock = UnknownResourceBlockLoader.ParseBlock(data);
        }

        return resourceBlock;
    }

    private static void LoadData(StreamContainer dataStream, byte[] loadedData, ResourceBlock block)
    {
        try
        {
            // A short read throws inside the try, so the catch below wraps that exception too.
            // Callers only see the outer exception, with the original as its inner exception.
            if (dataStream.Read(loadedData) != loadedData.Length)
            {
                throw new PsdImageResourceException("Unexpected end of resource data", block);
            }
        }
        catch (Exception ex)
        {
            throw new PsdImageResourceException(StringTable.DecodeString(2109642766), block, ex);
        }
    }
    #endregion
}
