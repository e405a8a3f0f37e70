/// <summary>
/// Gets and sets a string caption.
/// </summary>
internal interface ICaptioned3 {

	string GetCaption();

	void SetCaption(string value);
}
