/*
 * Parser for the enter-command operation code that looks at the last collected object to pick the
 * next parser. A byte value node holding 65 leads to a RecordReaderState and one holding 88 leads
 * to a DefaultPlotComponent. No objects, a non-byte node or any other value falls back to the base
 * choice.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class EnterCommandParser : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.EnterCommand;
    }
    internal override bool __n9d61eabfa9d1de6bf52303cd()
    {
        return true;
    }
    internal override PlotParserBase __n30bc805a8afac7153d20ac65()
    {
        if (GetObjectCount() <= 0)
        {
            return base.__n30bc805a8afac7153d20ac65();
        }
        // The enumerator is advanced GetObjectCount times, so Current ends on the last object.
        // With three objects it moves three times and stops on the third.
        var enumerator = GetObjects().GetEnumerator();
        for (int i = 0; i < GetObjectCount(); i++)
        {
            enumerator.MoveNext();
        }
        var node = enumerator.Current as ByteValueNode;
        if (node == null)
        {
            return base.__n30bc805a8afac7153d20ac65();
        }

        if (node.GetValue() == 65)
        {
            return new RecordReaderState();
        }

        if (node.GetValue() == 88)
        {
            return new DefaultPlotComponent();
        }

        return base.__n30bc805a8afac7153d20ac65();
    }
    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        plotObject = null;
    }
}
