/*
 * Lists FloatingImage items, either with no argument or for given RectangleF bounds.
 */
using System.Collections.Generic;
using System.Drawing;

internal interface IItemCollection : IReadOnlyProvider<FloatingImage>
{
    IReadOnlyCollection<FloatingImage> Items();

    IReadOnlyCollection<FloatingImage> Items(RectangleF bounds);
}
