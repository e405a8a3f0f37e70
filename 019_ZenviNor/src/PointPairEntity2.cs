/*
 * Reads a start and an end 3D point from six CAD XML attribute strings, parsing every coordinate
 * as an invariant-culture float.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using System.Globalization;


internal sealed class PointPairEntity2 : ObjectVisitor
{
	private Cad3DPoint startPoint;
	private Cad3DPoint endPoint;
	/// <summary>
	/// Both points begin null and stay null unless Visit parses all three of their coordinates.
	/// </summary>
	internal PointPairEntity2()
	{
		SetStartPoint(null);
		SetEndPoint(null);
	}
	internal Cad3DPoint StartPoint()
	{
		return startPoint;
	}
	private void SetStartPoint(Cad3DPoint value)
	{
		startPoint = value;
	}
	internal Cad3DPoint EndPoint()
	{
		return endPoint;
	}
	private void SetEndPoint(Cad3DPoint value)
	{
		endPoint = value;
	}
	internal override void Visit(CadXmlAttributes attributes)
	{
		float value = 0f;
		float value2 = 0f;
		float value3 = 0f;
		// Author, version and category give the start point; && stops at the first failed parse,
		// leaving the point unchanged. NumberStyles.Any also accepts group separators, so "1,000"
		// parses as 1000.
		if (float.TryParse(attributes.GetAuthor(), NumberStyles.Any, CultureInfo.InvariantCulture, out value) && float.TryParse(attributes.GetVersion(), NumberStyles.Any, CultureInfo.InvariantCulture, out value2) && float.TryParse(attributes.GetCategory(), NumberStyles.Any, CultureInfo.InvariantCulture, out value3))
		{
			SetStartPoint(new Cad3DPoint(value, value2, value3));
		}
		// The end point uses comment, owner and group, and is set whether or not the start point
		// succeeded.
		if (float.TryParse(attributes.GetComment(), NumberStyles.Any, CultureInfo.InvariantCulture, out value) && float.TryParse(attributes.GetOwner(), NumberStyles.Any, CultureInfo.InvariantCulture, out value2) && float.TryParse(attributes.GetGroup(), NumberStyles.Any, CultureInfo.InvariantCulture, out value3))
		{
			SetEndPoint(new Cad3DPoint(value, value2, value3));
		}
	}
}
