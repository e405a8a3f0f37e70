/// <summary>
/// Maps a layout element to an ElementWrapper by its node kind, casting the element to the node
/// type that the kind implies and passing the color context on. Six numeric kinds share
/// DoubleWrapper, Empty ignores the element, and None or any kind not listed returns null.
/// </summary>
internal static class ObjectFactory2 {
    internal static ElementWrapper CreateWrapper(LayoutElement element, ColorContext colorContext) {
        // If a kind doesn't match the element's runtime type, the cast throws
        // InvalidCastException.
        switch (element.GetNodeKind()) {
        case NodeKind6.Scalar:
            return new ThresholdEffect((ScalarNode)element, colorContext);
        case NodeKind6.Slot:
            return new SlotWrapper((ValueSlot)element, colorContext);
        case NodeKind6.Composite:
            return new CompositeWrapper((CompositeNode)element, colorContext);
        case NodeKind6.Pair:
            return new PairWrapper((LinkedPair)element, colorContext);
        case NodeKind6.Empty:
            return new EmptyWrapper(colorContext);
        case NodeKind6.Complex:
            return new ComplexWrapper((ComplexNode)element, colorContext);
        case NodeKind6.Double:
        case NodeKind6.Single:
        case NodeKind6.Integer:
        case NodeKind6.Percent:
        case NodeKind6.Angle:
        case NodeKind6.Length:
            return new DoubleWrapper((DoubleValueNode)element, colorContext);
        case NodeKind6.None:
        default:
            return null;
        }
    }
}
