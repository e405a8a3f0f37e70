/*
 * Reads one tagged payload at a time from a text reader and turns it into a typed object by its
 * name. ReadValue checks the bsgr match before the exact-name checks, so that test wins over them.
 * Some names have two accepted spellings that lead to the same reader. The byte, stream, content
 * and encoded readers wrap any failure in pqs, while the text, public key and document readers let
 * exceptions pass through.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed partial class TextValueReader : ipk
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly rvb settings;

    public TextValueReader(TextReader textReader)
        : this(textReader, null)
    {
    }

    public TextValueReader(TextReader textReader, rvb settings)
        : base(textReader)
    {
        this.settings = settings;
    }

    public object ReadValue()
    {
        ProtectedPayload payload = cbqy();
        // When cbqy returns no payload, ReadValue returns null instead of throwing.
        if (payload == null)
        {
            return null;
        }
        if (TypeNamer.bsgr(payload.attg(), StringTable.cgza(1246133425)))
        {
            return ctde(payload);
        }
        string name = payload.attg();
        if (name == StringTable.cgza(1246133415))
        {
            return ReadText(payload);
        }
        if (name == StringTable.cgza(1246133398))
        {
            return ReadPublicKey(payload);
        }
        if (name == StringTable.cgza(1246133698) || name == StringTable.cgza(1246133369))
        {
            return ReadContentSource(payload);
        }
        if (name == StringTable.cgza(1246133816) || name == StringTable.cgza(1246133339))
        {
            return ReadByteSource(payload);
        }
        if (name == StringTable.cgza(1247080473) || name == StringTable.cgza(1246133324))
        {
            return ReadEncodedSource(payload);
        }
        if (name == StringTable.cgza(1246133769))
        {
            return ReadStreamSource(payload);
        }
        if (name == StringTable.cgza(1246133754))
        {
            return ReadDocumentModel(payload);
        }
        // A name matching no branch raises IOException, with the name appended to the message.
        throw new IOException(StringTable.cgza(1246133306) + payload.attg());
    }

    private ItemResult ReadPublicKey(ProtectedPayload payload)
    {
        pys parts = pys.dneu((object)payload.atti());
        // The key is built from the first and second values parsed from the payload body, with
        // false passed first.
        return new RsaPublicKey(false, parts.dneu(), parts.dnev());
    }

    private ItemResult ReadText(ProtectedPayload payload)
    {
        return bli.ajsq(payload.atti());
    }

    private ByteSource3 ReadByteSource(ProtectedPayload payload)
    {
        try
        {
            return new ByteSource3(payload.atti());
        }
        catch (Exception ex)
        {
            // The exception text, stack trace included, is appended to the message, so the
            // original type is kept only as text.
            throw new pqs(StringTable.cgza(1246133286) + ex.ToString());
        }
    }

    private StreamSource2 ReadStreamSource(ProtectedPayload payload)
    {
        try
        {
            return new StreamSource2(payload.atti());
        }
        catch (Exception ex)
        {
            throw new pqs(StringTable.cgza(1246133286) + ex.ToString());
        }
    }

    private ContentSource ReadContentSource(ProtectedPayload payload)
    {
        try
        {
            return new ContentSource(payload.atti());
        }
        catch (Exception ex)
        {
            throw new pqs(StringTable.cgza(1246133286) + ex.ToString());
        }
    }

    private DocumentModel2 ReadDocumentModel(ProtectedPayload payload)
    {
        return new DocumentModel2(payload.atti());
    }

    private EncodedSource ReadEncodedSource(ProtectedPayload payload)
    {
        try
        {
            return EncodedSource.bwaz((object)payload.atti());
        }
        catch (Exception ex)
        {
            throw new pqs(StringTable.cgza(1246133249) + ex.ToString());
        }
    }
}
