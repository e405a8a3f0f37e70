/*
 * Reads an image stream block by block. After a signature check, it reads each block header, loads
 * the block's object and collects loadable items. When an object of ReservedBase type appears, it
 * builds and returns a PsdRasterImage over the items gathered so far. Blocks it does not recognize
 * are skipped using their length.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;

internal sealed partial class PsdImageLoader3 : CodecBase, IImageLoader
{
    /// <summary>
    /// lock for the Load method
    /// </summary>
    private static readonly Object loadLock = new object();

    /// <summary>
    /// Loads the image.
    /// </summary>
    /// <param name="loadOptions">Load options (optional, set as null if not needed).</param>
    public Image Load(StreamContainer container, LoadOptions loadOptions)
    {
        container.SeekBegin();
        if (!hfb(container))
            throw new ImageLoadException(StringTable.szd(1625683325));
        StreamWrapper psdImage = new StreamWrapper(container.Stream);
        ImageLoadState thisCopy;
        LoadedObject resItem;
        List<LoadableItem> children = new List<LoadableItem>();
        thisCopy = new ImageLoadState();
        while (container.Position < container.Length)
        {
            BuilderBase psdBlock;
            // loadLock is static, so header reads are serialized across all loader instances and
            // threads.
            lock (loadLock)
                psdBlock = BlockReader.jeh(psdImage);
            if (psdBlock == null)
            {
                int blockLength = psdImage.afdu();
                // Skips the stated length plus 8. For example, a length of 100 moves 108 bytes
                // forward from the current position.
                psdImage.Seek(blockLength + 8, SeekOrigin.Current);
                continue;
            }
            resItem = psdBlock.fed(psdImage, loadOptions);
            if (hfb(resItem, thisCopy))
                continue;
            if (resItem is LoadableItem)
                children.Add((LoadableItem)resItem);
            else if (resItem is ReservedBase)
            {
                RasterPixelLoader thisObj = new RasterPixelLoader(thisCopy, children, loadOptions, __n0d11cf1633b730d2c820a1e9());
                PsdRasterImage img = PsdRasterImage.gej(thisCopy, thisObj);
                img.gej(thisCopy);
                return img;
            }
        }
        // Reached only when the stream ends without any ReservedBase object.
        return null;
    }
}
