/*
 * Path segment with one optional transform matrix. Next returns a copy with the matrix cloned. The
 * figure writer draws a straight line from the current position to the point built from the matrix
 * and then moves the position there. The XML writer wraps the matrix summary in one element.
 */
using System.Drawing;

internal sealed class ShapeEffect : IChainable2
{
	private Matrix2 mTransform;

	internal ShapeEffect()
	{
	}

	internal ShapeEffect(Matrix2 transform)
	{
		mTransform = transform;
	}

	public IChainable2 Next()
	{
		// MemberwiseClone alone would leave both instances holding the same matrix reference.
		ShapeEffect effect = (ShapeEffect)MemberwiseClone();
		if (mTransform != null)
			effect.mTransform = mTransform.Clone();

		return effect;
	}

	public void Write(ITextMeasure writer, PathFigure stream)
	{
		PointF pt = writer.ToPoint(GetTransform());
		stream.AddLine(writer.GetPosition(), pt);
		writer.SetPosition(pt);
	}

	public void Write(ElementWriter3 xmlStream)
	{
		xmlStream.WriteStartElement(StringTable2.Lookup(-2076791199));
		ReportWriter3.WriteSummary(GetTransform(), xmlStream);
		xmlStream.WriteEndElement(StringTable2.Lookup(-2076791199));
	}

	public ConnectorKind Read
	{
		get
		{
			return ConnectorKind.Curved;
		}
	}

	internal Matrix2 GetTransform()
	{
		return mTransform;
	}

	internal void SetTransform(Matrix2 transform)
	{
		mTransform = transform;
	}
}
