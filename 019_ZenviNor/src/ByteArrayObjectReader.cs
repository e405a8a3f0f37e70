/*
 * Replaces the incoming record with a payload holder whose data is a byte run, its length taken
 * from the holder's flags value.
 */
using System.IO;

internal sealed class ByteArrayObjectReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 inputObject, BinaryReader binaryReader)
    {
        PayloadHolder5 payloadHolder = new PayloadHolder5(inputObject);
        payloadHolder.SetData(binaryReader.ReadBytes((int)payloadHolder.GetFlags5()));
        inputObject = payloadHolder;
        return true;
    }
}
