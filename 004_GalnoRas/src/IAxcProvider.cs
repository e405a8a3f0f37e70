/// <summary>
/// Read-only source of a TransformMatrix format and a PathBuilder target.
/// </summary>
internal interface IAxcProvider
{
	TransformMatrix Format();

	PathBuilder Target();
}
