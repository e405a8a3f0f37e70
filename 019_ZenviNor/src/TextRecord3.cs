/*
 * Holds a ReportDocument whose string form is written as cp1253-encoded bytes, with a fixed level
 * of 1060 and flags of 4.
 */
using ZenviNor;

[StringValue]
internal sealed class TextRecord3 : BinaryRecord
{
    private ReportDocument payload;
    private int payloadLength;

    public TextRecord3()
    {
        Level = 1060;
    }

    public ReportDocument GetPayload()
    {
        return this.payload;
    }

    public void SetPayload(ReportDocument value)
    {
        payload = value;
        // The length is computed only here, so later changes to the document are written by
        // WriteBody but not reflected in GetBodyLength; a null payload gives length 0 and an empty
        // body.
        payloadLength = 0;
        if (payload != null)
        {
            string xml = payload.ToString();
            byte[] bytes = EncodingHelper2.GetEncoding("cp1253").GetBytes(xml);
            payloadLength = bytes.Length;
        }
    }

    public override int GetBodyLength
    {
        get { return this.payloadLength; }
    }

    public override int GetFlags
    {
        get { return 4; }
    }

    protected override void WriteBody(StreamContainer stream)
    {
        if (payload != null)
        {
            string xml = payload.ToString();
            byte[] bytes = EncodingHelper2.GetEncoding("cp1253").GetBytes(xml);
            stream.Write(bytes);
        }
    }
}
