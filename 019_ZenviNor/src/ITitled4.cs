/// <summary>
/// Gets and sets a string title.
/// </summary>
internal interface ITitled4 {

	string GetTitle();

	void SetTitle(string value);
}
