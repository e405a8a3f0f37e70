/// <summary>
/// After content is written, writes the style's Attribute298 flag, with unset meaning false.
/// </summary>
internal sealed class MLeaderStyleFlagWriter : MLeaderStyleWriterBase
{
	protected override void OnContentWritten()
	{
		bool? flag = GetStyleObject().Attribute298;
		WriteFlag(flag.GetValueOrDefault());
	}
}
