/*
 * Style value that exposes an alignment baseline and an enabled flag. Create wraps a ValueCodeBase
 * in a new instance, and the getters return the stored fields.
 */
using Aspose.Css.Model.Type;

internal sealed partial class BaselineStyle : StyleValueBase
{
	private AlignmentBaseline alignmentBaseline;

	private bool isEnabled;

	internal static BaselineStyle Create(ValueCodeBase A_1)
	{
		return new BaselineStyle(A_1);
	}

	public AlignmentBaseline GetAlignmentBaseline()
	{
		return alignmentBaseline;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}
}
