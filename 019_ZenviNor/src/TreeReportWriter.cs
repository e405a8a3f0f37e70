/*
 * Writes an XML listing for the root symbol table and for every entry whose archive is not empty,
 * and stores each listing as a new FileEntry appended to the loader's Items.
 */
using System.Collections.Generic;

internal static class TreeReportWriter
{
    public static void WriteTree(ProjectItemLoader cmxFile, bool useCompression)
    {
        WriteList(cmxFile, cmxFile.Root(), string.Empty /*path root*/, useCompression);

        // Entries are collected first because WriteList appends to Items; writing inside the first
        // loop would enumerate Items while it grows, and listings added here are not themselves
        // listed.
        List<FileEntry> nList = new List<FileEntry>();
        foreach (FileEntry cmxRiffChunk in cmxFile.Items())
        {
            if (cmxRiffChunk.GetArchive().GetCount() > 0)
            {
                nList.Add(cmxRiffChunk);
            }
        }

        foreach (FileEntry cmxRiffChunk in nList)
        {
            WriteList(cmxFile, cmxRiffChunk.GetArchive(), cmxRiffChunk.GetPath(), useCompression);
        }
    }

    private static void WriteList(ProjectItemLoader cmxFile, SymbolTable nodeList, string path, bool compress)
    {
        FileEntry listChunk;
        XmlEmitter writer;

        // The path splits at the last slash, so a/b/c gives parent a/b/ and type c; the empty root
        // path gives -1, which leaves both parts empty.
        int indexOfLastSlash = path.LastIndexOf('/');
        string listChunkParent = path.Substring(0, indexOfLastSlash + 1);
        string listChunkType = path.Substring(indexOfLastSlash + 1);

        // The leading string is inserted only when the parent does not already start with it.
        listChunk = new FileEntry(
                string.Format(ResourceStrings2.GetString(-923390976),
                    listChunkParent.StartsWith(ResourceStrings2.GetString(-923309299)) ? string.Empty : ResourceStrings2.GetString(-923309299),
                    listChunkParent,
                    listChunkType),
                ResourceStrings2.GetString(-923402007)
            );
        writer = new XmlEmitter(listChunk.GetStream(), compress);

        writer.StartDocument(ResourceStrings2.GetString(-923390491));
        writer.WriteAttribute(ResourceStrings2.GetString(-923396443), ResourceStrings2.GetString(-923390479));

        // One element per node with three text attributes; a fourth attribute is added only for
        // flagged nodes.
        foreach (ResourceDescriptor node in nodeList)
        {
            writer.WriteStartElement(ResourceStrings2.GetString(-923390530));
            writer.WriteAttribute(ResourceStrings2.GetString(-923390562), node.FirstText());
            writer.WriteAttribute(ResourceStrings2.GetString(-923390619), node.SecondText());
            writer.WriteAttribute(ResourceStrings2.GetString(-923390581), node.ThirdText());

            if (node.IsFlagged())
            {
                writer.WriteAttribute(ResourceStrings2.GetString(-923390614), ResourceStrings2.GetString(-923390599));
            }

            writer.WriteEndElement();
        }

        writer.EndDocument();

        // The listing joins Items only after EndDocument has run.
        cmxFile.Items().Add(listChunk);
    }
}
