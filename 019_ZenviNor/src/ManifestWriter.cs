/*
 * Writes hyperlink XML parts: one for the loader's root table, then one for each item whose
 * archive is non-empty, with each part passed back to the loader's items after it is written.
 */
using System.Collections.Generic;

internal sealed class ManifestWriter
{
    public static void WriteTree(ProjectItemLoader loader, bool indent)
    {
        WriteSheet(loader, loader.Root(), string.Empty, indent);
        // Matching items are gathered first, so the loop over loader.Items() ends before
        // WriteSheet hands new entries to that collection.
        var list = new List<FileEntry>();
        foreach (FileEntry entry in loader.Items()) {
            if (entry.GetArchive().GetCount() > 0)
                list.Add(entry);
        }

        foreach (var entry in list)
            WriteSheet(loader, entry.GetArchive(), entry.GetPath(), indent);
    }

    private static void WriteSheet(ProjectItemLoader loader, SymbolTable table, string path, bool indent)
    {
        int slash = path.LastIndexOf('/');
        // For path "/sheets/s1", slash is 7, folder is "/sheets/" and the part name becomes
        // "/xl/sheets/s1.xml"; a folder already starting with "/xl" gets no prefix.
        string folder = path.Substring(0, slash + 1);
        var entry = new FileEntry(
            string.Format("{0}{1}{2}.xml",
                folder.StartsWith("/xl") ? string.Empty : "/xl",
                folder,
                path.Substring(slash + 1)),
            "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml");

        var emitter = new XmlEmitter(entry.GetStream(), indent);
        emitter.StartDocument("ns");
        emitter.WriteAttribute("xmlns:a", "ns");

        foreach (ResourceDescriptor descriptor in table) {
            emitter.WriteStartElement("hlinkClick");
            emitter.WriteAttribute("r:id", "/xl" + descriptor.ThirdText());
            emitter.WriteAttribute("location", descriptor.FirstText());
            emitter.WriteAttribute("tooltip", descriptor.SecondText());
            // tgtFrame is written only for flagged descriptors.
            if (descriptor.IsFlagged())
                emitter.WriteAttribute("tgtFrame", "_top");
            emitter.WriteEndElement();
        }

        emitter.EndDocument();
        loader.Items().fakg(entry);
    }
}
