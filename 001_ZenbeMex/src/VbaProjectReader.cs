/*
 * Loads the macro-related parts of a document package into the document: the VBA project storage,
 * its optional signature, and the optional data part that lists events and macro attributes.
 * LoadVba drives the sequence. The project part is found from the main part, and the signature and
 * data parts are then found from the project part, so nothing else is read when the project part
 * is absent. The data part is walked element by element with a token reader, and elements it does
 * not recognize are skipped.
 */
using ZenbeMex;

/// <summary>
/// Reads the VBA project, its signature and the VBA data parts of a document package.
/// </summary>
internal sealed class VbaProjectReader
{
    public VbaProjectReader()
    {
    }

    /// <summary>
    /// Loads the VBA parts of the package into the document.
    /// </summary>
    internal static void LoadVba(DocumentContext context)
    {
        // Besides returning the part, ReadVbaProjectPart stores the parsed project storage on the
        // document.
        DocumentSource3 vbaPart = ReadVbaProjectPart(context);
        if (vbaPart == null)
        {
            return;
        }

        // The signature is applied only when the document has a VbaProject, and this is checked
        // after the project storage has been stored.
        if (context.Document.VbaProject != null)
        {
            context.Document.VbaProject.SetData(ReadSignature(context, vbaPart));
        }

        ReadVbaData(context, vbaPart);
    }

    private static DocumentSource3 ReadVbaProjectPart(DocumentContext context)
    {
        // The project part is found through the main part's relationships using the VBA project
        // relationship type. Null means the package has no project part.
        DocumentSource3 part = context.GetRelatedPart(context.GetMainPart(), context.GetRelationshipTypes().GetVbaProject());
        if (part == null)
        {
            return null;
        }

        // The part stream is read as a binary container, and its root storage becomes the
        // document's VBA data, with null as the second argument.
        BinaryContainer container = new BinaryContainer(part.GetStream());
        context.Document.SetVbaData(container.GetRootStorage(), null);
        return part;
    }

    /// <summary>
    /// Reads the signature part and prefixes it with its length and the header size.
    /// </summary>
    private static byte[] ReadSignature(DocumentContext context, DocumentSource3 vbaPart)
    {
        DocumentSource3 signaturePart = context.GetRelatedPart(vbaPart, context.GetRelationshipTypes().GetVbaSignature());
        if (signaturePart == null)
        {
            // A missing signature part yields null, and LoadVba still passes that null to SetData.
            return null;
        }

        // The result holds the signature length, then the header size 8, each written as a 32-bit
        // integer, then the signature bytes. For a 100-byte signature the array is 108 bytes long,
        // with 100 at offset 0, 8 at offset 4 and the signature from offset 8.
        int length = (int)signaturePart.GetStream().Length;
        byte[] result = new byte[8 + length];
        ArrayHelper.WriteInt32(length, result, 0);
        ArrayHelper.WriteInt32(8, result, 4);
        StreamHelper2.ReadExactly(signaturePart.GetStream(), result, 8, length);
        return result;
    }

    private static void ReadVbaData(DocumentContext context, DocumentSource3 vbaPart)
    {
        DocumentSource3 dataPart = context.GetRelatedPart(vbaPart, context.GetRelationshipTypes().GetVbaData());
        if (dataPart == null)
        {
            return;
        }

        // Each iteration places the reader on the next child element. One name leads to
        // ReadEvents, another to ReadMacros, and any other child is skipped.
        TokenReader3 reader = new TokenReader3(dataPart.GetStream());
        while (reader.ReadToChild(StringTable.GetString(1247642324)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247642351))
            {
                ReadEvents(reader, context.Document);
            }
            else if (name == StringTable.GetString(1247642335))
            {
                ReadMacros(reader, context.Document);
            }
            else
            {
                reader.Skip();
            }
        }
    }

    private static void ReadEvents(BoolParser reader, Document document)
    {
        // Flags start at None, so an events element with no recognized children stores None. A
        // repeated child sets the same flag again with no further effect.
        ObjectKind events = ObjectKind.None;
        // The loop is bounded by the same element name that ReadVbaData matched for this branch,
        // so it visits only that element's children.
        while (reader.ReadToChild(StringTable.GetString(1247642351)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247642298))
                events |= ObjectKind.New;
            else if (name == StringTable.GetString(1247642280))
                events |= ObjectKind.Open;
            else if (name == StringTable.GetString(1247642242))
                events |= ObjectKind.Close;
            else if (name == StringTable.GetString(1247642269))
                events |= ObjectKind.Sync;
            else if (name == StringTable.GetString(1247642230))
                events |= ObjectKind.XmlAfterInsert;
            else if (name == StringTable.GetString(1247642193))
                events |= ObjectKind.XmlBeforeDelete;
            else if (name == StringTable.GetString(1247642163))
                events |= ObjectKind.ContentControlAfterInsert;
            else if (name == StringTable.GetString(1247642123))
                events |= ObjectKind.ContentControlBeforeDelete;
            else if (name == StringTable.GetString(1247642082))
                events |= ObjectKind.ContentControlOnExit;
            else if (name == StringTable.GetString(1247642055))
                events |= ObjectKind.ContentControlOnEnter;
            else if (name == StringTable.GetString(1247642011))
                events |= ObjectKind.StoreUpdate;
            else if (name == StringTable.GetString(1247641985))
                events |= ObjectKind.ContentControlContentUpdate;
            else if (name == StringTable.GetString(1247641951))
                events |= ObjectKind.BuildingBlockAfterInsert;
            else
                reader.Skip();
        }

        // The combined flags are stored once, after all children have been read.
        document.SetVbaData(events);
    }

    private static void ReadMacros(BoolParser reader, Document document)
    {
        // Only children with one particular name are read, and their values come from attributes,
        // not child elements.
        while (reader.ReadToChild(StringTable.GetString(1247642335)))
        {
            if (reader.GetLocalName() == StringTable.GetString(1247641904))
            {
                ReadMacroAttributes(reader, document);
            }
            else
            {
                reader.Skip();
            }
        }
    }

    private static void ReadMacroAttributes(BoolParser reader, Document document)
    {
        // Every attribute of the current element is visited. Only one attribute name is used, and
        // only when the document has a VbaProject, whose SetData then receives that attribute's
        // string value.
        while (reader.MoveToNextAttribute())
        {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247144043) && document.VbaProject != null)
            {
                document.VbaProject.SetData(reader.GetValue());
            }
        }
    }
}
