using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// This <see cref="ILayerResourceLoader"/> implementation parses "8BIM" layer effects resources
/// ("lfx2", "lfxs" and "lmfx") stored as OS type structures.
/// </summary>
internal sealed class FxResourceLoader : ILayerResourceLoader
{
    /// <summary>
    /// Defines whether the structures are read directly from the input stream or from a copy of the resource data.
    /// </summary>
    private bool useNativeSignatureLoader;

    /// <summary>
    /// Initializes a new instance of the <see cref="FxResourceLoader"/> class.
    /// </summary>
    public FxResourceLoader()
    {
        this.SetInPlace(true);
    }

    /// <summary>
    /// Gets a value indicating whether the structures are read directly from the input stream.
    /// </summary>
    /// <returns> <c>true</c> if the structures are read in place. </returns>
    internal bool GetInPlace()
    {
        return this.useNativeSignatureLoader;
    }

    /// <summary>
    /// Instructs the loader to read the structures directly from the input stream
    /// or from a copy of the resource data.
    /// </summary>
    /// <param name="value">if set to <c>true</c> [value].</param>
    internal void SetInPlace(bool value)
    {
        this.useNativeSignatureLoader = value;
    }

    /// <summary>
    /// Determines whether this instance can load the specified resource from a stream.
    /// </summary>
    /// <param name="stream">The input stream.</param>
    /// <param name="length">The layer resource length.</param>
    /// <returns>
    /// Returns <c>true</c> if this instance can load the specified resource from a stream otherwise, <c>false</c>.
    /// </returns>
    public bool CanLoad(StreamContainer stream, int length)
    {
        bool canLoad = false;

        byte[] buffer = new byte[8];
        // Fewer than eight bytes means the stream is too short to hold a signature and key, so the
        // resource is not claimed.
        if (stream.Read(buffer) == 8)
        {
            // Both values are read big-endian, which is how the four-character codes are compared
            // as integers.
            int key32 = BigEndianConverter.ReadInt32(buffer, 0);
            int keyResId = BigEndianConverter.ReadInt32(buffer, 4);

            // "8BIM" followed by "lfx2", "lfxs" or "lmfx"
            canLoad = key32 == 0x3842494d
                      && (0x6c667832 == keyResId
                          || 0x6c667873 == keyResId
                          || 0x6c6d6678 == keyResId);
        }

        return canLoad;
    }

    /// <summary>
    /// Loads a resource from the input stream.
    /// </summary>
    /// <param name="stream">The input stream.</param>
    /// <param name="length">The layer resource length.</param>
    /// <returns>
    /// The loaded resource.
    /// </returns>
    public LayerResource Load(StreamContainer stream, int length)
    {
        // Skips the eight-byte signature and key; only the key is needed to choose the resource
        // type.
        byte[] buffer = PsdStringIO.ReadBytes(stream, 8L);
        int resId = BigEndianConverter.ReadInt32(buffer, 4);

        // Get the resource type
        BaseFxResource resource = GetResourceByIdentifier(resId);
        // The name is used only in error messages.
        string actualResourceType = resource.GetType().Name;

        buffer = PsdStringIO.ReadBytes(stream, 4L);
        int subLength = BigEndianConverter.ReadInt32(buffer, 0);
        // A negative length or one larger than the whole resource is rejected before any positions
        // are computed from it.
        if (subLength < 0 || subLength > length)
        {
            throw new PsdImageException(string.Concat(actualResourceType + " has wrong length"));
        }

        // The end position marks where the next resource begins and is used to realign the stream
        // at the end.
        long basePos = stream.Position;
        long endPos = basePos + subLength;

        // Seeks to absolute position 12, so the stream is expected to start at this resource's
        // signature.
        stream.Seek(12, SeekOrigin.Begin);

        // Load actual version of the OS type structure
        buffer = PsdStringIO.ReadBytes(stream, 4L);
        int typeVersion = BigEndianConverter.ReadInt32(buffer, 0);
        // Only version zero is accepted.
        if (typeVersion != 0)
        {
            throw new PsdImageException(string.Concat(actualResourceType + " has wrong version"));
        }

        // Check for OS structure
        buffer = PsdStringIO.ReadBytes(stream, 4L);
        int key16 = BigEndianConverter.ReadInt32(buffer, 0);
        // The descriptor version must be 16; any other value stops loading.
        if (key16 != 16)
        {
            throw new PsdImageException(string.Concat(actualResourceType + " has wrong OS structure version"));
        }

        // In place reading parses directly from the input; the other branch first copies the bytes
        // up to the end position.
        if (this.GetInPlace())
        {
            string osTypeName;
            ClassID osClassId;

            OSTypeStructure[] storage =
                OSTypeStructuresRegistry.LoadStructure(stream, out osTypeName, out osClassId);

            resource.SetStorageInternal(EffectDescriptorFactory.ReadStructures(storage));
        }
        else
        {
            // A negative size means the headers ran past the declared end.
            long subResourceDataSize = endPos - stream.Position;
            if (subResourceDataSize < 0)
            {
                throw new PsdImageException(string.Concat(actualResourceType + " has wrong length"));
            }

            byte[] bufferResourceData = PsdStringIO.ReadBytes(stream, subResourceDataSize);

            // Load the OS structure from a copy of the resource data
            using (StreamContainer streamTemp = new StreamContainer(new System.IO.MemoryStream(bufferResourceData), true))
            {
                OSTypeStructure[] storage = OSTypeStructuresRegistry.LoadStructure(streamTemp, out _, out _);
                resource.SetStorageInternal(EffectDescriptorFactory.ReadStructures(storage));
            }
        }

        // Always moves to the declared end, whatever the parser consumed, so later reads start at
        // the next resource.
        stream.Seek(endPos, SeekOrigin.Begin);

        return resource;
    }

    /// <summary>
    /// Gets the resource by the Os type resource descriptor.
    /// </summary>
    /// <param name="resourceDescriptor">The resource descriptor.</param>
    /// <returns>
    /// The resource instance.
    /// </returns>
    private static BaseFxResource GetResourceByIdentifier(int resourceDescriptor)
    {
        // Any other key leaves null; CanLoad filters keys to the three handled here.
        BaseFxResource resource = null;

        switch (resourceDescriptor)
        {
            case 0x6c667832:
                resource = new Lfx2Resource();
                break;
            case 0x6c667873:
                resource = new IfxsResource();
                break;

            case 0x6c6d6678:
                resource = new ImfxResource();
                break;
        }

        return resource;
    }
}
