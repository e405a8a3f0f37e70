/*
 * Parser entry for the comment message type that reports MessageType.Comment and yields no plot
 * object.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using System;

internal sealed class CommentItemParser : EnumNameProvider
{
    internal override MessageType GetEnumValue()
    {
        MessageType type = MessageType.Comment;
        return type;
    }
    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        // A null properties reference is rejected before the output is assigned.
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923455906));
        }
        plotObject = null;
    }
}
