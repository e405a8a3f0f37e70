/// <summary>
/// Contract for a named binary record that exposes and replaces its bytes, reports emptiness and
/// validity, and looks up names by index.
/// </summary>
internal interface IBinaryRecord
{
	bool IsEmpty();

	bool IsValid();

	string GetName();

	byte[] GetData();

	void SetData(byte[] data);

	int IndexOf(string name);

	void Accept(IDocumentState appCadContext);

	string ToString();
}
