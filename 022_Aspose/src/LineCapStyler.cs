/*
 * WriteDocument reads a cap style index from the document's operand, and WriteLayer later applies
 * it to both ends of the canvas stroke, so WriteDocument must run first.
 */
using Aspose.PSD.FileFormats.Ai;
using System.Drawing.Drawing2D;

internal sealed class LineCapStyler : IAiDocumentWriter
{
  private int capStyle;

  public LineCapStyler()
  {
  }

  public void WriteDocument(AiDocument document, AiDocumentContext context, string name, AiFormatVersion version, ValueConverter converter)
  {
    IRendererBinder[] binders = document.GetOperands(1);
    GradientScalarAdapter adapter = binders[0] as GradientScalarAdapter;
    this.capStyle = adapter.GetIndex();
  }

  public void WriteStyle(IAttributeSetter setter)
  {
  }

  public void WriteLayer(CanvasContext canvas, IGraphicsState state)
  {
    StrokeStyle current = canvas.GetBrush();
    // Cloning, or creating a new StrokeStyle when no brush is set, leaves the object returned by
    // GetBrush unmodified.
    StrokeStyle stroke = current == null ? new StrokeStyle(new RgbColor(0)) : current.Clone();
    switch (this.capStyle)
    {
      case 0:
        stroke.StartCap(LineCap.Flat);
        stroke.EndCap(LineCap.Flat);
        break;
      case 1:
        stroke.StartCap(LineCap.Round);
        stroke.EndCap(LineCap.Round);
        break;
      case 2:
        stroke.StartCap(LineCap.Square);
        stroke.EndCap(LineCap.Square);
        break;
      // Indices other than 0, 1 or 2 leave the canvas brush unchanged.
      default:
        return;
    }
    canvas.SetBrush(stroke);
  }
}
