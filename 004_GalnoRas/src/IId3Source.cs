/*
 * Atom container for an ID3 tag. It exposes the metadata type, checks whether a tag is present,
 * gets the tag, sets it with a validation result, and clears it.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Audio;

internal interface IId3Source : IAtomContainer
{
    MetadataType GetMetadataType();

    bool GetHasId3();

    ID3Tag GetId3Tag();

    ValidationResult2 SetId3Tag(ID3Tag tag);

    void Clear();
}
