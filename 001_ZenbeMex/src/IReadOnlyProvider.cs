/*
 * Covariant query contract that returns a read-only collection of T for a float rectangle.
 */
using System.Collections.Generic;
using System.Drawing;

internal interface IReadOnlyProvider<out T>
{
	IReadOnlyCollection<T> Query(RectangleF actualBounds);
}
