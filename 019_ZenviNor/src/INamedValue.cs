/// <summary>
/// Reads a name through GetName and writes one through SetName6.
/// </summary>
internal interface INamedValue
{
	string GetName();

	void SetName6(string p0);
}
