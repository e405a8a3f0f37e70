/*
 * Collects digital signatures from a compound document in two passes: first every stream in one
 * named substorage, then an entries stream at the root. The root stream is read as a header-size
 * flag, a skipped header, one ignored Int32, and then marker-prefixed signature entries read with
 * a key from SignatureKeyStore. Both passes add to the same collection, and invalid signatures are
 * kept but reported through the optional warning callback.
 */
using System.IO;

internal static class SignatureLoader
{
    internal static void LoadSignatures(CompoundDocument document, ZenbeMex.DigitalSignatures.DigitalSignatureCollection signatures, ZenbeMex.IWarningCallback warningCallback)
    {
        LoadStorageSignatures(document, signatures, warningCallback);
        LoadStampSignatures(document, signatures, warningCallback);
    }

    private static void LoadStorageSignatures(CompoundDocument document, ZenbeMex.DigitalSignatures.DigitalSignatureCollection signatures, ZenbeMex.IWarningCallback warningCallback)
    {
        StorageDirectory storage = document.GetRootStorage().GetStorage(StringTable2.Lookup(-2076785104));
        if (storage == null)
            return;

        foreach (string name in storage.Keys)
        {
            // A new ArchiveStreamProvider is created for each stream; a missing substorage simply
            // contributes no signatures.
            SignatureReader.ReadSignatures(storage.GetStream(name), new ArchiveStreamProvider(document), signatures, warningCallback);
        }
    }

    private static void LoadStampSignatures(CompoundDocument document, ZenbeMex.DigitalSignatures.DigitalSignatureCollection signatures, ZenbeMex.IWarningCallback warningCallback)
    {
        var stream = document.GetRootStorage().GetStream(StringTable2.Lookup(-2076785061));
        if (stream == null)
            return;

        // The reader is not disposed, so the document's stream is not closed here.
        var reader = new BinaryReader(stream, System.Text.Encoding.Unicode);
        var headerSize = reader.ReadInt32();
        SkipHeader(reader, headerSize);
        reader.ReadInt32();

        var keyStore = new SignatureKeyStore(document.GetRootStorage());
        ReadSignatureEntries(reader, signatures, keyStore.GetKey(), warningCallback);
    }

    private static void SkipHeader(BinaryReader reader, int headerSize)
    {
        // The header size acts only as a present flag; when positive, two Int32s are skipped, then
        // records of marker, Int32, length and payload until a zero marker followed by 8 skipped
        // bytes. Example: marker 5, an Int32, length 3, three bytes, marker 0, eight bytes.
        if (headerSize > 0)
        {
            reader.ReadInt32();
            reader.ReadInt32();
            while (true)
            {
                var marker = reader.ReadInt32();
                if (marker == 0)
                {
                    reader.ReadBytes(8);
                    break;
                }

                reader.ReadInt32();
                var length = reader.ReadInt32();
                reader.ReadBytes(length);
            }
        }
    }

    private static void ReadSignatureEntries(BinaryReader reader, ZenbeMex.DigitalSignatures.DigitalSignatureCollection signatures, byte[] key, ZenbeMex.IWarningCallback warningCallback)
    {
        // Each entry starts with a nonzero Int32 marker and a zero marker ends the list; a stream
        // lacking one ends in EndOfStreamException from ReadInt32.
        for (var marker = reader.ReadInt32(); marker != 0; marker = reader.ReadInt32())
        {
            var signature = DigitalSignatureReader.ReadDigitalSignature(reader, key);
            signatures.Add(signature);
            if (!signature.IsValid && warningCallback != null)
            {
                warningCallback.Warning(new ZenbeMex.WarningInfo(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.Doc, StringTable2.Lookup(-2076353283)));
            }
        }
    }
}
