/*
 * Recognises a Sony maker note by its header and then reads its TIFF-style directory into a
 * package. GetHasMakerNote has to run first. On success it stores the three-letter signature that
 * goes into the package header, and it leaves the stream just past the 12-byte header, where
 * CreateMakerNotePackage starts reading.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GalnoRas.Metadata.Standards.Exif.MakerNote;

internal sealed class SonyMakerNoteHandler : MakerNoteReaderBase
{
    private string signature;

    /// <summary>
    /// Determines whether the packaged data can be recognized by current implementation.
    /// </summary>
    /// <returns>An indication whether data can be recognized.</returns>
    public override bool GetHasMakerNote()
    {
        // Fewer than 12 bytes cannot hold the 4-byte tag, the one skipped byte and the 7-byte
        // signature.
        if (GetRawData().Length < 12)
            return false;
        GetStream().Seek(0, SeekOrigin.Begin);
        if (GetReader().ReadString(GetStream(), 4) != "SONY")
            return false;
        // The byte after the tag is read only so that it is skipped.
        GetReader().ReadString(GetStream(), 1);

        byte[] rawSignature = GetReader().ReadRaw(GetStream(), 7);
        string signature = GetReader().ReadString(rawSignature);

        this.signature = signature.Substring(0, 3);
        // Only the first three characters choose the case, and the remaining signature bytes are
        // checked inside it.
        switch (this.signature) {
        case "DSC":
        case "CAM":
            // Signature bytes 3 to 6 must be a space followed by three zero bytes, as in "DSC "
            // then 0, 0, 0.
            if (rawSignature[3] == 0x20 && rawSignature[4] == 0x0 && rawSignature[5] == 0x0 && rawSignature[6] == 0x0)
            {
                return true;
            }
            break;
        case "MOB":
            // A signature starting with MOBILE is accepted at once, and any other MOB signature
            // falls through to the same byte check as CAM.
            if (signature.StartsWith("MOBILE"))
            {
                return true;
            }
            goto case "CAM";
        }

        return false;
    }

    /// <summary>
    /// Packages the data.
    /// </summary>
    /// <returns>The packaged data.</returns>
    protected override MakerNotePackage CreateMakerNotePackage()
    {
        long streamPosition = GetStream().Position;
        TiffReader tiffReader = new TiffReader(GetStream(), streamPosition, GetByteOrder());
        // Only directory 0 is read, starting at the current stream position and using the note's
        // byte order.
        IfdDirectory directory = tiffReader.GetDirectory(0u);
        TiffTag2[] entries = ReadEntries((ICollection<TiffTag2>)directory.GetEntries(), tiffReader);
        // The header is "SONY", a space and the stored signature, for example "SONY DSC".
        SonyMakerNotePackage package = new SonyMakerNotePackage(tiffReader.GetDirectories().CreatePackage((ICollection<TiffTag2>)entries));
        package.SetHeader(string.Format(CultureInfo.InvariantCulture, "{0} {1}", "SONY", signature));
        return package;
    }

}
