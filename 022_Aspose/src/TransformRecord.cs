/*
 * Reads six numeric operands into a stored matrix and later applies that matrix to a canvas.
 * WriteDocument must therefore run before WriteLayer, and WriteStyle does nothing.
 */
using Aspose.PSD.FileFormats.Ai;

internal sealed class TransformRecord : IAiDocumentWriter
{
    public double[] transformMatrix = new double[6];

    public TransformRecord()
    {
    }

    public void WriteDocument(AiDocument value, AiDocumentContext context, string name, AiFormatVersion fileFormat, ValueConverter converter)
    {
        IRendererBinder[] numbers = value.GetOperands(6);
        for (int i = numbers.Length - 1; i >= 0; i--)
        {
            ScalarFilterBase num = numbers[i] as ScalarFilterBase;

            // Operand i goes to slot n-1-i. With six operands, operand 5 lands in slot 0 and
            // operand 0 in slot 5, reversing their order.
            transformMatrix[((i + 1 - numbers.Length) * -1)] = num.GetValue();
        }
    }

    public void WriteStyle(IAttributeSetter value)
    {
        
    }

    public void WriteLayer(CanvasContext context, IGraphicsState state)
    {
        // The zoom is set from the view origin before the stored matrix is concatenated, with only
        // its fourth element negated.
        context.SetZoomX(context.GetViewOrigin().X);
        context.SetZoomY(context.GetViewOrigin().Y);
        context.ConcatenateTransform(new AffineMatrix2((float)transformMatrix[0],
            (float)transformMatrix[1],
            (float)transformMatrix[2],
            (float)(-transformMatrix[3]),
            (float)transformMatrix[4],
            (float)transformMatrix[5]));            
    }
}
