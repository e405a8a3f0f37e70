/*
 * Base for codecs that read one sized record and check its bounds.
 */
using GalnoRas.Metadata.Exceptions;

internal abstract class SizedRecordCodec
{
    public abstract string GetRecordType();

    public abstract void WriteRecordBody(TrueTypeReader reader);

    public void WriteRecord(IRecordHeader header, TrueTypeReader reader)
    {
        if (header.Label() != this.GetRecordType())
        {
            throw new InvalidFormatException();
        }
        // Minor() is used as the start offset.
        reader.SetPosition((long)header.Minor());
        this.WriteRecordBody(reader);
        long bytesRead = reader.GetPosition() - header.Minor();
        // Throws when the body consumed more bytes than Build() allows; reading fewer is accepted.
        if ((long)header.Build() - bytesRead < 0L)
        {
            throw new InvalidFormatException();
        }
    }
}
