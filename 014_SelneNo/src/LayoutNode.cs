/*
 * Reads a tree of page layout zones from a big-endian binary stream and turns each zone's relative
 * header values into page coordinates and absolute text offsets. The public constructor reads the
 * root header, then setupZone walks the rest of the stream depth-first with an explicit stack,
 * creating children through the private constructor and calling readHeader on each. readHeader
 * places a zone against its parent when it is the first child, or against its previous sibling
 * otherwise, so the parent and every earlier sibling must be read first. Text zones can then join
 * the content of the siblings before or after them.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

[JsonObjectAttribute(MemberSerialization.OptIn)]
internal sealed partial class LayoutNode
{
    /// <summary>
    /// Opt-in serialization means only fields marked like this one reach the JSON output; x is the
    /// first Bounds2 argument once readHeader has adjusted it.
    /// </summary>
    [JsonPropertyAttribute]
    private int x = 0;


    [JsonPropertyAttribute]
    private int y = 0;


    [JsonPropertyAttribute]
    private int width = 0;


    [JsonPropertyAttribute]
    private int height = 0;


    /// <summary>
    /// Read as a 24-bit big-endian value; the next sibling's offset is this zone's offset plus this
    /// length.
    /// </summary>
    [JsonPropertyAttribute]
    private int textLength = 0;


    /// <summary>
    /// Read relative from the stream, then made absolute in setZoneCoordinates by adding the
    /// parent's or previous sibling's offsets.
    /// </summary>
    [JsonPropertyAttribute]
    private int textOffset = 0;


    /// <summary>
    /// Set by setupZone once all of a zone's children are read; a zone with zero children gets an
    /// empty array, not null.
    /// </summary>
    [JsonPropertyAttribute]
    private LayoutNode[] children;


    [JsonPropertyAttribute]
    private ZoneKind zoneType;


    [JsonPropertyAttribute]
    private LayoutNode parent;


    [JsonPropertyAttribute]
    private Bounds2 rectangle;


    /// <summary>
    /// Every zone built by one setupZone call shares the record passed to the root constructor.
    /// </summary>
    [JsonPropertyAttribute]
    private LazyTextRecord chunkParent;

    /// <summary>
    /// Builds the root of a zone tree: parent_zone reaches readHeader as the preceding zone, not as
    /// the parent, and the whole subtree is read from textStream before the constructor returns.
    /// </summary>
    internal LayoutNode(SerializableBinaryReader textStream, LayoutNode parent, LayoutNode parent_zone, LazyTextRecord data_chunk)
    {
        this.parent = parent;
        chunkParent = data_chunk;
        setupZone(textStream, parent_zone, data_chunk);
    }

    /// <summary>
    /// Creates a bare node for setupZone, which reads the header itself so that it can supply the
    /// previous sibling.
    /// </summary>
    private LayoutNode(LayoutNode parent, LazyTextRecord dataChunk)
    {
        this.parent = parent;
        chunkParent = dataChunk;
    }

    public int GetX()
    {
        return x;
    }

    /// <summary>
    /// Assigns only when the value differs; otherwise the field is left as it is.
    /// </summary>
    private void SetX(int value)
    {
        if ((GetX() != value))
        {
            x = value;
        }
    }
    public int GetY()
    {
        return y;
    }

    private void SetY(int value)
    {
        if ((GetY() != value))
        {
            y = value;
        }
    }
    public int GetWidth()
    {
        return width;
    }

    private void SetWidth(int value)
    {
        if ((GetWidth() != value))
        {
            width = value;
        }
    }
    public int GetHeight()
    {
        return height;
    }

    private void SetHeight(int value)
    {
        if ((GetHeight() != value))
        {
            height = value;
        }
    }
    public int GetTextLength()
    {
        return textLength;
    }

    private void SetTextLength(int value)
    {
        if ((GetTextLength() != value))
        {
            textLength = value;
        }
    }
    public int GetTextOffset()
    {
        return textOffset;
    }

    private void SetTextOffset(int value)
    {
        if ((GetTextOffset() != value))
        {
            textOffset = value;
        }
    }
    public LayoutNode[] GetChildren()
    {
        return children;
    }

    private void SetChildren(LayoutNode[] value)
    {
        if ((GetChildren() != value))
        {
            children = value;
        }
    }
    public LayoutNode GetParent()
    {
        return parent;
    }

    private void SetParent(LayoutNode value)
    {
        if ((GetParent() != value))
        {
            parent = value;
        }
    }
    /// summary>
    /// Gets the text.
    /// </summary>
    /// <returns></returns>
    public string GetContent()
    {
        return getText();
    }

    /// summary>
    /// Gets the prev text.
    /// </summary>
    /// <returns></returns>
    public string GetPrecedingText()
    {
        return BuildPrecedingText();
    }

    /// summary>
    /// Gets the next text.
    /// </summary>
    /// <returns></returns>
    public string GetFollowingText()
    {
        return BuildFollowingText();
    }

    /// summary>
    /// Получает границы зоны в координатах страницы.
    /// </summary>
    public Bounds2 GetRectangle()
    {
        return rectangle;
    }

    private void SetRectangle(Bounds2 value)
    {
        if ((GetRectangle() != value))
        {
            rectangle = value;
        }
    }

    /// summary>
    /// Gets the type of the zone.
    /// </summary>
    /// <value>
    /// The type of the zone.
    /// </value>
    internal ZoneKind GetZoneType()
    {
        return zoneType;
    }

    private void SetZoneType(ZoneKind value)
    {
        if ((GetZoneType() != value))
        {
            zoneType = value;
        }
    }

    /// summary>
    /// Gets the chunk parent.
    /// </summary>
    /// <value>
    /// The chunk parent.
    /// </value>
    internal LazyTextRecord GetChunkParent()
    {
        return chunkParent;
    }

    private void SetChunkParent(LazyTextRecord value)
    {
        if ((GetChunkParent() != value))
        {
            chunkParent = value;
        }
    }

    /// summary>
    /// Setups the zone with provided data.
    /// </summary>
    /// <param name="textStream">The text stream.</param>
    /// <param name="parentZone">The previous zone.</param>
    /// <param name="dataChunk">The data chunk.</param>
    private void setupZone(SerializableBinaryReader textStream, LayoutNode parentZone, LazyTextRecord dataChunk)
    {
        // The root header is read first; its trailing value is the number of direct children that
        // follow.
        int childCount = readHeader(textStream, parentZone);
        // Each frame holds a node, how many of its children remain, the last child read (the
        // previous sibling for the next one) and the children gathered so far.
        var pending = new Stack<(LayoutNode Node, int Remaining, LayoutNode Previous, List<LayoutNode> Items)>();
        pending.Push((this, childCount, null, new List<LayoutNode>()));
        while (pending.Count > 0)
        {
            var frame = pending.Pop();
            // No children remain, so the gathered list becomes the node's children; a count of
            // zero or less yields an empty array.
            if (frame.Remaining <= 0)
            {
                frame.Node.children = frame.Items.ToArray();
                continue;
            }

            var currZone = new LayoutNode(frame.Node, dataChunk);
            // The header is read before any of this child's own children, so its rectangle and
            // offset already exist when its first child is placed against it.
            int currCount = currZone.readHeader(textStream, frame.Previous);
            frame.Items.Add(currZone);
            // The parent's continuation goes on first and the child's frame last, so the child's
            // whole subtree is read before its next sibling. Example: root count 2 and first child
            // count 1 read child A, then A's child, then child B.
            pending.Push((frame.Node, frame.Remaining - 1, currZone, frame.Items));
            pending.Push((currZone, currCount, null, new List<LayoutNode>()));
        }
    }

    private int readHeader(SerializableBinaryReader textStream, LayoutNode parentZone)
    {
        // Fixed field order: one kind byte, five unsigned 16-bit values, then two 24-bit values.
        zoneType = (ZoneKind)textStream.ReadByte();
        // Subtracting 32768 maps 0..65535 onto -32768..32767: a raw 32773 becomes 5, and a raw 0
        // becomes -32768.
        x = textStream.ReadUInt16BigEndian() - 32768;
        y = textStream.ReadUInt16BigEndian() - 32768;
        width = textStream.ReadUInt16BigEndian() - 32768;
        height = textStream.ReadUInt16BigEndian() - 32768;
        textOffset = textStream.ReadUInt16BigEndian() - 32768;
        textLength = textStream.ReadInt24BigEndian();
        // Coordinates are adjusted before the rectangle is built, so the rectangle holds the
        // values that later zones read back.
        setZoneCoordinates(parent, parentZone);
        rectangle = new Bounds2(x, y, width, height);
        // The last 24-bit value is the count of child headers that follow this one.
        return textStream.ReadInt24BigEndian();
    }

    /// summary>
    /// Internal text method.
    /// </summary>
    /// <returns></returns>
    private string BuildPrecedingText()
    {
        StringBuilder str = new();
        // Only Text zones collect preceding text; any other kind returns an empty string. The node
        // needs a parent whose children include it.
        if (GetZoneType() == ZoneKind.Text)
        {
            foreach (var elem in GetParent().GetChildren())
            {
                if (elem == this)
                {
                    break;
                }

                // Each earlier sibling's content is followed by a StringDecoder separator, and the
                // final Trim strips leading and trailing whitespace from the joined result.
                str.Append(elem.GetContent() + StringDecoder.DecodeString(312691584));
            }
        }

        return str.ToString().Trim();
    }
    private string BuildFollowingText()
    {
        StringBuilder str = new();
        if (GetZoneType() == ZoneKind.Text)
        {
            // The flag flips on reaching this node, so only the siblings after it are appended; if
            // this node is absent from the parent's children, nothing is appended.
            bool isThisElement = false;
            foreach (var elem in GetParent().GetChildren())
            {
                if (elem == this)
                {
                    isThisElement = true;
                }
                else if (isThisElement)
                {
                    str.Append(elem.GetContent() + StringDecoder.DecodeString(312691584));
                }
            }
        }

        return str.ToString().Trim();
    }

    /// summary>
    /// Setups based on the parent zone.
    /// </summary>
    /// <param name="parentZone">The parent zone.</param>
    /// <param name="zone">The previous zone.</param>
    private void setZoneCoordinates(LayoutNode parentZone, LayoutNode zone)
    {
        // With neither a parent nor a previous zone, as for a root built with both null, the raw
        // header values are kept.
        if ((parentZone == null && zone == null))
        {
            return;
        }

        // First child: x is shifted by the parent's GetRight value and y becomes parent top minus
        // (raw y + height). Example: parent top 500, raw y 20 and height 30 give y 450.
        if (zone == null)
        {
            x = x + parentZone.GetRectangle().GetRight();
            y = parentZone.GetRectangle().GetTop() - (y + GetHeight());
            textOffset = textOffset + parentZone.GetTextOffset();
            return;
        }

        // After a HorizontalLine, DiffusedEnd or SlantedEnd sibling, x adds the sibling's GetRight
        // and y becomes its bottom minus (raw y + height); kinds named in neither branch keep x
        // and y unchanged.
        if (zone.GetZoneType() == ZoneKind.HorizontalLine || zone.GetZoneType() == ZoneKind.DiffusedEnd || zone.GetZoneType() == ZoneKind.SlantedEnd)
        {
            x = x + zone.GetRectangle().GetRight();
            y = zone.GetRectangle().GetBottom() - (y + height);
        }
        else if (zone.GetZoneType() == ZoneKind.VerticalLine || zone.GetZoneType() == ZoneKind.Text || zone.GetZoneType() == ZoneKind.RightPoint)
        {
            x = x + zone.GetRectangle().GetLeft();
            y = y + zone.GetRectangle().GetBottom();
        }

        // The sibling's offset is already absolute, so adding its length places this text right
        // after it: offset 10, length 4 and raw 0 give 14.
        textOffset = textOffset + zone.GetTextOffset() + zone.GetTextLength();
    }
}
