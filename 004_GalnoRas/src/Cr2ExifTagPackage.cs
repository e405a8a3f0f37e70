/*
 * Wraps raw tags and keeps one maker-note package under a key taken from the Cr2MakerNotePackage
 * type name. The constructor sets that key, so the setter stores any RawMakerNotePackage under it
 * and the getter reads it back through ToClass<Cr2MakerNotePackage>.
 */
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Formats.Raw.Cr2;
using GalnoRas.Metadata.Formats.Raw.Tag;

internal sealed class Cr2ExifTagPackage : RawExifTagPackage
{
    public Cr2ExifTagPackage(RawTag[] tags) : base(tags)
    {
        makerNoteKey = nameof(Cr2MakerNotePackage);
    }

    internal override void SetRawMakerNotePackage(GalnoRas.Metadata.Formats.Raw.RawMakerNotePackage value)
    {
        SetValue(makerNoteKey, value);
    }

    public override GalnoRas.Metadata.Formats.Raw.RawMakerNotePackage RawMakerNotePackage
    {
        get
        {
            return GetValue(makerNoteKey).ToClass<Cr2MakerNotePackage>();
        }
    }
}
