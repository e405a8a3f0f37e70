/// <summary>
/// Holds a PathBuilder target that callers can read and replace.
/// </summary>
internal interface IAxcHolder
{
	PathBuilder Target();

	void SetTarget(PathBuilder target);
}
