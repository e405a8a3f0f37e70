/*
 * Writes a document's macro project into a saved package and does nothing unless the source
 * document reports macros. A project part is created and filled from the VbaProject container. Raw
 * project data, when present, goes into a further part made against it. A settings part is written
 * only when flags or module names exist. It lists one element per set flag bit and one element per
 * module name with fixed attributes.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class VbaMacroWriter
{
    internal static void WriteVbaProject(PackageSaver d)
    {
        if (!d.SourceDocument.HasMacros)
        {
            return;
        }

        // The part must exist first, because both later writers pass it in when creating their own
        // parts.
        DocumentSource3 part = CreateProjectPart(d);
        WriteProjectData(d, part);
        WriteProjectSettings(d, part);
    }

    private static DocumentSource3 CreateProjectPart(PackageSaver d)
    {
        DocumentSource3 result = d.fbaa().duvu(d.fazl(), StringTable.cgza(1247623963), StringTable.cgza(1247623950), d.fbac().crdw());
        // The container built from fjim() writes into the stream that dlms() returns for the new
        // part.
        BinaryContainer container = new(d.SourceDocument.VbaProject.fjim());
        container.bict(result.dlms());
        return result;
    }

    private static void WriteProjectData(PackageSaver d, DocumentSource3 e)
    {
        Document document = d.SourceDocument;
        if (document.VbaProject == null)
        {
            return;
        }

        byte[] array = document.VbaProject.fjhy();
        // With no data nothing is written; otherwise the first 8 bytes of the array are skipped.
        if (array != null)
        {
            d.fbaa().duvu(e, StringTable.cgza(1247623899), StringTable.cgza(1247623877), d.fbac().cred()).dlms()
                .Write(array, 8, array.Length - 8);
        }
    }

    private static void WriteProjectSettings(PackageSaver d, DocumentSource3 e)
    {
        Document document = d.SourceDocument;
        // Either check alone is enough to write the part; with neither, no settings part is
        // created.
        if (HasFlags(document) || HasModules(document))
        {
            DocumentWriter writer = d.fazh(e, StringTable.cgza(1247623817), StringTable.cgza(1247623807), d.fbac().crec(), out _);
            writer.WriteSection(StringTable.cgza(1247623765));
            WriteFlags(d.SourceDocument, writer);
            WriteModules(d.SourceDocument, writer);
            writer.FinishDocument();
        }
    }

    private static bool HasModules(Document d)
    {
        if (d.VbaProject == null)
        {
            return false;
        }

        ICollection<string> collection = d.VbaProject.fjhz();
        return collection != null && collection.Count > 0;
    }

    private static bool HasFlags(Document d)
    {
        return d.fdce() != 0;
    }

    private static void WriteFlags(Document d, XmlDocumentWriter e)
    {
        if (HasFlags(d))
        {
            e.WriteStartElement(StringTable.cgza(1247623743));
            ObjectKind flags = d.fdce();
            // Only the bits 1 to 32 and 256 to 16384 are checked, so the values 64 and 128 produce
            // no element; flags 0x103 write the entries for 1, 2 and 256.
            WriteFlag(flags, 1, StringTable.cgza(1247623715), e);
            WriteFlag(flags, 2, StringTable.cgza(1247623701), e);
            WriteFlag(flags, 4, StringTable.cgza(1247623678), e);
            WriteFlag(flags, 8, StringTable.cgza(1247623654), e);
            WriteFlag(flags, 16, StringTable.cgza(1247623631), e);
            WriteFlag(flags, 32, StringTable.cgza(1247623598), e);
            WriteFlag(flags, 256, StringTable.cgza(1247623564), e);
            WriteFlag(flags, 512, StringTable.cgza(1247623512), e);
            WriteFlag(flags, 1024, StringTable.cgza(1247623467), e);
            WriteFlag(flags, 2048, StringTable.cgza(1247623436), e);
            WriteFlag(flags, 4096, StringTable.cgza(1247623396), e);
            WriteFlag(flags, 8192, StringTable.cgza(1247623366), e);
            WriteFlag(flags, 16384, StringTable.cgza(1247623312), e);
            e.EndElement();
        }
    }

    private static void WriteFlag(ObjectKind d, int e, string x, XmlDocumentWriter y)
    {
        if (((int)d & e) != 0)
        {
            y.Open(x);
        }
    }

    private static void WriteModules(Document d, ElementWriter4 e)
    {
        if (HasModules(d))
        {
            ICollection<string> collection = d.VbaProject.fjhz();
            e.brdo(StringTable.cgza(1247623277));
            foreach (string item in collection)
            {
                e.brdo(StringTable.cgza(1247623262));
                // ToUpper uses the current culture, so this attribute can differ between locales.
                e.eycp(StringTable.cgza(1247641476), item.ToUpper());
                e.eycp(StringTable.cgza(1247623240), item);
                e.eycp(StringTable.cgza(1247623225), StringTable.cgza(1246911136));
                e.eycp(StringTable.cgza(1247623214), StringTable.cgza(1247623192));
                // Closes the module element opened by brdo at the top of the loop; the brdo()
                // after the loop closes the list.
                e.brdo();
            }

            e.brdo();
        }
    }
}
