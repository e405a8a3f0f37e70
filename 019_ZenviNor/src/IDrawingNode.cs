/*
 * Node in a drawing tree that carries a label, description, tag and style. Its lists of related
 * items and child nodes can be replaced whole or extended with AddItems and AddChildren. It also
 * holds bounds, an origin and a range, and accepts a visitor.
 */
using System.Collections.Generic;

internal interface IDrawingNode
{
	string GetLabel();

	void SetLabel(string value);

	string GetDescription();

	void SetDescription(string value);

	ArgbColor3 GetStyle();

	List<IRelatedItems> GetItems();

	void SetItems(List<IRelatedItems> items);

	List<IDrawingNode> GetChildren();

	void SetChildren(List<IDrawingNode> children);

	string GetTag();

	void SetTag(string value);

	void SetRange(string start, string end);

	void AddItems(List<IRelatedItems> items);

	void AddChildren(List<IDrawingNode> children);

	void SetBounds(Vector34 min, Vector34 max);

	void SetOrigin(Vector34 origin);

	void Accept(VisitorBase visitor);
}
