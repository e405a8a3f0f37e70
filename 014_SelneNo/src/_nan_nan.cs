/*
 * Holds several independent pieces. XmlElementHandler forwards XML reader callbacks to a
 * ConfigReader, which builds a node tree from start elements, end elements, text and binary
 * blocks. EventRelay keeps a multicast handler list whose add, remove and raise operations all run
 * under one lock. Two CSS property parsers handle border-image-source and the outline shorthand. A
 * builder turns audio style values into bindings, and ArcGeometry3 computes start and sweep angles
 * for an arc between two points.
 */
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Translates reader events into ConfigReader calls: each start element pushes a node with its
/// attributes, each end element pops one, text sets the current node's value, and binary blocks go
/// to the binary sink. currentNode changes only through LoadRoot and ResetNode, not during parsing.
/// </summary>
internal sealed class XmlElementHandler : IXmlNodeHandler, IXmlContentHandler {
    private ConfigReader configReader;

    private SceneNode currentNode;

    public XmlElementHandler(ConfigReader source) {
        configReader = source;
    }

    public SceneNode GetCurrentNode() {
        return currentNode;
    }

    public void ResetNode() {
        currentNode = null;
    }

    public void LoadRoot() {
        currentNode = configReader.GetRootValue();
    }

    public void ReadElement(XmlTextReader reader) {
        // Attributes are read first. ReadAttributes moves the reader back onto the element, so
        // reader.Name on the next line gives the element's name, not an attribute's.
        ItemRegistry2 attributes = ReadAttributes(reader);
        string localName = reader.Name;
        ElementWriter2 writer = configReader.FindWriter(localName);
        // When no writer is registered for the element name, the overload without a writer is
        // used.
        if (writer == null) {
            configReader.PushNode(localName, attributes);
        }
        else {
            configReader.PushNode(localName, attributes, writer);
        }
    }

    public void EndElement(XmlTextReader reader) {
        configReader.PopNode();
    }

    public void ProcessText(string text) {
        configReader.SetNodeValue(text);
    }

    public void ProcessBinary(int id, byte[] data) {
        configReader.GetBinarySink().AddBinary(id, data);
    }

    private ItemRegistry2 ReadAttributes(XmlTextReader reader) {
        ItemRegistry2 attributes = new ItemRegistry2();
        // Walks the attributes in document order; an element without attributes yields an empty
        // registry.
        while (reader.MoveToNextAttribute()) {
            // LocalName drops any namespace prefix, so xml:lang is registered as "lang".
            TextPair attribute = new TextPair(reader.LocalName, reader.Value);
            attributes.Register(attribute);
        }
        // Returns the reader to the element node, so later reads continue from the element rather
        // than from its last attribute.
        reader.MoveToElement();
        return attributes;
    }
}

/// <summary>
/// A thread-safe holder for EventHandler&lt;T0&gt; subscribers. Adding, removing and raising all
/// take syncRoot, so a subscription change never overlaps a raise running on another thread.
/// </summary>
internal sealed class EventRelay<T0> where T0 : System.EventArgs {
    /// <summary>
    /// Null means no subscribers; Delegate.Combine and Delegate.Remove treat null as an empty list.
    /// </summary>
    private System.EventHandler<T0> handlers;

    private object syncRoot = new object();

    public EventRelay() {
    }

    public void AddHandler(System.EventHandler<T0> handler) {
        AddHandlerLocked(handler);
    }

    public void RemoveHandler(System.EventHandler<T0> handler) {
        RemoveHandlerLocked(handler);
    }

    /// <summary>
    /// Compare-and-swap loop that retries until handlers is unchanged between the read and the
    /// swap. Callers already hold syncRoot, so in this class it normally succeeds on the first
    /// pass.
    /// </summary>
    private void CombineHandler(System.EventHandler<T0> handler) {
        System.EventHandler<T0> current = handlers;
        System.EventHandler<T0> expected;
        do {
            expected = current;
            System.EventHandler<T0> combined = (System.EventHandler<T0>)System.Delegate.Combine(expected, handler);
            current = System.Threading.Interlocked.CompareExchange(ref handlers, combined, expected);
        } while (current != expected);
    }

    private void SubtractHandler(System.EventHandler<T0> handler) {
        System.EventHandler<T0> current = handlers;
        System.EventHandler<T0> expected;
        do {
            expected = current;
            // Removes the last occurrence of the handler. Removing a handler that was never added
            // leaves the list as it was, and removing the only handler sets the list back to null.
            System.EventHandler<T0> remaining = (System.EventHandler<T0>)System.Delegate.Remove(expected, handler);
            current = System.Threading.Interlocked.CompareExchange(ref handlers, remaining, expected);
        } while (current != expected);
    }

    /// <summary>
    /// Handlers run while the lock is held, so add and remove calls on other threads wait until
    /// every handler returns. Because Monitor is reentrant, a handler may subscribe or unsubscribe
    /// on the same thread without deadlock. An exception from a handler propagates after the
    /// finally block releases the lock.
    /// </summary>
    public void Raise(object sender, T0 args) {
        object lockObject = syncRoot;
        bool lockTaken = false;
        try {
            // The lockTaken overload lets the finally block exit the monitor only if it was
            // actually entered.
            System.Threading.Monitor.Enter(lockObject, ref lockTaken);
            System.EventHandler<T0> handler = handlers;
            if (handler != null) {
                handler(sender, args);
            }
        }
        finally {
            if (lockTaken) {
                System.Threading.Monitor.Exit(lockObject);
            }
        }
    }

    protected void RemoveHandlerLocked(System.EventHandler<T0> handler) {
        object lockObject = syncRoot;
        bool lockTaken = false;
        try {
            System.Threading.Monitor.Enter(lockObject, ref lockTaken);
            SubtractHandler(handler);
        }
        finally {
            if (lockTaken) {
                System.Threading.Monitor.Exit(lockObject);
            }
        }
    }

    protected void AddHandlerLocked(System.EventHandler<T0> handler) {
        object lockObject = syncRoot;
        bool lockTaken = false;
        try {
            System.Threading.Monitor.Enter(lockObject, ref lockTaken);
            CombineHandler(handler);
        }
        finally {
            if (lockTaken) {
                System.Threading.Monitor.Exit(lockObject);
            }
        }
    }
}

/// <summary>
/// Parses border-image-source. Its only keyword is "auto", registered once in the static
/// constructor into a lookup shared by all instances, and the default value is also Auto.
/// </summary>
internal sealed class BorderImageSourceProperty : GradientAngleParser {
    private static Registry<ValueBase> lookup = new Registry<ValueBase>();

    static BorderImageSourceProperty() {
        lookup.Register("auto", ValueCatalog.StandardProperties.Auto);
    }

    public override string GetName() {
        return "border-image-source";
    }

    public override CssProperty GetKind() {
        return CssProperty.BorderImageSource;
    }

    public override bool IsEmptyAllowed() {
        return false;
    }

    /// <summary>
    /// Returns the shared Auto value itself rather than a new instance.
    /// </summary>
    public override ValueBase CreateRoot() {
        return ValueCatalog.StandardProperties.Auto;
    }

    public override Registry<ValueBase> GetLookup() {
        return lookup;
    }
}

/// <summary>
/// Builds one binding for each value of the source attribute. Every value must report value type 2
/// and be an AudioStyleValue; any other case throws.
/// </summary>
internal sealed class ItemHandlerBuilder : BaseHandler {
    protected override void BuildBindings() {
        AudioStyleValue styleValue = null;
        // The array length equals the value count, so each slot is filled or the method throws
        // before returning.
        Bindings = new Binding[Source.GetValues().Count];
        for (int i = 0; i < Source.GetValues().Count; i++) {
            if (Source.GetValues()[i].GetValueType() == 2) {
                AudioStyleValue candidate = Source.GetValues()[i] as AudioStyleValue;
                // A value that reports type 2 but is not an AudioStyleValue throws ArgumentError
                // naming the attribute.
                if (candidate == null) {
                    throw new ArgumentError(string.Format("Audio style value for attribute \"{0}\" is missed", Source.GetName()));
                }
                styleValue = candidate;
                Bindings[i] = new AudioStyleBinding(styleValue, Source);
            }
            else {
                // Any other value type stops the whole build with ComponentTypeException, which
                // names the attribute and the type that was found.
                throw new ComponentTypeException(string.Format("Unsupported random play audio generator for the attribute \"{0}\": gettype={1};", Source.GetName(), Source.GetValues()[i].GetValueType()));
            }
        }
    }
}

/// <summary>
/// Splits the outline shorthand into three item lists (color, style with width, and offset) and
/// applies each list under its own property name.
/// </summary>
internal sealed class OutlineProperty : PropertyBinderBase {
    public override string GetName() {
        return "outline";
    }

    public override CssProperty GetKind() {
        return CssProperty.Outline;
    }

    public override bool IsEmptyAllowed() {
        return false;
    }

    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important) {
        // Keyword tables are borrowed from the outline-color, outline-style and outline-width
        // parsers registered in the context. Each cast fails if a different parser type is
        // registered for that property.
        Registry<ValueBase> colors = ((NamedValueReader)context.GetParser(CssProperty.OutlineColor)).GetLookup();
        Registry<ValueBase> styles = ((NamedValueReader)context.GetParser(CssProperty.OutlineStyle)).GetLookup();
        Registry<ValueBase> widths = ((TypeNameReader)context.GetParser(CssProperty.OutlineWidth)).GetKnownTypes();
        System.Collections.Generic.List<Context2> colorItems = new System.Collections.Generic.List<Context2>();
        System.Collections.Generic.List<Context2> styleWidthItems = new System.Collections.Generic.List<Context2>();
        System.Collections.Generic.List<Context2> offsetItems = new System.Collections.Generic.List<Context2>();
        // Sorts each item by its numeric kind. Kind 12 goes to all three lists, and kind 27 goes
        // to color only. Kinds 13 through 23 go to offset. Kind 35 is matched as a lower-cased
        // word against each keyword table and joins every list it matches. Any other kind is
        // dropped.
        foreach (Context2 item in ExpressionNode.Detach(value)) {
            switch (item.Kind()) {
                case 12:
                    colorItems.Add(item);
                    styleWidthItems.Add(item);
                    offsetItems.Add(item);
                    break;
                case 35:
                    string text = item.GetText().ToLowerInvariant();
                    // "inherit" is accepted as a color even when the color table does not list it.
                    if ("inherit" == text) {
                        colorItems.Add(item);
                    }
                    if (colors.Find(text) != null) {
                        colorItems.Add(item);
                    }
                    if (styles.Find(text) != null) {
                        styleWidthItems.Add(item);
                    }
                    if (widths.Find(text) != null) {
                        styleWidthItems.Add(item);
                    }
                    break;
                case 27:
                    colorItems.Add(item);
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                    offsetItems.Add(item);
                    break;
            }
        }
        // The base ApplyValue is called three times, in this order; style and width are passed
        // together under the single name "outline-style-width".
        ApplyValue(writer, "outline-color", colorItems, important);
        ApplyValue(writer, "outline-style-width", styleWidthItems, important);
        ApplyValue(writer, "outline-offset", offsetItems, important);
    }
}

internal sealed class ArcGeometry3 {
    /// <summary>
    /// Derives a start angle and a sweep in degrees for an arc drawn on the ellipse inside bounds,
    /// from startPoint to endPoint.
    /// </summary>
    public static void ComputeArcAngles(SelneNo.RectangleF bounds, SelneNo.PointF startPoint, SelneNo.PointF endPoint, ArcDirectionMode direction, out float startAngle, out float sweepAngle) {
        // Angles are measured from the centre of the bounding rectangle.
        float centerX = bounds.X + bounds.Width / 2.0f;
        float centerY = bounds.Y + bounds.Height / 2.0f;
        // Atan2 gives radians in the range -π to π, which become degrees from -180 to 180,
        // measured from the positive x axis.
        startAngle = (float)(System.Math.Atan2(startPoint.Y - centerY, startPoint.X - centerX) * 180 / System.Math.PI);
        float endAngle = (float)(System.Math.Atan2(endPoint.Y - centerY, endPoint.X - centerX) * 180 / System.Math.PI);
        // The raw difference can point either way, so it is normalised below: CW yields a sweep
        // from -360 to 0 and CCW yields 0 to 360.
        sweepAngle = endAngle - startAngle;
        switch (direction) {
            // For example, start 0 and end 90 give a raw sweep of 90, which CW turns into -270.
            // Start 90 and end 0 keep -90 under CW.
            case ArcDirectionMode.CW:
                if (sweepAngle > 0) {
                    sweepAngle -= 360;
                }
                break;
            case ArcDirectionMode.CCW:
            // Any direction other than CW is treated as CCW. For example, start 90 and end 0 give
            // -90, which becomes 270. A sweep of exactly 0, when both points lie at the same
            // angle, is left at 0 in either direction.
            default:
                if (sweepAngle < 0) {
                    sweepAngle += 360;
                }
                break;
        }
    }
}
