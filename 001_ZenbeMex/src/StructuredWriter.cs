/*
 * Node whose Write simply asks the visitor to visit a structure.
 */
using ZenbeMex.Fonts;

internal sealed class StructuredWriter : Node4
{
	internal override void Write(StructureVisitor d)
	{
		d.VisitStructure();
	}
}
