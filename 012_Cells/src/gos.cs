/*
 * Builds three unrelated pieces: a rounded-corner outline and its inset text area for a shape, an
 * identifier/parameter pair that serialises to a DER sequence, and a binary blob that is
 * Base64-encoded into a markup element. RoundedShape computes two corner radii from adjustment
 * values and the shape kind, and both its path builder and its bounds calculation repeat that same
 * derivation. AlgorithmIdentifier is built from an element set of zero to two items.
 * ReportArchiveWriter assembles its blob in memory: four zero bytes, then four length-prefixed
 * blocks in a fixed order (archive, settings, manifest, project). Each block either copies bytes
 * already stored in the workbook context or generates default content; the archive block also
 * carries a text listing produced by the static Write* helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

/// <summary>
/// Corners are rounded in pairs: for ShapeKind 1 or 4 the first radius applies to the top corners
/// and the second to the bottom corners, and kinds 2 and 3 swap them.
/// </summary>
internal sealed class RoundedShape : ShapeBase3
{
    /// <summary>
    /// Traces a clockwise outline (y grows downward) from arcs and straight edges. GraphicsPath
    /// joins consecutive arcs and lines with connecting segments, so only corners and one straight
    /// edge are added explicitly. For a ShapeKind other than 1 to 4 with a nonzero radius, no
    /// figure is added and an empty path is returned.
    /// </summary>
    internal override GraphicsPath CreatePath(RectangleF a)
    {
        float firstRadius = 0f;
        float secondRadius = 0f;
        PointF[] pathOutline = new PointF[5];
        GraphicsPath graphicsPath = new GraphicsPath();
        if (ShapeSettings.bfno() != null)
        {
            if (ShapeSettings.bfno().avsr.Count > 1)
            {
                // Adjustment values are in 1/100000 of the shorter side. Example: a 200x100
                // rectangle with avsr[0] = 16667 gives firstRadius = 100 * 16667 / 100000 =
                // 16.667.
                firstRadius = Math.Min(a.Width, a.Height) * Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f;
                secondRadius = Math.Min(a.Width, a.Height) * Convert.ToSingle(ShapeSettings.bfno().avsr[1]) / 100000f;
            }
            else
            {
                // With fewer than two adjustment values only the first corner pair is rounded, at
                // 16% of the shorter side, e.g. 50x80 gives 8.
                firstRadius = Math.Min(a.Width, a.Height) * 0.16f;
                secondRadius = 0f;
            }
        }
        else
        {
            firstRadius = Math.Min(a.Width, a.Height) * 0.16f;
            secondRadius = 0f;
        }
        // No rounding at all falls back to a plain rectangle, so no zero-size arc is ever added.
        if ((firstRadius <= 0f) && (secondRadius == 0f))
        {
            graphicsPath.AddRectangle(a);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }
        if ((firstRadius != 0f) && (secondRadius != 0f))
        {
            if ((ShapeSettings.ShapeKind == 1) || (ShapeSettings.ShapeKind == 4))
            {
                // Each arc box is a square with side 2 * radius placed in a corner; start angles
                // 180, 270, 0 and 90 trace the top-left, top-right, bottom-right and bottom-left
                // corners in that order.
                RectangleF firstArc = new RectangleF(a.Location, new SizeF(firstRadius * 2f, firstRadius * 2f));
                RectangleF secondArc = new RectangleF(a.Location, new SizeF(secondRadius * 2f, secondRadius * 2f));
                graphicsPath.AddArc(firstArc, 180f, 90f);
                firstArc.X = a.Right - (firstRadius * 2f);
                graphicsPath.AddArc(firstArc, 270f, 90f);
                secondArc.X = a.Right - (secondRadius * 2f);
                secondArc.Y = a.Bottom - (secondRadius * 2f);
                graphicsPath.AddArc(secondArc, 0f, 90f);
                secondArc.X = a.Left;
                graphicsPath.AddArc(secondArc, 90f, 90f);
                graphicsPath.CloseFigure();
            }
            else if ((ShapeSettings.ShapeKind == 2) || (ShapeSettings.ShapeKind == 3))
            {
                RectangleF firstArc = new RectangleF(a.Location, new SizeF(firstRadius * 2f, firstRadius * 2f));
                RectangleF secondArc = new RectangleF(a.Location, new SizeF(secondRadius * 2f, secondRadius * 2f));
                // Same corner order as above, but the second radius is used on top and the first
                // on the bottom.
                graphicsPath.AddArc(secondArc, 180f, 90f);
                secondArc.X = a.Right - (secondRadius * 2f);
                graphicsPath.AddArc(secondArc, 270f, 90f);
                firstArc.X = a.Right - (firstRadius * 2f);
                firstArc.Y = a.Bottom - (firstRadius * 2f);
                graphicsPath.AddArc(firstArc, 0f, 90f);
                firstArc.X = a.Left;
                graphicsPath.AddArc(firstArc, 90f, 90f);
                graphicsPath.CloseFigure();
            }
        }
        else if ((firstRadius != 0f) && (secondRadius == 0f))
        {
            if ((ShapeSettings.ShapeKind == 1) || (ShapeSettings.ShapeKind == 4))
            {
                RectangleF arc = new RectangleF(a.Location, new SizeF(firstRadius * 2f, firstRadius * 2f));
                graphicsPath.AddArc(arc, 180f, 90f);
                arc.X = a.Right - (firstRadius * 2f);
                graphicsPath.AddArc(arc, 270f, 90f);
                // Only the top corners are rounded, so the bottom edge is a straight line from
                // bottom-right to bottom-left, and CloseFigure draws the left edge back to the
                // first arc.
                pathOutline[0] = new PointF(a.Right, a.Bottom);
                pathOutline[1] = new PointF(a.X, a.Bottom);
                graphicsPath.AddLine(pathOutline[0], pathOutline[1]);
                graphicsPath.CloseFigure();
            }
            else if ((ShapeSettings.ShapeKind == 2) || (ShapeSettings.ShapeKind == 3))
            {
                // Starts at the bottom-right corner so that the implicit joins form the left edge
                // up to the straight top edge; closing the figure then draws the right edge down
                // to the first arc.
                RectangleF arc = new RectangleF(a.Location, new SizeF(firstRadius * 2f, firstRadius * 2f));
                arc.X = a.Right - (firstRadius * 2f);
                arc.Y = a.Bottom - (firstRadius * 2f);
                graphicsPath.AddArc(arc, 0f, 90f);
                arc.X = a.Left;
                graphicsPath.AddArc(arc, 90f, 90f);
                pathOutline[0] = new PointF(a.X, a.Y);
                pathOutline[1] = new PointF(a.Right, a.Y);
                graphicsPath.AddLine(pathOutline[0], pathOutline[1]);
                graphicsPath.CloseFigure();
            }
        }
        else if ((firstRadius == 0f) && (secondRadius != 0f))
        {
            if ((ShapeSettings.ShapeKind == 1) || (ShapeSettings.ShapeKind == 4))
            {
                // First radius zero under kinds 1/4 means only the bottom corners are rounded,
                // with the second radius.
                RectangleF arc = new RectangleF(a.Location, new SizeF(secondRadius * 2f, secondRadius * 2f));
                arc.X = a.Right - (secondRadius * 2f);
                arc.Y = a.Bottom - (secondRadius * 2f);
                graphicsPath.AddArc(arc, 0f, 90f);
                arc.X = a.Left;
                graphicsPath.AddArc(arc, 90f, 90f);
                pathOutline[0] = new PointF(a.X, a.Y);
                pathOutline[1] = new PointF(a.Right, a.Y);
                graphicsPath.AddLine(pathOutline[0], pathOutline[1]);
                graphicsPath.CloseFigure();
            }
            else if ((ShapeSettings.ShapeKind == 2) || (ShapeSettings.ShapeKind == 3))
            {
                // Under kinds 2/3 the second radius belongs to the top corners, so this mirrors
                // the first-radius-only branch for kinds 1/4.
                RectangleF arc = new RectangleF(a.Location, new SizeF(secondRadius * 2f, secondRadius * 2f));
                graphicsPath.AddArc(arc, 180f, 90f);
                arc.X = a.Right - (secondRadius * 2f);
                graphicsPath.AddArc(arc, 270f, 90f);
                pathOutline[0] = new PointF(a.Right, a.Bottom);
                pathOutline[1] = new PointF(a.X, a.Bottom);
                graphicsPath.AddLine(pathOutline[0], pathOutline[1]);
                graphicsPath.CloseFigure();
            }
        }
        // Reached by every rounded branch and by the case where no figure was added; closing an
        // already closed figure does not change it.
        graphicsPath.CloseFigure();
        return graphicsPath;
    }

    /// <summary>
    /// Text bounds come from the same radius rules as the outline, via GetInnerBounds.
    /// </summary>
    internal override RectangleF ApplyBounds(RectangleF a)
    {
        return this.GetInnerBounds(a);
    }

    /// <summary>
    /// Repeats CreatePath's radius derivation exactly, so a change there must be repeated here or
    /// the text area no longer matches the outline. Each inset is radius / 3, and half of it is
    /// taken from each side. Example, 200x100 with defaults and kind 1: r1 = 16, inset 5.333; left,
    /// right and top are 5.333 and bottom is 0, giving X + 2.667, Width 194.667, Y + 2.667, Height
    /// 97.333.
    /// </summary>
    private RectangleF GetInnerBounds(RectangleF a)
    {
        float firstRadius = 0f;
        float secondRadius = 0f;
        if (ShapeSettings.bfno() != null)
        {
            if (ShapeSettings.bfno().avsr.Count > 1)
            {
                firstRadius = Math.Min(a.Width, a.Height) * Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f;
                secondRadius = Math.Min(a.Width, a.Height) * Convert.ToSingle(ShapeSettings.bfno().avsr[1]) / 100000f;
            }
            else
            {
                firstRadius = Math.Min(a.Width, a.Height) * 0.16f;
                secondRadius = 0f;
            }
        }
        else
        {
            firstRadius = Math.Min(a.Width, a.Height) * 0.16f;
            secondRadius = 0f;
        }
        if ((firstRadius <= 0f) && (secondRadius == 0f))
        {
            return a;
        }
        RectangleF bounds = new RectangleF(a.X, a.Y, a.Width, a.Height);
        float firstInset = firstRadius / 3f;
        float secondInset = secondRadius / 3f;
        float left = 0f;
        float right = 0f;
        float top = 0f;
        float bottom = 0f;
        if ((ShapeSettings.ShapeKind == 1) || (ShapeSettings.ShapeKind == 4))
        {
            // Left and right sides take the larger inset, since each side touches one corner from
            // each pair.
            left = (firstInset > secondInset) ? firstInset : secondInset;
            right = (firstInset > secondInset) ? firstInset : secondInset;
            top = firstInset;
            bottom = secondInset;
        }
        else
        {
            // Any kind other than 1 or 4 lands here, not only 2 and 3, with top and bottom insets
            // swapped.
            left = (firstInset > secondInset) ? firstInset : secondInset;
            right = (firstInset > secondInset) ? firstInset : secondInset;
            top = secondInset;
            bottom = firstInset;
        }
        bounds.X += left / 2f;
        bounds.Width -= left / 2f;
        bounds.Width -= right / 2f;
        bounds.Y += top / 2f;
        bounds.Height -= top / 2f;
        bounds.Height -= bottom / 2f;
        // Rotation is applied after the insets, so the insets are measured in the unrotated frame.
        if ((ShapeSettings.bfna().Count > 0) && (ShapeSettings.bfms() != 0.0))
        {
            bounds = CanvasPainter.RotateRectAround(ShapeSettings.bfmi(), (float)ShapeSettings.bfmg(), bounds);
        }
        return bounds;
    }
}

/// <summary>
/// Pairs an identifier with optional parameters; either may be null, depending on how it was built.
/// </summary>
internal sealed class AlgorithmIdentifier : SerializableBase
{
    private readonly PairValue identifier;
    private readonly AlgorithmParameter parameters;

    public AlgorithmIdentifier(PairValue a, AlgorithmParameter b)
    {
        this.identifier = a;
        this.parameters = b;
    }

    /// <summary>
    /// Two items give identifier and parameters. One item is read as the identifier when its
    /// identity is an ElementSet, otherwise as the parameters. Zero items leave both null, and any
    /// other count throws ArgumentException with the count appended to the message.
    /// </summary>
    [Obsolete("Use GetInstance() instead", false)]
    public AlgorithmIdentifier(ElementSet a)
    {
        if (a.Count() == 2)
        {
            this.identifier = PairValue.FromObject((object)a[0]);
            this.parameters = AlgorithmParameter.bwev((object)a[1]);
            return;
        }
        if (a.Count() == 1)
        {
            if (a[0].GetIdentity() is ElementSet)
            {
                this.identifier = PairValue.FromObject((object)a[0]);
                this.parameters = null;
                return;
            }
            this.identifier = null;
            this.parameters = AlgorithmParameter.bwev((object)a[0]);
            return;
        }
        if (a.Count() == 0)
        {
            this.identifier = null;
            this.parameters = null;
            return;
        }
        throw new ArgumentException(StringPool.Lookup(-188232360) + a.Count().ToString());
    }

    /// <summary>
    /// Returns an existing instance unchanged and null for null; any other object is converted to
    /// an ElementSet and passed to the set-based constructor, whose count rules then apply.
    /// </summary>
    public static AlgorithmIdentifier GetInstance2(object a)
    {
        if (a is AlgorithmIdentifier)
        {
            return (AlgorithmIdentifier)a;
        }
        if (a == null)
        {
            return null;
        }
        return new AlgorithmIdentifier(ElementSet.FromObject(a));
    }

    public PairValue GetIdentifier()
    {
        return this.identifier;
    }

    public AlgorithmParameter GetParameters()
    {
        return this.parameters;
    }

    /// <summary>
    /// Serialises identifier then parameters, in that order, into a DER sequence.
    /// </summary>
    public override Asn1Object GetIdentity()
    {
        ElementCollection t = new ElementCollection();
        t.xha(new SerializableBase[] { this.identifier, this.parameters });
        return new DerSequence(t);
    }
}

/// <summary>
/// Carries a value together with a separate set flag, so a holder that was never set can be told
/// apart from one set to null.
/// </summary>
internal sealed class ValueHolder4
{
    internal object value;
    internal bool isSet;

    /// <summary>
    /// Copies both fields together. The object reference is copied, so both holders share the same
    /// referenced object.
    /// </summary>
    internal void CopyFrom(ValueHolder4 a)
    {
        this.value = a.value;
        this.isSet = a.isSet;
    }
}

internal sealed class ReportArchiveWriter : WriterBase3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never), TrackedAttribute]
    private Workbook workbook;
    [DebuggerBrowsable(DebuggerBrowsableState.Never), TrackedAttribute]
    private Context4 context;

    /// <summary>
    /// The context is captured once here; later reassignment of the workbook's apmy is not seen by
    /// this writer.
    /// </summary>
    internal ReportArchiveWriter(Workbook a)
    {
        this.workbook = a;
        this.context = a.apmy;
    }

    /// <summary>
    /// Every block after the four leading bytes starts with a 4-byte length from BitConverter, in
    /// the machine's byte order. A reader must consume the blocks in exactly the order written
    /// below.
    /// </summary>
    internal override void WriteTo(MarkupWriter a)
    {
        a.thi();
        a.thj(StringPool.Lookup(-188022323));
        a.thh(StringPool.Lookup(-188022308), StringPool.Lookup(-188022368));
        a.thh(StringPool.Lookup(-187696177), StringPool.Lookup(-188022379));
        MemoryStream stream = new MemoryStream();
        try
        {
            // Four zero bytes lead the blob and are not filled in later.
            stream.Write(new byte[4], 0, 4);
            this.WriteArchiveBlock((Stream)stream);
            this.WriteSettingsBlock((Stream)stream);
            this.WriteManifestBlock((Stream)stream);
            this.WriteProjectBlock((Stream)stream);
            stream.Flush();
            // GetBuffer returns the whole backing array, which can be longer than the data, so
            // only Length bytes are encoded.
            a.thh(Convert.ToBase64String(stream.GetBuffer(), 0, (int)stream.Length));
        }
        finally
        {
            stream.Dispose();
        }
        a.thh();
        a.thj();
    }

    /// <summary>
    /// A missing project payload is written as a zero length with no body, so the block is always
    /// present.
    /// </summary>
    private void WriteProjectBlock(Stream a)
    {
        if (this.context.nia == null)
        {
            a.Write(BitConverter.GetBytes(0), 0, 4);
            return;
        }
        a.Write(BitConverter.GetBytes(this.context.nia.Length), 0, 4);
        a.Write(this.context.nia, 0, this.context.nia.Length);
    }

    /// <summary>
    /// A stored nhy is written verbatim together with nhz, so nhz must be non-null whenever nhy is.
    /// The prefix covers a 4-byte zero field, nhy's length and bytes, and nhz's length and bytes;
    /// e.g. 100 and 22 bytes give 8 + 100 + 4 + 22 = 134.
    /// </summary>
    private void WriteManifestBlock(Stream a)
    {
        if (this.context.nhy != null)
        {
            a.Write(BitConverter.GetBytes(8 + this.context.nhy.Length + 4 + this.context.nhz.Length), 0, 4);
            a.Write(new byte[4], 0, 4);
            a.Write(BitConverter.GetBytes(this.context.nhy.Length), 0, 4);
            a.Write(this.context.nhy, 0, this.context.nhy.Length);
            a.Write(BitConverter.GetBytes(this.context.nhz.Length), 0, 4);
            a.Write(this.context.nhz, 0, this.context.nhz.Length);
            return;
        }
        // Without stored bytes, the manifest is generated: one root item for nib with an empty
        // path, then one item per template node and one per named entry of that node, with the
        // entry path built as the node path plus a separator plus the entry name.
        MarkupWriter stream;
        byte[] buffer;
        MemoryStream stream1 = new MemoryStream();
        stream = new MarkupWriter((Stream)stream1, Encoding.UTF8);
        stream.thi();
        stream.thj(StringPool.Lookup(-188022661));
        stream.thj(StringPool.Lookup(-188022696));
        this.WriteItem(stream, StringPool.Lookup(-188022740), string.Empty, this.context.nib);
        foreach (TemplateNode node in this.context.nif())
        {
            string path = string.Concat(StringPool.Lookup(-188022722), node.GetSource());
            this.WriteItem(stream, StringPool.Lookup(-187843150), path, node.Fragments);
            foreach (NamedEntry entry in node.Writer())
            {
                this.WriteItem(stream, StringPool.Lookup(-187843150), string.Concat(path, StringPool.Lookup(-187744852), entry.GetName()), entry.Children);
            }
        }
        stream.thh();
        stream.thh();
        stream.thj();
        stream.thk();
        // A 22-byte trailer whose first four bytes are set and the rest zero, stored after the
        // generated markup.
        buffer = new byte[22];
        buffer[0] = 80;
        buffer[1] = 0x4b;
        buffer[2] = 5;
        buffer[3] = 6;
        // Layout: length prefix, four zero bytes, markup length and markup, trailer length and
        // trailer.
        a.Write(BitConverter.GetBytes((int)(12L + stream1.Length + 4L + buffer.Length)), 0, 4);
        a.Write(new byte[4], 0, 4);
        a.Write(BitConverter.GetBytes((int)stream1.Length), 0, 4);
        a.Write(stream1.GetBuffer(), 0, (int)stream1.Length);
        a.Write(BitConverter.GetBytes(buffer.Length), 0, 4);
        a.Write(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Writes one manifest item carrying b and e as values, followed by the entries of g; callers
    /// pass the same b for nodes and their named entries, so only the path in e tells them apart.
    /// </summary>
    private void WriteItem(MarkupWriter a, string b, string e, List<ChildEntry> g)
    {
        a.thj(StringPool.Lookup(-188008541));
        a.thj(StringPool.Lookup(-188022770));
        a.thj(StringPool.Lookup(-188022757), b);
        a.thj(StringPool.Lookup(-188022552), e);
        a.thh();
        this.WriteChildEntries(a, g);
        a.thh();
    }

    /// <summary>
    /// Emits bban then bbao for each entry, in list order; an empty list still runs the calls
    /// before and after the loop.
    /// </summary>
    private void WriteChildEntries(MarkupWriter a, List<ChildEntry> b)
    {
        a.thj(StringPool.Lookup(-188022535));
        foreach (ChildEntry entry in b)
        {
            a.thj(StringPool.Lookup(-188022571));
            a.thh(StringPool.Lookup(-187698699), entry.bban);
            a.thh(StringPool.Lookup(-187917993), entry.bbao);
            a.thh();
        }
        a.thh();
    }

    /// <summary>
    /// Stored settings bytes are copied as they are. Otherwise a small default markup document is
    /// generated into a temporary stream and length-prefixed the same way.
    /// </summary>
    private void WriteSettingsBlock(Stream a)
    {
        if (this.context.nhx != null)
        {
            a.Write(BitConverter.GetBytes(this.context.nhx.Length), 0, 4);
            a.Write(this.context.nhx, 0, this.context.nhx.Length);
            return;
        }
        using (MemoryStream stream = new MemoryStream())
        {
            MarkupWriter stream3 = new MarkupWriter((Stream)stream, Encoding.UTF8);
            stream3.thi();
            stream3.thj(StringPool.Lookup(-188022567));
            stream3.thh(StringPool.Lookup(-187837685), StringPool.Lookup(-187837669));
            stream3.thh(StringPool.Lookup(-187813149), StringPool.Lookup(-187813133));
            stream3.thj(StringPool.Lookup(-188022604), StringPool.Lookup(-187809341));
            stream3.thj(StringPool.Lookup(-188022636), StringPool.Lookup(-187809282));
            stream3.thh();
            stream3.thj();
            stream3.thk();
            stream.Flush();
            // Length bounds both the prefix and the copy, because GetBuffer can expose unused
            // capacity.
            a.Write(BitConverter.GetBytes((int)stream.Length), 0, 4);
            a.Write(stream.GetBuffer(), 0, (int)stream.Length);
        }
    }

    /// <summary>
    /// Packs three parts in a fixed order: code text, settings, content types. The length is read
    /// only after archive.Flush() and asse(), so anything those calls write is counted in the
    /// prefix.
    /// </summary>
    private void WriteArchiveBlock(Stream a)
    {
        MemoryStream stream = new MemoryStream();
        try
        {
            ArchiveWriter archive = new ArchiveWriter((Stream)stream);
            this.WriteCodePart(archive);
            this.WriteSettingsPart(archive);
            this.WriteContentTypesPart(archive);
            archive.Flush();
            archive.asse();
            stream.Flush();
            a.Write(BitConverter.GetBytes((int)stream.Length), 0, 4);
            a.Write(stream.GetBuffer(), 0, (int)stream.Length);
        }
        finally
        {
            stream.Dispose();
        }
    }

    /// <summary>
    /// Names need quoting when they start with a digit (char.IsDigit also accepts non-ASCII
    /// digits), or contain a space, one of the listed ASCII punctuation marks, U+00A0, U+2019,
    /// U+201D, U+3000, or any character above U+FF00. Examples: "Sheet1" and "A_b" pass unquoted,
    /// "1st" and "A-B" need quoting. An empty string returns false.
    /// </summary>
    private static bool NeedsQuoting(string a)
    {
        char[] chArray = a.ToCharArray();
        if ((chArray.Length != 0) && char.IsDigit(chArray[0]))
        {
            return true;
        }
        for (int num = 0; num < chArray.Length; num++)
        {
            if (chArray[num] <= 0x7e)
            {
                switch (chArray[num])
                {
                    case ' ':
                    case '!':
                    case '"':
                    case '#':
                    case '$':
                    case '%':
                    case '&':
                    case '\'':
                    case '(':
                    case ')':
                    case '+':
                    case ',':
                    case '-':
                    case '.':
                    case '<':
                    case '=':
                    case '>':
                    case '@':
                    case '\\':
                    case '{':
                    case '|':
                    case '}':
                    case '~':
                        return true;
                }
            }
            else
            {
                switch (chArray[num])
                {
                    case '\u00A0':
                    case '\u2019':
                    case '\u201D':
                    case '\u3000':
                        return true;
                }
            }
            // Checked for every character, so full-width forms from U+FF01 upward always need
            // quoting; U+FF00 itself does not.
            if (chArray[num] > 0xff00)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes a header with the node's source name, one indented line per named entry (name,
    /// separator, value), with a separator after all but the last entry, then a closing line and a
    /// trailing tag. When e is true, two line breaks follow so the next declaration is set apart.
    /// </summary>
    internal static void WriteMemberDeclaration(TemplateNode a, TextWriter b, bool e)
    {
        string indent = StringPool.Lookup(-187745175);
        b.Write(StringPool.Lookup(-188021918));
        if (NeedsQuoting(a.GetSource()))
        {
            b.Write(string.Concat(StringPool.Lookup(-188021904), a.GetSource(), StringPool.Lookup(-187751795)));
        }
        else
        {
            b.Write(a.GetSource());
        }
        b.WriteLine(StringPool.Lookup(-188021893));
        NamedEntry entry = null;
        for (int num = 0; num < a.Writer().Count; num++)
        {
            entry = a.Writer()[num];
            b.Write(string.Concat(indent, NeedsQuoting(entry.GetName()) ? string.Concat(StringPool.Lookup(-188021904), entry.GetName(), StringPool.Lookup(-187751795)) : entry.GetName()));
            b.Write(StringPool.Lookup(-188021938));
            b.Write(entry.GetValue());
            if (num != a.Writer().Count - 1)
            {
                b.Write(StringPool.Lookup(-187725979));
            }
            b.WriteLine();
        }
        b.WriteLine(StringPool.Lookup(-187799993));
        // entry still holds the last named entry after the loop, so the tag falls back to that
        // entry's name, and to a pool default when there are no entries. Example: entries X and Y
        // with no Tag give tag Y.
        string fallback = (entry == null) ? StringPool.Lookup(-188021936) : entry.GetName();
        // An empty Tag counts as missing here, unlike in WritePropertyDeclaration.
        string tag = string.IsNullOrEmpty(a.Tag) ? fallback : a.Tag;
        b.Write(string.Concat(indent, NeedsQuoting(tag) ? string.Concat(StringPool.Lookup(-188021904), tag, StringPool.Lookup(-187751795)) : tag));
        b.Write(StringPool.Lookup(-187745842));
        if (e)
        {
            b.WriteLine();
            b.WriteLine();
        }
    }

    /// <summary>
    /// Like WriteMemberDeclaration, but the header also carries the optional asho value between
    /// separators followed by ashn. Each entry may be preceded by its Label on its own line.
    /// </summary>
    internal static void WritePropertyDeclaration(PropertyDefinition a, TextWriter b, bool e)
    {
        b.Write(StringPool.Lookup(-188021918));
        if (NeedsQuoting(a.GetSource()))
        {
            b.Write(string.Concat(StringPool.Lookup(-188021904), a.GetSource(), StringPool.Lookup(-187751795)));
        }
        else
        {
            b.Write(a.GetSource());
        }
        b.Write(StringPool.Lookup(-188021938));
        if (a.asho != null)
        {
            b.Write(StringPool.Lookup(-188021980));
            b.Write(a.asho);
            b.Write(StringPool.Lookup(-188021938));
        }
        b.Write(a.ashn);
        b.WriteLine(StringPool.Lookup(-188021975));
        b.WriteLine(StringPool.Lookup(-188021965));
        NamedEntry entry = null;
        for (int num = 0; num < a.Writer().Count; num++)
        {
            entry = a.Writer()[num];
            if (entry.Label != null)
            {
                b.WriteLine(entry.Label);
            }
            b.Write(NeedsQuoting(entry.GetName()) ? string.Concat(StringPool.Lookup(-188021904), entry.GetName(), StringPool.Lookup(-187751795)) : entry.GetName());
            b.Write(StringPool.Lookup(-188022011));
            // A value goes on the next line only when it has no '(' and contains the looked-up
            // substring; otherwise it follows the name on the same line after a pool string.
            if ((entry.GetValue().IndexOf('(') == -1) && (entry.GetValue().IndexOf(StringPool.Lookup(-187751704)) != -1))
            {
                b.WriteLine();
            }
            else
            {
                b.Write(StringPool.Lookup(-187746057));
            }
            b.Write(entry.GetValue());
            if (num != a.Writer().Count - 1)
            {
                b.Write(StringPool.Lookup(-187725979));
            }
            b.WriteLine();
        }
        bool hasAlias = a.asho != null;
        // Only a null Tag falls back to the last entry's name or the pool default; an empty Tag is
        // written as it is.
        string tag = (a.Tag != null) ? a.Tag : ((entry == null) ? StringPool.Lookup(-188021936) : entry.GetName());
        // With asho present, the tag and asho are each written after the same prefix, on two
        // lines. Otherwise a closing line is followed by the tag alone.
        if (hasAlias)
        {
            b.Write(StringPool.Lookup(-187862017));
            b.WriteLine(NeedsQuoting(tag) ? string.Concat(StringPool.Lookup(-188021904), tag, StringPool.Lookup(-187751795)) : tag);
            b.Write(StringPool.Lookup(-187862017));
            b.Write(NeedsQuoting(a.asho) ? string.Concat(StringPool.Lookup(-188021904), a.asho, StringPool.Lookup(-187751795)) : a.asho);
        }
        else
        {
            b.WriteLine(StringPool.Lookup(-187799993));
            b.Write(NeedsQuoting(tag) ? string.Concat(StringPool.Lookup(-188021904), tag, StringPool.Lookup(-187751795)) : tag);
        }
        b.Write(StringPool.Lookup(-187745842));
        if (e)
        {
            b.WriteLine();
            b.WriteLine();
        }
    }

    /// <summary>
    /// Writes a header line and a blank line, then every node, choosing the property form when the
    /// node's runtime type is PropertyDefinition. Blank lines follow every node except the last,
    /// unless metadata entries come after it. Metadata entries are then written with their names
    /// quoted as needed, separated by blank lines.
    /// </summary>
    internal static void WriteMemberList(ItemList2 a, NamedEntryCollection b, TextWriter e)
    {
        bool flag = (b != null) && (b.Count > 0);
        e.WriteLine(StringPool.Lookup(-188022004));
        e.WriteLine();
        for (int num = 0; num < a.Count; num++)
        {
            TemplateNode node = a[num];
            PropertyDefinition property = node as PropertyDefinition;
            if (property != null)
            {
                WritePropertyDeclaration(property, e, flag || (num != (a.Count - 1)));
            }
            else
            {
                WriteMemberDeclaration(node, e, flag || (num != (a.Count - 1)));
            }
        }
        if (flag)
        {
            for (int num = 0; num < b.Count; num++)
            {
                MetadataEntry entry = b[num];
                e.Write(StringPool.Lookup(-188021918));
                if (NeedsQuoting(entry.bvaz()))
                {
                    e.Write(string.Concat(StringPool.Lookup(-188021904), entry.bvaz(), StringPool.Lookup(-187751795)));
                }
                else
                {
                    e.Write(entry.bvaz());
                }
                e.Write(string.Concat(StringPool.Lookup(-188021938), entry.bvbb()));
                e.Write(StringPool.Lookup(-187745842));
                if (num != (b.Count - 1))
                {
                    e.WriteLine();
                    e.WriteLine();
                }
            }
        }
        // Flushing matters because callers read the underlying stream directly and StreamWriter
        // buffers its text.
        e.Flush();
    }

    /// <summary>
    /// The StreamWriter is left undisposed so the MemoryStream stays readable; WriteMemberList's
    /// Flush moves the text into it, and the Stream(Stream) constructor encodes it as UTF-8 without
    /// a byte-order mark.
    /// </summary>
    private void WriteCodePart(ArchiveWriter a)
    {
        MemoryStream stream = new MemoryStream();
        try
        {
            StreamWriter writer = new StreamWriter((Stream)stream);
            WriteMemberList(this.context.nif(), this.context.nid, (TextWriter)writer);
            stream.Flush();
            // Only Length bytes of the backing buffer are stored, because GetBuffer may return
            // extra capacity.
            BinaryPartWriter.WriteEntry(a, StringPool.Lookup(-188021788), stream.GetBuffer(), 0, (int)stream.Length);
            a.Flush();
        }
        finally
        {
            stream.Dispose();
        }
    }

    /// <summary>
    /// Writes the content-types part under a fixed name, listing two entries, each built from the
    /// same pair of attribute calls.
    /// </summary>
    private void WriteContentTypesPart(ArchiveWriter a)
    {
        string text1 = StringPool.Lookup(-187701697);
        MarkupWriter stream = StreamFactory.CreatePartWriter(text1, a, true);
        stream.thi();
        stream.thj(StringPool.Lookup(-187850794));
        stream.thh(StringPool.Lookup(-187696177), StringPool.Lookup(-187850790));
        stream.thj(StringPool.Lookup(-187695573));
        stream.thh(StringPool.Lookup(-187695559), StringPool.Lookup(-187701707));
        stream.thh(StringPool.Lookup(-187696086), StringPool.Lookup(-187812823));
        stream.thh();
        stream.thj(StringPool.Lookup(-187695573));
        stream.thh(StringPool.Lookup(-187695559), StringPool.Lookup(-187799222));
        stream.thh(StringPool.Lookup(-187696086), StringPool.Lookup(-188021767));
        stream.thh();
        stream.thh();
        stream.thj();
        stream.thk();
    }

    /// <summary>
    /// Stored settings bytes in nic.data are written verbatim; otherwise a default markup part is
    /// generated under the same part name, so the archive always contains this part.
    /// </summary>
    private void WriteSettingsPart(ArchiveWriter a)
    {
        byte[] buffer = this.context.nic.data;
        if (buffer != null)
        {
            StreamWriterBase.WriteBytes(a, StringPool.Lookup(-188021808), buffer, 0, buffer.Length);
            return;
        }
        MarkupWriter stream = StreamFactory.CreatePartWriter(StringPool.Lookup(-188021808), a, true);
        stream.thi();
        stream.thj(StringPool.Lookup(-187746853));
        stream.thh(StringPool.Lookup(-187837685), StringPool.Lookup(-187837669));
        stream.thh(StringPool.Lookup(-187813149), StringPool.Lookup(-187813133));
        stream.thj(StringPool.Lookup(-187871018), StringPool.Lookup(-188021845));
        stream.thj(StringPool.Lookup(-188021881), StringPool.Lookup(-188021866));
        stream.thj(StringPool.Lookup(-188022169), StringPool.Lookup(-187818452));
        stream.thh();
        stream.thj();
        stream.thk();
    }
}
