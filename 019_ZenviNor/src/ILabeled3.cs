/// <summary>
/// Gets and sets a string label.
/// </summary>
internal interface ILabeled3 {

	string GetLabel();

	void SetLabel(string value);
}
