/// <summary>
/// Gets a title through GetTitle3 and sets one through SetTitle4.
/// </summary>
internal interface ITitled3
{
	string GetTitle3();

	void SetTitle4(string p0);
}
