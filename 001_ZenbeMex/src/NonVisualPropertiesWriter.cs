/*
 * Writes the non-visual properties of a drawing shape as XML through the context's markup writer.
 * Write decides whether to wrap the output in a container element. WriteDrawingProperties emits
 * id, name and optional hyperlink and extensions, and WriteSpecificProperties dispatches on the
 * specific-properties kind to one writer per kind. Each per-kind writer opens its element, writes
 * attributes first, then the locks through WriteLocks, then extensions. The Get*Name methods map
 * enum values to element and attribute names and throw ArgumentException for any value they do not
 * list.
 */
using System;
using ZenbeMex;

internal static class NonVisualPropertiesWriter
{
    /// <summary>
    /// Shapes without non-visual properties produce no output at all.
    /// </summary>
    internal static void Write(string prefix, DmlShape shape, DmlWriterContext context)
    {
        if (shape.GetNonVisualProperties() == null)
        {
            return;
        }

        // For these four prefixes no container element is written. Drawing properties are written
        // only when the shape's node is a group shape, and the specific properties follow
        // directly.
        if (prefix == EncryptedStrings.Get(-746332164) || prefix == EncryptedStrings.Get(-746060230) || prefix == EncryptedStrings.Get(-745847383) || prefix == EncryptedStrings.Get(-746338457))
        {
            if (shape.GetNode() != null && shape.GetNode().NodeType == NodeType.GroupShape)
            {
                WriteDrawingProperties(prefix, shape.GetNonVisualProperties().GetDrawingProperties(), context);
            }
            WriteSpecificProperties(prefix, context, shape);
            return;
        }

        // The container name comes from the kind stored on the non-visual properties, while
        // WriteSpecificProperties dispatches on the specific properties' own kind.
        string elementName = string.Format(EncryptedStrings.Get(-745935001), prefix, GetContainerName(shape.GetNonVisualProperties().GetKind()));
        XmlMarkupWriter writer = context.GetWriter();
        writer.StartElement(elementName);
        // Content parts get only the specific-properties child inside the container, with no
        // drawing-properties element.
        if (shape.GetNonVisualProperties().GetKind() != NonVisualKind.ContentPart)
        {
            WriteDrawingProperties(prefix, shape.GetNonVisualProperties().GetDrawingProperties(), context);
        }
        // Always after the drawing properties and before the container closes, so the specific
        // element is the container's last child.
        WriteSpecificProperties(prefix, context, shape);
        writer.EndElement(elementName);
    }

    /// <summary>
    /// A null argument writes nothing. Otherwise the id and name attributes are always written,
    /// while description and hidden go through the optional and flag writers. The hyperlink child
    /// precedes the extension list.
    /// </summary>
    private static void WriteDrawingProperties(string prefix, NonVisualDrawingProperties properties, DmlWriterContext context)
    {
        if (properties == null)
        {
            return;
        }

        XmlMarkupWriter writer = context.GetWriter();
        string elementName = string.Format(EncryptedStrings.Get(-746332275), prefix);
        writer.StartElement(elementName);
        int id = properties.GetId();
        writer.WriteAttribute(EncryptedStrings.Get(-745882630), id.ToString());
        writer.WriteAttribute(EncryptedStrings.Get(-745893540), properties.GetName());
        writer.WriteOptionalAttribute(EncryptedStrings.Get(-746343311), properties.GetDescription());
        writer.WriteFlagAttribute(EncryptedStrings.Get(-745916085), properties.GetHidden());
        HyperlinkInfo hyperlink = properties.GetHyperlink();
        if (hyperlink != null)
        {
            HyperlinkWriter.Write(EncryptedStrings.Get(-746334854), hyperlink.GetRelationshipId(), hyperlink.GetTooltip(), hyperlink.GetAction(), hyperlink.GetExtensions(), context);
        }
        ExtensionListWriter.Write(properties.GetExtensions(), context);
        writer.EndElement(elementName);
    }

    /// <summary>
    /// Each case casts to the class matching its kind, so a properties object whose kind disagrees
    /// with its type throws InvalidCastException. Kinds not listed throw ArgumentException.
    /// </summary>
    private static void WriteSpecificProperties(string prefix, DmlWriterContext context, DmlShape shape)
    {
        NonVisualSpecificProperties properties = shape.GetNonVisualProperties().GetSpecificProperties();
        NonVisualKind kind = properties.GetKind();
        switch (kind)
        {
            case NonVisualKind.Shape:
                WriteShape(prefix, (ConnectableShapeProperties)properties, context);
                return;
            case NonVisualKind.GraphicFrame:
                // This name is used unless the shape really is a graphic frame node, in which case
                // IsDrawingFrame chooses between it and the alternative.
                string elementName = EncryptedStrings.Get(-746342521);
                if (shape.GetNodeKind() == DmlNodeKind.GraphicFrame)
                {
                    elementName = ((DmlGraphicFrame)shape).IsDrawingFrame() ? EncryptedStrings.Get(-746342521) : EncryptedStrings.Get(-746344637);
                }
                WriteGraphicFrame(prefix, elementName, (GraphicFrameProperties)properties, context);
                return;
            case NonVisualKind.GroupShape:
                WriteGroupShape(prefix, (GroupShapeProperties)properties, context);
                return;
            case NonVisualKind.Connector:
                WriteConnector(prefix, (ConnectorProperties)properties, context);
                return;
            case NonVisualKind.Picture:
                WritePicture(prefix, (PictureProperties)properties, context);
                return;
            case NonVisualKind.ContentPart:
                WriteContentPart(prefix, (ContentPartProperties)properties, context);
                return;
            default:
                throw new ArgumentException(EncryptedStrings.Get(-746332291));
        }
    }

    /// <summary>
    /// The boolean attribute is written only when GetIsComment returns false, so when it is written
    /// it carries false. When the flag is true the attribute is omitted.
    /// </summary>
    private static void WriteContentPart(string prefix, ContentPartProperties properties, DmlWriterContext context)
    {
        XmlMarkupWriter writer = context.GetWriter();
        string elementName = string.Format(EncryptedStrings.Get(-746332340), prefix);
        writer.StartElement(elementName);
        if (!properties.GetIsComment())
        {
            writer.WriteBooleanAttribute(EncryptedStrings.Get(-746340612), properties.GetIsComment());
        }
        WriteLocks(properties, context);
        writer.EndElement(elementName);
    }

    /// <summary>
    /// The local name switches only for WordprocessingShape markup with a prefix other than the
    /// excluded one. For one specific prefix the element name is a fixed string and the prefix is
    /// not used. Locks and extensions are written before the start and end connections.
    /// </summary>
    private static void WriteShape(string prefix, ConnectableShapeProperties properties, DmlWriterContext context)
    {
        XmlMarkupWriter writer = context.GetWriter();
        string localName = context.GetMarkup() == ShapeMarkup.WordprocessingShape && prefix != EncryptedStrings.Get(-746338030) ? EncryptedStrings.Get(-746340726) : EncryptedStrings.Get(-746342040);
        string elementName = prefix == EncryptedStrings.Get(-745847383) ? EncryptedStrings.Get(-746332377) : string.Format(EncryptedStrings.Get(-745935001), prefix, localName);
        writer.StartElement(elementName);
        WriteLocks(properties, context);
        ExtensionListWriter.Write(properties.GetExtensions(), context);
        // Each connection child is optional and written only when set, start before end.
        if (properties.GetStartConnection() != null)
        {
            WriteConnection(writer, EncryptedStrings.Get(-746332399), properties.GetStartConnection());
        }
        if (properties.GetEndConnection() != null)
        {
            WriteConnection(writer, EncryptedStrings.Get(-746332409), properties.GetEndConnection());
        }
        writer.EndElement(elementName);
    }

    /// <summary>
    /// Writes an empty element carrying the connected shape's id and the connection-site index as
    /// numeric attributes.
    /// </summary>
    private static void WriteConnection(XmlMarkupWriter writer, string elementName, ConnectionReference connection)
    {
        writer.StartElement(elementName);
        writer.WriteNumberAttribute(EncryptedStrings.Get(-745882630), connection.GetId());
        writer.WriteNumberAttribute(EncryptedStrings.Get(-746348660), connection.GetIndex());
        writer.EndElement(elementName);
    }

    /// <summary>
    /// The local name comes from the caller because graphic frames use one of two element names.
    /// </summary>
    private static void WriteGraphicFrame(string prefix, string localName, GraphicFrameProperties properties, DmlWriterContext context)
    {
        XmlMarkupWriter writer = context.GetWriter();
        string elementName = string.Format(EncryptedStrings.Get(-745935001), prefix, localName);
        writer.StartElement(elementName);
        WriteLocks(properties, context);
        ExtensionListWriter.Write(properties.GetExtensions(), context);
        writer.EndElement(elementName);
    }

    private static void WriteGroupShape(string prefix, GroupShapeProperties properties, DmlWriterContext context)
    {
        XmlMarkupWriter writer = context.GetWriter();
        string elementName = string.Format(EncryptedStrings.Get(-746332938), prefix);
        writer.StartElement(elementName);
        WriteLocks(properties, context);
        ExtensionListWriter.Write(properties.GetExtensions(), context);
        writer.EndElement(elementName);
    }

    private static void WriteConnector(string prefix, ConnectorProperties properties, DmlWriterContext context)
    {
        XmlMarkupWriter writer = context.GetWriter();
        string elementName = string.Format(EncryptedStrings.Get(-746332957), prefix);
        writer.StartElement(elementName);
        WriteLocks(properties, context);
        ExtensionListWriter.Write(properties.GetExtensions(), context);
        writer.EndElement(elementName);
    }

    private static void WritePicture(string prefix, PictureProperties properties, DmlWriterContext context)
    {
        XmlMarkupWriter writer = context.GetWriter();
        string elementName = string.Format(EncryptedStrings.Get(-746332962), prefix);
        writer.StartElement(elementName);
        // Written immediately after the start tag so it lands on the picture element before the
        // locks child opens.
        writer.WriteFlagAttribute(EncryptedStrings.Get(-746342123), properties.GetPreferRelativeResize());
        WriteLocks(properties, context);
        ExtensionListWriter.Write(properties.GetExtensions(), context);
        writer.EndElement(elementName);
    }

    /// <summary>
    /// A lock set with a count of zero writes nothing, so no empty locks element appears. The locks
    /// element always uses its own fixed prefix, not the caller's, and its name depends on the
    /// properties' kind.
    /// </summary>
    private static void WriteLocks(NonVisualSpecificProperties properties, DmlWriterContext context)
    {
        if (properties.GetLocks().GetCount() == 0)
        {
            return;
        }

        string locksPrefix = EncryptedStrings.Get(-745837186);
        XmlMarkupWriter writer = context.GetWriter();
        string elementName = string.Format(EncryptedStrings.Get(-745935001), locksPrefix, GetLocksName(properties.GetKind()));
        writer.StartElement(elementName);
        // Locks are written in this fixed order whatever order they were set in. Kinds with no
        // value are skipped inside WriteLock.
        WriteLock(LockKind.NoGrouping, properties.GetLocks(), writer);
        WriteLock(LockKind.NoSelection, properties.GetLocks(), writer);
        WriteLock(LockKind.NoRotation, properties.GetLocks(), writer);
        WriteLock(LockKind.NoChangeAspect, properties.GetLocks(), writer);
        WriteLock(LockKind.NoMove, properties.GetLocks(), writer);
        WriteLock(LockKind.NoResize, properties.GetLocks(), writer);
        WriteLock(LockKind.NoEditPoints, properties.GetLocks(), writer);
        WriteLock(LockKind.NoAdjustHandles, properties.GetLocks(), writer);
        WriteLock(LockKind.NoChangeArrowheads, properties.GetLocks(), writer);
        WriteLock(LockKind.NoChangeShapeType, properties.GetLocks(), writer);
        WriteLock(LockKind.NoTextEdit, properties.GetLocks(), writer);
        WriteLock(LockKind.NoCrop, properties.GetLocks(), writer);
        WriteLock(LockKind.NoUngrouping, properties.GetLocks(), writer);
        WriteLock(LockKind.NoDrilldown, properties.GetLocks(), writer);
        // Lock extensions are written under the locks prefix, unlike the plain
        // ExtensionListWriter.Write calls elsewhere.
        ExtensionListWriter.WritePrefixed(locksPrefix, properties.GetLocks().GetExtensions(), context);
        writer.EndElement(elementName);
    }

    private static void WriteLock(LockKind kind, LockSet locks, XmlMarkupWriter writer)
    {
        // A null value means the lock was never set. Any other value is written as an attribute,
        // including a value that turns the lock off.
        object value = locks.Get(kind);
        if (value == null)
        {
            return;
        }
        writer.WriteValueAttribute(GetLockName(kind), value);
    }

    /// <summary>
    /// Must cover every kind that WriteSpecificProperties handles, otherwise Write throws before
    /// writing the container.
    /// </summary>
    private static string GetContainerName(NonVisualKind kind)
    {
        switch (kind)
        {
            case NonVisualKind.Shape:
                return EncryptedStrings.Get(-746340941);
            case NonVisualKind.GraphicFrame:
                return EncryptedStrings.Get(-746345251);
            case NonVisualKind.GroupShape:
                return EncryptedStrings.Get(-746344702);
            case NonVisualKind.Connector:
                return EncryptedStrings.Get(-746340437);
            case NonVisualKind.Picture:
                return EncryptedStrings.Get(-746340914);
            case NonVisualKind.ContentPart:
                return EncryptedStrings.Get(-746345287);
            default:
                throw new ArgumentException(EncryptedStrings.Get(-746332291));
        }
    }

    /// <summary>
    /// Chooses the locks element name per kind, so each shape kind gets its own locks element.
    /// </summary>
    private static string GetLocksName(NonVisualKind kind)
    {
        switch (kind)
        {
            case NonVisualKind.Shape:
                return EncryptedStrings.Get(-746340655);
            case NonVisualKind.GraphicFrame:
                return EncryptedStrings.Get(-746343271);
            case NonVisualKind.GroupShape:
                return EncryptedStrings.Get(-746340670);
            case NonVisualKind.Connector:
                return EncryptedStrings.Get(-746340685);
            case NonVisualKind.Picture:
                return EncryptedStrings.Get(-746340702);
            case NonVisualKind.ContentPart:
                return EncryptedStrings.Get(-746340720);
            default:
                throw new ArgumentException(EncryptedStrings.Get(-746332291));
        }
    }

    /// <summary>
    /// Every kind listed in WriteLocks has a case here. Any other kind throws, with a message
    /// different from the one the kind switches above use.
    /// </summary>
    private static string GetLockName(LockKind kind)
    {
        switch (kind)
        {
            case LockKind.NoGrouping:
                return EncryptedStrings.Get(-746349723);
            case LockKind.NoSelection:
                return EncryptedStrings.Get(-746349748);
            case LockKind.NoRotation:
                return EncryptedStrings.Get(-746349719);
            case LockKind.NoChangeAspect:
                return EncryptedStrings.Get(-746349615);
            case LockKind.NoMove:
                return EncryptedStrings.Get(-746349691);
            case LockKind.NoResize:
                return EncryptedStrings.Get(-746349731);
            case LockKind.NoEditPoints:
                return EncryptedStrings.Get(-746349686);
            case LockKind.NoAdjustHandles:
                return EncryptedStrings.Get(-746350078);
            case LockKind.NoChangeArrowheads:
                return EncryptedStrings.Get(-746349576);
            case LockKind.NoChangeShapeType:
                return EncryptedStrings.Get(-746349640);
            case LockKind.NoTextEdit:
                return EncryptedStrings.Get(-746349618);
            case LockKind.NoCrop:
                return EncryptedStrings.Get(-746340788);
            case LockKind.NoUngrouping:
                return EncryptedStrings.Get(-746349680);
            case LockKind.NoDrilldown:
                return EncryptedStrings.Get(-746340814);
            default:
                throw new ArgumentException(EncryptedStrings.Get(-746332984));
        }
    }
}
