/// <summary>
/// Holds a TransformMatrix format that can be read and replaced.
/// </summary>
internal interface IFormatHolder
{
	TransformMatrix Format();

	void SetFormat(TransformMatrix format);
}
