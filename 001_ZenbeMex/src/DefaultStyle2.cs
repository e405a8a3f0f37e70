/// <summary>
/// Tree node set to the Vml label format at construction and displayed as "vml".
/// </summary>
internal sealed class DefaultStyle2 : TreeNode4
{

	internal DefaultStyle2()
	{
		this.SetFormat(LabelFormat.Vml);
	}

	internal override string GetDisplayText()
	{
		return "vml";
	}
}
