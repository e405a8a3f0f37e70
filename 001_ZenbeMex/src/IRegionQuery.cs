/*
 * Covariant area query returning read-only T items, so an IRegionQuery<string> can be used where
 * an IRegionQuery<object> is expected.
 */
using System.Collections.Generic;
using System.Drawing;

internal interface IRegionQuery<out T>
{
	IReadOnlyCollection<T> Query(RectangleF area);
}
