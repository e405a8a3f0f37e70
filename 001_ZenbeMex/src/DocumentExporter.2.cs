/*
 * Packages a document's fcrz content into an in-memory package and writes the package bytes
 * through the context's ElementWriter. The output is a header string, then each byte through bjza
 * with periodic bjzb line breaks, then bjzi and bjzb. ExportToPart skips everything when agbk is
 * false or fcrz is null.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class DocumentExporter
{
    internal static void ExportToPart(ExportContext context)
    {
        if (!context.agbk())
        {
            return;
        }

        if (context.agbn().fcrz() == null)
        {
            return;
        }

        ElementWriter writer = context.agbu();
        byte[] data = SaveThemePackage(context.agbn());
        writer.bjzb(StringTable.cgza(1247392234));
        writer.bjzd();
        // Column starts at 10, so the first break comes after 119 bytes and each later break after
        // 129.
        int column = 10;
        for (int i = 0; i < data.Length; i++)
        {
            writer.bjza(data[i]);
            column++;
            if (column == 129)
            {
                writer.bjzb();
                column = 0;
            }
        }

        writer.bjzi();
        writer.bjzb();
    }

    static byte[] SaveThemePackage(Document document)
    {
        var saver = new dsw();
        saver.auoo(new SaveContext2(document, null, string.Empty, new OoxmlSaveOptions()));

        var packageSaver = new PackageSaver(saver, null);
        PackageSaver.WriteThemeContent(document.fcrz(), packageSaver, false);
        ModuleDocumentExporter.Export(packageSaver.fbaa(), true);
        MetadataExporter.ExportMetadata(packageSaver.fbaa(), true);

        var stream = new MemoryStream();
        packageSaver.fbaa().SaveTo(stream);
        return stream.ToArray();
    }
}
