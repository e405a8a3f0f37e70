/*
 * Exposes either the embedded part or the plain tag from a document pair's key, and the two are
 * mutually exclusive. HasEmbeddedPart decides which is allowed, and asking for the other one
 * throws InvalidOperationException.
 */
using System;

/// <summary>
/// Gives access to the embedded or plain part of a document pair.
/// </summary>
internal sealed class SectionDataAccessor
{
    private readonly DocumentPair pair;

    public SectionDataAccessor(DocumentPair pair)
    {
        this.pair = pair;
    }

    public bool HasEmbeddedPart()
    {
        return pair.Tertiary().GetKey().HasData();
    }

    public PartReader GetEmbeddedPart()
    {
        if (!HasEmbeddedPart())
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077994285));
        }

        EncryptionInfo2 info = pair.Tertiary();
        // Builds the reader from a copy of the key data with the Standard algorithm, and rejects
        // any result that does not hold exactly one info item.
        PartReader reader = new PartReader(new ContentPart(Algorithms.Standard, info.GetKey().GetData().ToArray()));
        if (reader.GetInfo().Count() != 1)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077994271));
        }

        return reader;
    }

    public OptionalTag GetPlainPart()
    {
        if (HasEmbeddedPart())
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077993680));
        }

        return pair.Tertiary().GetKey().GetTag();
    }

    public DocumentPair GetDocument()
    {
        return pair;
    }
}
