/*
 * Serializes a ViewState3 as an Int32 depth followed by its bounds. RectangleIO2 handles the
 * bounds when GetEnabled is true and RectangleFSerializer handles them otherwise, so reading and
 * writing must see the same enabled value.
 */
using System.IO;

internal sealed class ObjectSerializer8 : HeaderCodec
{
    public override bool Read(ref CadEntityFlags item, BinaryReader bufferReader, DecoderTables3 processingFlags)
    {
        ViewState3 viewState = new ViewState3(item);
        viewState.SetDepth(bufferReader.ReadInt32());
        // The bounds format is chosen from the state built from item, not from the stream.
        if (viewState.GetEnabled())
        {
            viewState.SetBounds(RectangleIO2.ReadRectangle(bufferReader));
        }
        else
        {
            viewState.SetBounds(RectangleFSerializer.ReadRectangleF(bufferReader));
        }

        // The caller's item is replaced with the populated ViewState3 through the ref parameter.
        item = viewState;
        return true;
    }

    public override void Write(CadEntityFlags item, BinaryWriter bufferWriter, ResourceHolder7 processingFlags)
    {
        ViewState3 viewState = item as ViewState3;
        bufferWriter.Write(viewState.GetDepth());
        if (viewState.GetEnabled())
        {
            RectangleIO2.WriteRectangle(viewState.GetBounds(), bufferWriter);
            return;
        }

        RectangleFSerializer.WriteRectangleF(viewState.GetBounds(), bufferWriter);
    }
}
