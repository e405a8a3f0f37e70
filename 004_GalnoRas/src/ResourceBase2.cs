/*
 * Abstract composite node that redeclares the inherited Target getter and setter as abstract. It
 * adds a read-write text-body style, a read-write style name and a read-only description.
 */
using System.Runtime.CompilerServices;

internal abstract class ResourceBase2 : CompositeNode4
{
	[SpecialName]
	internal abstract override IShapeStyle Target();

	[SpecialName]
	internal abstract override void SetTarget(IShapeStyle target);

	internal abstract ITextBody Style();

	internal abstract void SetStyle(ITextBody style);

	internal abstract string StyleName();

	internal abstract void SetStyleName(string styleName);

	internal abstract string Description();
}
