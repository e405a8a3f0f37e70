/*
 * Holds a stroke line width read from a document node's operands and applies it to style output
 * and to the layer's brush.
 */
using Aspose.PSD.FileFormats.Ai;

internal sealed class MappedType21 : IAiDocumentWriter
{
    private float lineWidth;

    public float GetLineWidth()
    {
        return this.lineWidth;
    }

    public void SetLineWidth(float a)
    {
        this.lineWidth = a;
    }
    public void WriteDocument(AiDocument a, AiDocumentContext b, string c, AiFormatVersion d, ValueConverter e)
    {
        // The width is taken from the first operand only when every operand is Integer or Real;
        // otherwise the stored width is left unchanged.
        IRendererBinder[] f = a.wlr(1);
        if (this.AreAllNumeric(f))
        {
            this.SetLineWidth(((ScalarFilterBase)f[0]).GetValue());
        }
        
        this.ApplyOperands(c);
    }
    
    public void WriteStyle(IAttributeSetter a)
    {
        a.aeow().nyn((double)this.GetLineWidth());
    }
    private bool AreAllNumeric(IRendererBinder[] a)
    {
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i].hid() != AiNodeType.Integer && a[i].hid() != AiNodeType.Real)
            {
                return false;
            }
        }
        
        return true;
    }
    
    private void ApplyOperands(string a)
    {
    }
    public void WriteLayer(CanvasContext a, IGraphicsState b)
    {
        // The width is set on a clone of the current brush, or on a new StrokeStyle built from
        // RgbColor(0) when no brush is set, and the result is installed as the brush.
        StrokeStyle c = a.GetBrush();
        StrokeStyle v;
        if (c == null)
        {
           v = new StrokeStyle(new RgbColor(0));
        }
        else {
            v = c.Clone();
        }
        v.Width(this.GetLineWidth());
        a.SetBrush(v);
    }
}
