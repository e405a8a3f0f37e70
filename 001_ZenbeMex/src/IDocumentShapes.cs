/// <summary>
/// Declares access to a document, a root reader and a settable int count; name-keyed lookups that
/// return nodes, bytes, text or existence; and adding, naming, fetching, removing and clearing
/// shapes and named attribute sets.
/// </summary>
internal interface IDocumentShapes
{
	ZenbeMex.DocumentBase GetDocument();

	TokenReader3 GetRoot();

	int GetCount();

	void SetCount(int count);

	ITextFormatter FindNode(string name);

	byte[] ReadData(string name);

	string ReadText(string name);

	bool Exists(string name);

	void AddShape(ZenbeMex.Drawing.ShapeBase shape);

	void AddNamedShape(string name, ZenbeMex.Drawing.ShapeBase shape);

	ZenbeMex.Drawing.ShapeBase GetShape(string name);

	void ClearShapes();

	bool RemoveShape(ZenbeMex.Drawing.ShapeBase shape);

	void AddNamedNode(string name, ShapeAttributes attributes);

	ShapeAttributes GetNode(string name);

	void SetShapeName(ZenbeMex.Drawing.Shape shape, string name);

	string GetShapeName(ZenbeMex.Drawing.Shape shape);
}
