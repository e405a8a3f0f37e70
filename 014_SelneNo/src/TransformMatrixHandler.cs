/*
 * Routes CMX encode commands: Encode and property key 1 call cerr, and key 2 reads a Matrix from
 * the command's reader and hands it to the context's bzuc. Other keys and EncodeWithTag do
 * nothing, and state is never used.
 */
using SelneNo;

internal sealed partial class TransformMatrixHandler : CmxRecordReader, IEncoder<object>
{
    public void Encode(StreamFilterState command, object state)
    {
        cerr(command);
    }

    public void EncodeWithQuality(StreamFilterState command, object state, byte propertyKey,
        int propertyValue)
    {
        switch (propertyKey)
        {
            case 1:
                cerr(command);
                break;
            case 2:
                ApplyTransformation(command);
                break;
        }
    }

    public void EncodeWithTag(StreamFilterState command, object state, ushort tag)
    {
    }

    private void ApplyTransformation(StreamFilterState state)
    {
        Matrix matrix = state.GetReader().awuf();
        state.GetContext().bzuc(matrix);
    }
}
