/*
 * Presents the attachments of a PDF, read through the given extractor, as container items that can
 * be listed and opened as streams. The constructor extracts the attachments once and records, for
 * each distinct name, its position in the extractor's attachment order. OpenItem maps an item's
 * path back to that position and returns the matching contents stream.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using GalnoRas.Parser.Data;
using DraneZo;
using DraneZo.Facades;

/// <summary>
/// Encapsulates PDF container.
/// </summary>
internal sealed class AttachmentContainer : IDisposable, IContainerReader
{
    private PdfExtractor extractor;
    private IList<ContainerItem> items;
    private Dictionary<string, int> indexByPath;
    private ByteCounter root;

    public AttachmentContainer(PdfExtractor pdfExtractor, ByteCounter rootValue)
    {
        extractor = pdfExtractor;
        SetRoot(rootValue);
        LoadAttachments();
    }

    public IEnumerable<ContainerItem> GetItems()
    {
        return items;
    }

    public ByteCounter GetRoot()
    {
        return root;
    }

    private void SetRoot(ByteCounter value)
    {
        root = value;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    public Stream OpenItem(ContainerItem item)
    {
        if (!indexByPath.ContainsKey(item.FilePath))
        {
            // An item whose path was never recorded gives null instead of an exception.
            return null;
        }
        int index = indexByPath[item.FilePath];
        Stream stream = extractor.GetAttachmentInfo()[index].Contents;
        // Rewinding makes every open read from the start, even after an earlier reader has moved
        // the position.
        stream.Position = 0;
        return stream;
    }

    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            extractor = null;
        }
    }

    private void LoadAttachments()
    {
        indexByPath = new Dictionary<string, int>();
        List<ContainerItem> list = new List<ContainerItem>();
        extractor.ExtractAttachment();
        // The position counts every name, duplicates included, so the stored indexes stay aligned
        // with the entries of GetAttachmentInfo(). For a repeated path only the first occurrence
        // is kept.
        int position = 0;
        foreach (string name in extractor.GetAttachNames())
        {
            ContainerItem item = new ContainerItem(this, name, 0, null);
            if (!indexByPath.ContainsKey(item.FilePath))
            {
                indexByPath[item.FilePath] = position;
                list.Add(item);
            }
            position++;
        }
        items = new ReadOnlyCollection<ContainerItem>(list);
    }
}
