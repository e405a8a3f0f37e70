/*
 * Holds line style, width, a named color and an opacity, and turns them into an attribute string
 * starting with <ArcD. BuildDescription hands that string to biih and then runs the base
 * description.
 */
using System.Drawing;
using System.Text;

internal sealed class GradientStop3 : NameTableBuilder
{
	/// <summary>
	/// Stores the line settings after the chained constructor passes context to the base.
	/// </summary>
	public GradientStop3(ElementContext2 context, string colorName, string lineStyle, float lineWidth, Color color) : this(context)
	{
		this.colorName = colorName;
		this.lineStyle = lineStyle;
		this.lineWidth = lineWidth;
		this.color = color;
	}

	public GradientStop3(ElementContext2 context) : base(context)
	{
	}

	public float Opacity()
	{
		return this.opacity;
	}

	/// <summary>
	/// Opacity defaults to 1 and is written as the mnAng attribute.
	/// </summary>
	public void Opacity(float value)
	{
		this.opacity = value;
	}

	public override void BuildDescription(ITableWriter writer)
	{
		StringBuilder stringBuilder = new StringBuilder("<ArcD");
		// With no color name, only Color="none" is written, and line style, width and RGB are left
		// out.
		if (!string.IsNullOrEmpty(this.colorName))
		{
			stringBuilder.Append(" LnStyle=\"");
			stringBuilder.Append(this.lineStyle);
			stringBuilder.Append("\" w=\"");
			PointWriter.boet(this.lineWidth, stringBuilder);
			stringBuilder.Append("\" Color=\"");
			stringBuilder.Append(this.colorName);
			stringBuilder.Append("\" R=\"");
			// Each channel is written as its 0–255 value divided by 256, so 255 becomes 0.99609375
			// and 0 stays 0.
			PointWriter.boet((float)((int)this.color.R) / 256f, stringBuilder);
			stringBuilder.Append("\" G=\"");
			PointWriter.boet((float)((int)this.color.G) / 256f, stringBuilder);
			stringBuilder.Append("\" B=\"");
			PointWriter.boet((float)((int)this.color.B) / 256f, stringBuilder);
			stringBuilder.Append("\"");
		}
		else
		{
			stringBuilder.Append(" Color=\"none\"");
		}
		stringBuilder.Append(" mnAng=\"");
		PointWriter.boet(this.opacity, stringBuilder);
		stringBuilder.Append("\"");
		// The assembled text goes to biih first, and base.BuildDescription runs after it.
		this.biih(stringBuilder.ToString());
		base.BuildDescription(writer);
	}

	private string colorName;

	private string lineStyle;

	private float lineWidth;

	private Color color;

	private float opacity = 1f;
}
