/*
 * Holds a shape's text items and a fixed-size binary record of a floating shape's position and
 * wrapping. PropertyBag3 keeps an AnchorData whose TextItem list is created on the first add and
 * edited by matching item keys. Its other two fields are exposed read-only and are printed along
 * with the AnchorData by ToString. FloatingShapeLayout3 is filled either from a BinaryReader or
 * from a ShapeBase, written back in the same field order by WriteTo, and pushed onto a shape by
 * ApplyTo.
 */
using System.Collections.Generic;
using System.IO;
using ZenbeMex.Drawing;

internal sealed class PropertyBag3
{
    private SafetySettings[] items;
    private AnchorData properties;
    private Metadata metadata;

    internal PropertyBag3()
    {
    }

    public override string ToString()
    {
        TextDumpWriter writer = new TextDumpWriter();
        writer.AppendArray<SafetySettings>(StringTable2.Lookup(-2076742851), Items2());
        writer.AppendField(StringTable2.Lookup(-2076742880), Properties2());
        writer.AppendField(StringTable2.Lookup(-2076742840), Metadata2());
        return writer.ToString();
    }

    /// <summary>
    /// With no AnchorData yet, a TextRun2 built from the text becomes it and nothing more is added.
    /// Otherwise the text is wrapped in a TextItem and appended, creating the list if needed.
    /// Duplicates are not checked.
    /// </summary>
    internal void AddItem(string text)
    {
        if (Properties2() == null)
        {
            SetProperties2(new TextRun2(text));
            return;
        }
        if (Properties2().GetItems() == null)
        {
            Properties2().SetItems(new List<TextItem>());
        }
        Properties2().GetItems().Add(new TextItem(text));
    }

    /// <summary>
    /// Items are matched against the key that JsonReader.Rewind derives from the text, not against
    /// the text itself. Only the first match is removed, and returning right after Remove stops the
    /// foreach from going on over the changed list.
    /// </summary>
    internal void RemoveItem(string text)
    {
        if (Properties2() == null || Properties2().GetItems() == null)
        {
            return;
        }
        string key = JsonReader.Rewind(text);
        foreach (TextItem item in Properties2().GetItems())
        {
            if (item.GetKey() == key)
            {
                Properties2().GetItems().Remove(item);
                return;
            }
        }
    }

    /// <summary>
    /// With no AnchorData yet, the incoming items seed a new TextRun2. Otherwise each incoming item
    /// is appended as it is, so the same item can end up in the list twice.
    /// </summary>
    internal void AddRange(AnchorData anchor)
    {
        if (anchor == null)
        {
            return;
        }
        if (Properties2() == null)
        {
            SetProperties2(new TextRun2(anchor.GetItems()));
            return;
        }
        if (anchor.GetItems() == null)
        {
            return;
        }
        if (Properties2().GetItems() == null)
        {
            Properties2().SetItems(new List<TextItem>());
        }
        foreach (TextItem item in anchor.GetItems())
        {
            Properties2().GetItems().Add(item);
        }
    }

    internal void RemoveRange(AnchorData anchor)
    {
        if (anchor == null || anchor.GetItems() == null)
        {
            return;
        }
        if (Properties2() == null || Properties2().GetItems() == null)
        {
            return;
        }
        // Walks the incoming items from last to first. For each one, the inner loop removes at
        // most one stored item with an equal key, and the break leaves the enumeration before the
        // changed list is read again. Two incoming items with the same key remove two stored
        // items.
        for (int i = anchor.GetItems().Count - 1; i >= 0; i--)
        {
            TextItem removed = anchor.GetItems()[i];
            foreach (TextItem item in Properties2().GetItems())
            {
                if (item.GetKey() == removed.GetKey())
                {
                    Properties2().GetItems().Remove(item);
                    break;
                }
            }
        }
    }

    internal SafetySettings[] Items2()
    {
        return items;
    }

    private void SetItems2(SafetySettings[] value)
    {
        items = value;
    }

    internal AnchorData Properties2()
    {
        return properties;
    }

    private void SetProperties2(AnchorData value)
    {
        properties = value;
    }

    internal Metadata Metadata2()
    {
        return metadata;
    }

    private void SetMetadata2(Metadata value)
    {
        metadata = value;
    }
}

/// <summary>
/// Coordinates are whole numbers produced by UnitConverter.Round. The binary record is five Int32
/// values, one UInt16 flag word and a trailing Int32, 26 bytes in all.
/// </summary>
internal sealed class FloatingShapeLayout3 : IBinarySerializable
{
    internal int ShapeId;
    internal int Left;
    internal int Top;
    internal int Right;
    internal int Bottom;
    internal bool Hidden;
    internal RelativeHorizontalPosition HorizontalRelativeTo;
    internal RelativeVerticalPosition VerticalRelativeTo;
    internal WrapType WrapType;
    internal WrapSide WrapSide;
    internal bool InTableCell;
    internal bool BehindText;
    internal bool AnchorLocked;
    internal int Reserved;
    internal static bool DebugEnabled;

    internal FloatingShapeLayout3(BinaryReader reader)
    {
        ShapeId = reader.ReadInt32();
        Left = reader.ReadInt32();
        Top = reader.ReadInt32();
        Right = reader.ReadInt32();
        Bottom = reader.ReadInt32();
        // The flag word packs Hidden in bit 0, the horizontal anchor in bits 1–2 and the vertical
        // anchor in bits 3–4. Wrap type takes bits 5–8, wrap side bits 9–12, and bits 13, 14 and
        // 15 hold InTableCell, BehindText and AnchorLocked. For example, 13 gives Hidden true, (13
        // & 6) >> 1 = 2 and (13 & 24) >> 3 = 1.
        int flags = reader.ReadUInt16();
        Hidden = (flags & 1) != 0;
        HorizontalRelativeTo = (RelativeHorizontalPosition)((flags & 6) >> 1);
        VerticalRelativeTo = (RelativeVerticalPosition)((flags & 24) >> 3);
        WrapType = (WrapType)((flags & 480) >> 5);
        WrapSide = (WrapSide)((flags & 7680) >> 9);
        InTableCell = (flags & 8192) != 0;
        BehindText = (flags & 16384) != 0;
        AnchorLocked = (flags & 32768) != 0;
        Reserved = reader.ReadInt32();
    }

    internal FloatingShapeLayout3(ShapeBase shape)
    {
        ShapeId = shape.GetShapeId();
        Hidden = false;
        InTableCell = false;
        RotatedBounds bounds = RotatedBounds.ReadBounds(shape);
        // Only non-inline shapes keep their own anchoring. Anchors beyond Column or Paragraph are
        // clamped to those values before being packed into their two-bit fields.
        if (shape.WrapType != WrapType.Inline)
        {
            HorizontalRelativeTo = shape.RelativeHorizontalPosition;
            if (HorizontalRelativeTo > RelativeHorizontalPosition.Column)
            {
                HorizontalRelativeTo = RelativeHorizontalPosition.Column;
            }
            VerticalRelativeTo = shape.RelativeVerticalPosition;
            if (VerticalRelativeTo > RelativeVerticalPosition.Paragraph)
            {
                VerticalRelativeTo = RelativeVerticalPosition.Paragraph;
            }
            WrapType = shape.WrapType;
            WrapSide = shape.WrapSide;
            BehindText = shape.BehindText;
            AnchorLocked = shape.AnchorLocked;
        }
        else
        {
            // Inline shapes are stored at the origin, so Left and Top become 0 and Right and
            // Bottom hold the rounded width and height.
            bounds.PosX = 0d;
            bounds.PosY = 0d;
            HorizontalRelativeTo = RelativeHorizontalPosition.Column;
            VerticalRelativeTo = RelativeVerticalPosition.Paragraph;
            WrapType = WrapType.None;
            WrapSide = WrapSide.Both;
            BehindText = false;
            AnchorLocked = true;
        }
        Left = UnitConverter.Round(bounds.PosX);
        Top = UnitConverter.Round(bounds.PosY);
        // Right and Bottom are rounded from position plus span, not from the already rounded Left
        // or Top.
        Right = UnitConverter.Round(bounds.PosX + bounds.SpanX);
        Bottom = UnitConverter.Round(bounds.PosY + bounds.SpanY);
        Reserved = 0;
    }

    /// <summary>
    /// Writes fields in the order the reading constructor consumes them. Values are shifted without
    /// masking, so each enum value must fit its field width or it spills into the next field.
    /// </summary>
    void IBinarySerializable.WriteTo(BinaryWriter writer)
    {
        writer.Write(ShapeId);
        writer.Write(Left);
        writer.Write(Top);
        writer.Write(Right);
        writer.Write(Bottom);
        int flags = 0;
        flags |= Hidden ? 1 : 0;
        flags |= (int)HorizontalRelativeTo << 1;
        flags |= (int)VerticalRelativeTo << 3;
        flags |= (int)WrapType << 5;
        flags |= (int)WrapSide << 9;
        flags |= InTableCell ? 8192 : 0;
        flags |= BehindText ? 16384 : 0;
        flags |= AnchorLocked ? 32768 : 0;
        writer.Write((ushort)flags);
        writer.Write(Reserved);
    }

    /// <summary>
    /// Bounds are always set, but the drawing defaults only receive values they don't already have.
    /// The two relative-position entries are skipped when keepRelativePosition is true.
    /// </summary>
    internal void ApplyTo(ShapeBase shape, bool keepRelativePosition)
    {
        RotatedBounds.SetBounds(shape, Left, Right, Top, Bottom);
        DrawingDefaults defaults = shape.GetDrawingDefaults();
        defaults.SetIfAbsent(4097, WrapType);
        defaults.SetIfAbsent(4098, WrapSide);
        defaults.SetIfAbsent(4099, AnchorLocked);
        defaults.SetIfAbsent(954, BehindText);
        if (!keepRelativePosition)
        {
            defaults.SetIfAbsent(912, HorizontalRelativeTo);
            defaults.SetIfAbsent(914, VerticalRelativeTo);
        }
    }

    /// <summary>
    /// Only the four coordinates are checked, so an inline shape of zero size counts as empty
    /// whatever its flags hold.
    /// </summary>
    internal bool IsEmpty()
    {
        return Left == 0 && Right == 0 && Bottom == 0 && Top == 0;
    }
}
