/// <summary>
/// Visits a document for RTF saving and counts the OfficeMath nodes it meets. A math shape is
/// created, registered in both the math-to-shape and shape-to-math maps, and given attribute 780
/// only while exactly one OfficeMath has been counted.
/// </summary>
internal sealed class RtfMathShapeVisitor : DocumentVisitor2
{
	private int officeMathCount;

	internal RtfMathShapeVisitor(ZenbeMex.Document document)
		: base(document, ZenbeMex.SaveFormat.Rtf)
	{
	}

	internal override ZenbeMex.VisitorAction VisitOfficeMath(ZenbeMex.Math.OfficeMath math, VisitorContext context)
	{
		officeMathCount++;
		return base.VisitOfficeMath(math, context);
	}

	protected override void VisitOfficeMathShape(ZenbeMex.Math.OfficeMath math, ZenbeMex.Drawing.Shape shape)
	{
	}

	protected override bool InsertShapeForMath(ZenbeMex.Math.OfficeMath math, VisitorContext context)
	{
		// officeMathCount only grows, so only calls made while the count is exactly one create a
		// shape. The method returns false in every case.
		if (officeMathCount == 1)
		{
			ZenbeMex.Drawing.Shape shape = CreateMathShape(math);
			GetShapesByMath().Add(math, shape);
			GetMathsByShape().Add(shape, math);
			shape.SetAttribute(780, string.Empty);
		}
		return false;
	}
}
