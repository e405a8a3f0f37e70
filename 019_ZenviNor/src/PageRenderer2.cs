/*
 * Writes a set of pages as one output. Each page from the subclass's RenderPages is turned into
 * raster bytes; then the total size, a page count with a fixed table of 15 offsets, and the page
 * bytes follow in that order. The size and the first offset both start at 64, which equals the 4 +
 * 15 × 4 bytes of the count and the offset table.
 */
using System.Collections.Generic;
using ZenviNor;

internal abstract class PageRenderer2 : RasterWriterBase
{
    protected abstract List<byte[]> RenderPages(Rectangle bounds);

    public override void __nbf22d352ad9ca62eb44abbf9(Rectangle bounds)
    {
        List<byte[]> pages = RenderRasterPages(bounds);
        int totalSize = GetTotalSize(pages);
        WriteHeader(totalSize);
        WritePageOffsets(pages);
        WritePageData(pages);
    }

    private List<byte[]> RenderRasterPages(Rectangle bounds)
    {
        List<byte[]> pages = RenderPages(bounds);
        for (int i = 0; i < pages.Count; i++)
        {
            pages[i] = RasterBufferFactory.CreateRasterBytes(pages[i], bounds);
        }

        return pages;
    }

    private int GetTotalSize(List<byte[]> pages)
    {
        int size = 64;
        foreach (byte[] page in pages)
        {
            size += page.Length;
        }

        return size;
    }

    private void WritePageOffsets(List<byte[]> pages)
    {
        WriteInt32(pages.Count);
        int offset = 64;
        // Exactly 15 slots are written, and unused ones hold 0. For example, pages of 100 and 50
        // bytes give offsets 64 and 164, then thirteen zeros.
        for (int i = 0; i < 15; i++)
        {
            if (i < pages.Count)
            {
                WriteInt32(offset);
                offset += pages[i].Length;
            }
            else
            {
                WriteInt32(0);
            }
        }
    }

    private void WritePageData(List<byte[]> pages)
    {
        foreach (byte[] page in pages)
        {
            GetStream().Write(page, 0, page.Length);
        }
    }
}
