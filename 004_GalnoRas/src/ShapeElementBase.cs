/*
 * Abstract resource that satisfies ImageElement by leaving Bytes to subclasses.
 */
using System.Runtime.CompilerServices;

internal abstract class ShapeElementBase : ResourceBase2, ImageElement
{
	[SpecialName]
	public abstract byte[] Bytes();
}
