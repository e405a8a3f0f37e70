/// <summary>
/// Parses an OpenType DSIG table from a TrueTypeReader. WriteRecordBody saves the reader position
/// at the start of the table. It then reads the header: a 32-bit version, a 16-bit signature count
/// and 16-bit flags cast to OpenTypeDigitalSignatureFlags. Next it reads one SignatureRecord for
/// each counted entry, in order, and stores the array. Only after every record is read does
/// ReadSignatures pass the saved table start to each record's ReadContent. The DSIG format measures
/// each signature block's offset from that start. A count of zero gives an empty array and no
/// content reads. Callers read the parsed values only through getters, since every setter is
/// private.
/// </summary>
internal sealed class OpenTypeSignatureTable : SizedRecordCodec
{
    #region Tag Info

    private uint version;
    private ushort signatureCount;
    private GalnoRas.Metadata.Formats.Font.OpenTypeDigitalSignatureFlags flags;
    private SignatureRecord[] records;
    #endregion
    #region Summary Info


    public uint GetVersion()
    {
        return this.version;
    }

    private void SetVersion(uint value)
    {
        this.version = value;
    }


    public ushort GetSignatureCount()
    {
        return this.signatureCount;
    }

    private void SetSignatureCount(ushort value)
    {
        this.signatureCount = value;
    }


    public GalnoRas.Metadata.Formats.Font.OpenTypeDigitalSignatureFlags GetFlags()
    {
        return this.flags;
    }

    private void SetFlags(GalnoRas.Metadata.Formats.Font.OpenTypeDigitalSignatureFlags value)
    {
        this.flags = value;
    }


    public SignatureRecord[] GetRecords()
    {
        return this.records;
    }

    private void SetRecords(SignatureRecord[] value)
    {
        this.records = value;
    }
    #endregion
    #region Methods

    public override string GetRecordType()
    {
        return "DSIG";
    }

    public override void WriteRecordBody(TrueTypeReader reader)
    {
        var tableOffset = reader.GetPosition();

        // Header
        this.SetVersion(reader.ReadUInt32());
        this.SetSignatureCount(reader.ReadUInt16());
        this.SetFlags(
            (GalnoRas.Metadata.Formats.Font.OpenTypeDigitalSignatureFlags) reader.ReadUInt16());

        // Table records
        var signatureRecords = new SignatureRecord[this.GetSignatureCount()];
        for (int i = 0; i < signatureRecords.Length; i++)
        {
            signatureRecords[i] = SignatureRecord.ReadRecord(reader);
        }

        this.SetRecords(signatureRecords);

        // Signature
        this.ReadSignatures(tableOffset, signatureRecords, reader);
    }

    private void ReadSignatures(long tableOffset, SignatureRecord[] signatureRecords, TrueTypeReader reader)
    {
        foreach (var record in signatureRecords)
        {
            record.ReadContent(tableOffset, reader);
        }
    }
    #endregion
}
