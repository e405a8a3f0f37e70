/*
 * A positioned text label for drawing: it stores a point and a string, announces itself to a
 * ReportVisitor through VisitBegin, and writes nothing to a TextWriter.
 */
using System.Drawing;
using System.IO;

internal sealed class GroupNode3 : IDrawable
{
	private PointF location;
	
	private string text;
	public GroupNode3(PointF location, string text)
	{
		this.location = location;
		this.text = text;
	}
	
	public override void Accept(ReportVisitor visitor)
	{
		visitor.VisitBegin(this);
	}
	public PointF Location()
	{
		return location;
	}
	
	public string Text()
	{
		return text;
	}
	
	public override void Accept(TextWriter visitor)
	{
	}
}
