/*
 * Writes a buffered payload's bytes to the given stream unchanged, and reports success even when
 * there is no data to write.
 */
using System.IO;

internal sealed class ImageStreamWriter2 : BinarySerializer
{
    internal override bool WriteImage(ParentState state, System.IO.Stream stream)
    {
        BufferedPayload payload = (BufferedPayload) (object) state;

        if (payload.GetData() != null)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(payload.GetData());
        }
        return true;
    }
}
