/*
 * Reads one PenFactory record from a binary stream: first a UInt32, then a part read by HUq, then
 * a body read by BodyReader, in that fixed order.
 */
namespace Aspose.Drawing
{
    internal sealed class ElementReader : RecordReaderBase
    {
        public ElementReader()
        {
        }

        internal override Record4 ReadElement(System.IO.BinaryReader reader)
        {
            PenFactory record = new PenFactory();
            record.cAiFd((SR) reader.ReadUInt32());
            record.d((CUZ) new HUq().ReadElement(reader));
            record.cAiFd((RecordBody) new BodyReader().ReadElement(reader));
            return record;
        }
    }
}
