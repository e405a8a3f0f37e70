/*
 * Chooses a style object by the processor's depth: 0, 1 and 2 each map to one class, and any other
 * depth throws FormatException.
 */
using System;

[StringValue]
internal sealed class MessageFactory
{
    public static ChangeNotifier4 Create(Processor processor, PsdImageBlock block)
    {
        switch (processor.GetDepth())
        {
            case 0: return new TintedStyle();
            case 1: return new GradientFillWrapper();
            case 2: return new PatternFill();
            default: throw new FormatException(ResourceStrings2.GetString(-923671153));
        }
    }
}
