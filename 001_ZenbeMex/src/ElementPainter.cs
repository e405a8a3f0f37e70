/*
 * Wraps one Matrix2 as a chainable element whose kind is always Transform. It either moves a
 * measure's position to the point ToPoint derives from the matrix, or writes the matrix summary
 * between writer calls tagged "O".
 */
using System.Drawing;

internal sealed class ElementPainter : IChainable2
{
	private Matrix2 mMatrix;
	
	internal ElementPainter()
	{
	}
	
	internal ElementPainter(Matrix2 matrix)
	{
		this.mMatrix = matrix;
	}
	
	public IChainable2 Next()
	{
		// MemberwiseClone shares mMatrix, so the copy's matrix is replaced by awmo's result; a
		// null matrix stays null in the copy.
		ElementPainter result = (ElementPainter)MemberwiseClone();
		if (this.mMatrix != null) {
			result.mMatrix = mMatrix.awmo();
		}
		return result;
	}
	
	public void Write(ITextMeasure measure, PathFigure figure)
	{
		PointF p = measure.ToPoint(Paint());
		measure.SetPosition(p);
	}
	
	public void Write(ElementWriter3 writer)
	{
		writer.efsg("O");
		ReportWriter3.WriteSummary(this.Paint(), writer);
		writer.efsh("O");
	}
	
	public ConnectorKind Read()
	{
		return ConnectorKind.Transform;
	}
	
	internal Matrix2 Paint()
	{
		return mMatrix;
	}
	
	internal void Paint(Matrix2 value)
	{
		this.mMatrix = value;
	}
}
