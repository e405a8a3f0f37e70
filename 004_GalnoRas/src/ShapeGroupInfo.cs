/// <summary>
/// Node in a tree of shape groups that holds its shapes, an id, child groups, a parent group, one
/// shape and coordinates, each read and replaced through a Get/Set pair, and redeclares
/// Equals(object).
/// </summary>
internal interface ShapeGroupInfo
{
	System.Collections.Generic.IList<IDrawingShape> GetShapes();

	void SetShapes(System.Collections.Generic.IList<IDrawingShape> value);

	long GetId();

	void SetId(long value);

	System.Collections.Generic.IList<ShapeGroupInfo> GetChildren();

	void SetChildren(System.Collections.Generic.IList<ShapeGroupInfo> value);

	ShapeGroupInfo GetParent();

	void SetParent(ShapeGroupInfo value);

	IDrawingShape GetShape();

	void SetShape(IDrawingShape value);

	IShapeCoordinates GetCoordinates();

	void SetCoordinates(IShapeCoordinates value);

	bool Equals(object obj);
}
