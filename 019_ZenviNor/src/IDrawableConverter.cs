/*
 * Converts one DWF WHIP drawable, together with its page renderer, into a sequence of NodeBase5
 * nodes.
 */
using System.Collections.Generic;

internal interface IDrawableConverter
{
    IEnumerable<NodeBase5> Convert(ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable drawable, DwfPageRenderer renderer);
}
