/*
 * Groups several internal helpers. CurvePoint2 combines and doubles points stored as x, y and a
 * one-entry z array, reusing scratch word arrays from step to step. RectangleTransform resolves a
 * record's four edge values and can map the corners through a transform. StringTableReader
 * collects ASCII strings from records handled through a SessionPair. ArgumentMap turns an argument
 * array into option/value pairs whose lookups fall back to a parent map. AuthenticatedCipher
 * buffers input and then either builds a tag or checks one, using a key copied when it is
 * constructed; LookupKey and IndexedRef are immutable holders, and NodeExporter drives a
 * document's header and visit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
/// <summary>
/// A point holds x, y and a single z element, and an empty point acts as the identity in Multiply
/// and Compose.
/// </summary>
internal sealed class CurvePoint2 : PointBase2
{
    internal CurvePoint2(CurveContext curve, FieldElement x, FieldElement y) : base(curve, x, y)
    {
    }
    internal CurvePoint2(CurveContext curve, FieldElement x, FieldElement y, FieldElement[] zs) : base(curve, x, y, zs)
    {
    }
    /// <summary>
    /// Builds a copy with no context from the checked first and second coordinates, which drops the
    /// z array.
    /// </summary>
    protected override Operand ReduceToBase() => new CurvePoint2(null, GetFirstChecked(), GetSecondChecked());
    /// <summary>
    /// Combines this point with another. When this == other holds, the doubling path Next is used.
    /// Otherwise each side is scaled by the other side's z: when a z reports aecv, the other
    /// point's x and y are used as they are; if not, cbky of that z and cbkv products with x, z and
    /// y give the scaled values.
    /// </summary>
    public override Operand Multiply(Operand other)
    {
        if (IsEmpty())
            return other;
        if (other.IsEmpty())
            return this;
        if (this == other)
            return Next();
        uint[] s1;
        uint[] s2;
        uint[] g;
        uint[] h;
        FieldElement2 x3;
        FieldElement2 z3;
        FieldElement2 z1;
        FieldElement2 z2;
        uint[] wide;
        uint[] u1;
        uint[] r;
        uint[] v;
        FieldElement2 y3;
        uint[] temp3;
        uint[] u2;
        uint[] hSquared;
        CurveContext curve = GetContext();
        FieldElement2 x1 = (FieldElement2)PeekFirst();
        FieldElement2 y1 = (FieldElement2)PeekSecond();
        FieldElement2 x2 = (FieldElement2)other.PeekFirst();
        FieldElement2 y2 = (FieldElement2)other.PeekSecond();
        z1 = (FieldElement2)PeekElements()[0];
        z2 = (FieldElement2)other.PeekElements()[0];
        // temp2, temp3 and temp4 each hold several intermediates in turn, so a buffer may only be
        // overwritten after its earlier value has been read for the last time.
        wide = FieldArithmetic5.facx();
        uint[] temp2 = FieldArithmetic5.facw();
        temp3 = FieldArithmetic5.facw();
        uint[] temp4 = FieldArithmetic5.facw();
        bool z1IsOne = z1.aecv();
        // z1 scales the other point's x2 and y2 into u2 and s2, and z2 scales this point's x1 and
        // y1 into u1 and s1.
        if (z1IsOne)
        {
            u2 = x2.cswq;
            s2 = y2.cswq;
        }
        else
        {
            s2 = temp3;
            IntArithmetic.cbky(z1.cswq, s2);
            u2 = temp2;
            IntArithmetic.cbkv(s2, x2.cswq, u2);
            IntArithmetic.cbkv(s2, z1.cswq, s2);
            IntArithmetic.cbkv(s2, y2.cswq, s2);
        }
        bool z2IsOne = z2.aecv();
        if (z2IsOne)
        {
            u1 = x1.cswq;
            s1 = y1.cswq;
        }
        else
        {
            s1 = temp4;
            IntArithmetic.cbky(z2.cswq, s1);
            u1 = wide;
            IntArithmetic.cbkv(s1, x1.cswq, u1);
            IntArithmetic.cbkv(s1, z2.cswq, s1);
            IntArithmetic.cbkv(s1, y1.cswq, s1);
        }
        h = FieldArithmetic5.facw();
        // temp2 can become r here because u2, which used the same buffer, was last read by this
        // call.
        IntArithmetic.cbkx(u1, u2, h);
        r = temp2;
        IntArithmetic.cbkx(s1, s2, r);
        // A zero h means the scaled x values match. If r is zero too, the points coincide and Next
        // is used; if not, the curve's abhl value is returned.
        if (FieldArithmetic5.facx(h))
        {
            if (FieldArithmetic5.facx(r))
                return Next();
            return curve.abhl();
        }
        // temp3 changes from s2 to hSquared and then to v; s2 was last read when r was formed.
        hSquared = temp3;
        IntArithmetic.cbky(h, hSquared);
        g = FieldArithmetic5.facw();
        IntArithmetic.cbkv(hSquared, h, g);
        v = temp3;
        IntArithmetic.cbkv(hSquared, u1, v);
        IntArithmetic.cbkw(g, g);
        // wide holds u1 when z2 is not one, and it is only handed to facy after u1 was last read
        // for v.
        FieldArithmetic5.facy(s1, g, wide);
        IntArithmetic.cbkt(FieldArithmetic5.facx(v, v, g), g);
        // x3 takes over temp4, which held s1 when z2 is not one; s1 was last read by facy above.
        x3 = new FieldElement2(temp4);
        IntArithmetic.cbky(r, x3.cswq);
        IntArithmetic.cbkx(x3.cswq, g, x3.cswq);
        // y3 takes over g's buffer once x3 no longer needs g, and r and wide then give its final
        // value.
        y3 = new FieldElement2(g);
        IntArithmetic.cbkx(v, x3.cswq, y3.cswq);
        IntArithmetic.cbkw(y3.cswq, r, wide);
        IntArithmetic.cbkx(wide, y3.cswq);
        // z3 reuses h and is scaled by z1 and z2 only when they are not one, so two one-valued z
        // elements leave it equal to h.
        z3 = new FieldElement2(h);
        if (!z1IsOne)
            IntArithmetic.cbkv(z3.cswq, z1.cswq, z3.cswq);
        if (!z2IsOne)
            IntArithmetic.cbkv(z3.cswq, z2.cswq, z3.cswq);
        FieldElement[] zs = new FieldElement[1] { z3 };
        return new CurvePoint2(curve, (FieldElement)x3, (FieldElement)y3, zs);
    }
    /// <summary>
    /// Doubles the point in the same coordinate form. An empty point is returned unchanged, and a y
    /// that tests aecw yields the curve's abhl value.
    /// </summary>
    public override Operand Next()
    {
        if (IsEmpty())
            return this;
        uint[] m;
        uint[] s;
        FieldElement2 x3;
        FieldElement2 y3;
        uint[] y1Squared;
        FieldElement2 z3;
        FieldElement2 y1;
        uint[] t;
        uint[] shiftedT;
        CurveContext curve = GetContext();
        y1 = (FieldElement2)PeekSecond();
        if (y1.aecw())
            return curve.abhl();
        FieldElement2 x1 = (FieldElement2)PeekFirst();
        FieldElement2 z1 = (FieldElement2)PeekElements()[0];
        // t is derived from y1Squared and must be complete before its buffer is reused for x3.
        y1Squared = FieldArithmetic5.facw();
        IntArithmetic.cbky(y1.cswq, y1Squared);
        t = FieldArithmetic5.facw();
        IntArithmetic.cbky(y1Squared, t);
        m = FieldArithmetic5.facw();
        // m comes from x1 through cbky and is then combined with itself by facx(m, m, m); cbkt
        // applies the value that facx returns.
        IntArithmetic.cbky(x1.cswq, m);
        IntArithmetic.cbkt(FieldArithmetic5.facx(m, m, m), m);
        // s overwrites y1Squared in place, since y1Squared is not needed once t exists.
        s = y1Squared;
        IntArithmetic.cbkv(y1Squared, x1.cswq, s);
        IntArithmetic.cbkt(BitOps.cefp(7, s, 2, 0u), s);
        // shiftedT has its own buffer so that the shifted copy of t survives when t's buffer
        // becomes x3.
        shiftedT = FieldArithmetic5.facw();
        IntArithmetic.cbkt(BitOps.cefk(7, t, 3, 0u, shiftedT), shiftedT);
        // x3 overwrites t's buffer: it starts as cbky of m and then has s removed twice through
        // cbkx.
        x3 = new FieldElement2(t);
        IntArithmetic.cbky(m, x3.cswq);
        IntArithmetic.cbkx(x3.cswq, s, x3.cswq);
        IntArithmetic.cbkx(x3.cswq, s, x3.cswq);
        // y3 overwrites s's buffer: it is s less x3, times m, less shiftedT, so m must still be
        // intact here.
        y3 = new FieldElement2(s);
        IntArithmetic.cbkx(s, x3.cswq, y3.cswq);
        IntArithmetic.cbkv(y3.cswq, m, y3.cswq);
        IntArithmetic.cbkx(y3.cswq, shiftedT, y3.cswq);
        // z3 reuses m only after y3 has consumed it, taking cbkz of y1 and then the product with
        // z1 when z1 is not one.
        z3 = new FieldElement2(m);
        IntArithmetic.cbkz(y1.cswq, z3.cswq);
        if (!z1.aecv())
            IntArithmetic.cbkv(z3.cswq, z1.cswq, z3.cswq);
        return new CurvePoint2(curve, (FieldElement)x3, (FieldElement)y3, new FieldElement[1] { z3 });
    }
    /// <summary>
    /// Returns Next of this point combined with other, with shortcuts. The same point goes to
    /// Square, an empty this returns other, an empty other returns Next, and a y that tests aecw
    /// returns other.
    /// </summary>
    public override Operand Compose(Operand other)
    {
        if (this == other)
            return Square();
        if (IsEmpty())
            return other;
        if (other.IsEmpty())
            return Next();
        if (PeekSecond().aecw())
            return other;
        return Next().Multiply(other);
    }
    /// <summary>
    /// Returns Next combined with this point; empty points and points whose y tests aecw come back
    /// unchanged.
    /// </summary>
    public override Operand Square()
    {
        if (IsEmpty() || PeekSecond().aecw())
            return this;
        return Next().Multiply(this);
    }
    /// <summary>
    /// Keeps x and the z elements and replaces y with its aedd result.
    /// </summary>
    public override Operand Negate()
    {
        if (IsEmpty())
            return this;
        return new CurvePoint2(GetContext(), PeekFirst(), PeekSecond().aedd(), PeekElements());
    }
}
internal static class RectangleTransform
{
    /// <summary>
    /// Without a transform, the resolved edges are used directly, so left 10 and right 30 give a
    /// width of 20. With a transform, each corner is mapped by euvj with overflow flags built from
    /// its two record values and the euvs bounds, and width and height are the differences between
    /// the mapped corners.
    /// </summary>
    internal static RectangleF TransformBounds(QuadRecord record, int[] values, Transform2 transform)
    {
        float left = ResolveValue(record.cjki, values);
        float top = ResolveValue(record.cjkj, values);
        float right = ResolveValue(record.cjkk, values);
        float bottom = ResolveValue(record.cjkl, values);
        if (transform == null)
            return new RectangleF(left, top, right - left, bottom - top);
        int boundX = transform.euvs().fenw();
        int boundY = transform.euvs().fenx();
        PointF topLeft = transform.euvj(new PointF(left, top), OverflowFlags.FromRectangles(record.cjki, record.cjkj, boundX, boundY));
        PointF bottomRight = transform.euvj(new PointF(right, bottom), OverflowFlags.FromRectangles(record.cjkk, record.cjkl, boundX, boundY));
        float width = bottomRight.X - topLeft.X;
        float height = bottomRight.Y - topLeft.Y;
        return new RectangleF(topLeft.X, topLeft.Y, width, height);
    }
    /// <summary>
    /// A marked value is an index into values, so Level 2 reads values[2]. A marked value with no
    /// array gives 0, and an unmarked value is its own Level.
    /// </summary>
    private static float ResolveValue(FlaggedValue value, int[] values)
    {
        if (value.IsMarked() && values == null)
            return 0f;
        if (value.IsMarked())
            return values[value.Level()];
        return value.Level();
    }
}
internal sealed class DefaultResourceSet : ResourceBase
{
    internal DefaultResourceSet() : base(StringTable.cgza(1247611843), StringTable.cgza(1247618859), StringTable.cgza(1247618901), StringTable.cgza(1247618825))
    {
    }
}
/// <summary>
/// The SessionPair is created with this reader as its handler, and bqwv adds to strings for the
/// records it is given.
/// </summary>
internal sealed class StringTableReader : IRecordHandler
{
    private readonly SessionPair session;
    private readonly System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
    private StringTableReader(byte[] data)
    {
        session = new SessionPair(new ByteSource2(data), this);
    }
    /// <summary>
    /// Runs the session once through eqam and returns the strings gathered by then; each call uses
    /// a fresh reader and collection.
    /// </summary>
    internal static System.Collections.Specialized.StringCollection ReadStrings(byte[] data)
    {
        StringTableReader reader = new StringTableReader(data);
        reader.session.eqam();
        return reader.strings;
    }
    /// <summary>
    /// For Escape records only function 15 adds text. For ExtTextOut, after dayt the length is
    /// read, a nonzero next Int16 leads to dayw, and a nonzero length adds that many ASCII bytes.
    /// Other kinds add nothing, and true is returned in every case.
    /// </summary>
    bool IRecordHandler.bqwv()
    {
        if (CurrentHeader().dukb() == MessageKind.Escape)
        {
            short function = Reader().ReadInt16();
            int count = Reader().ReadUInt16();
            if (function == 15)
            {
                string text = System.Text.Encoding.ASCII.GetString(Reader().ReadBytes(count));
                // The last decoded character is dropped, so a count of 3 keeps 2 characters.
                strings.Add(text.Substring(0, text.Length - 1));
            }
        }
        else if (CurrentHeader().dukb() == MessageKind.ExtTextOut)
        {
            Reader().dayt();
            int length = Reader().ReadUInt16();
            if (Reader().ReadInt16() != 0)
            {
                Reader().dayw();
            }
            if (length != 0)
            {
                strings.Add(System.Text.Encoding.ASCII.GetString(Reader().ReadBytes(length)));
            }
        }
        return true;
    }
    private RecordHeader5 CurrentHeader() => session.GetTransport();
    private DataReader Reader() => session.GetContext();
}
/// <summary>
/// Equality compares the label as a string and compares weights and offsets element by element. The
/// constructor guards label and weights, including a weights length of three, and stores offsets
/// without a check.
/// </summary>
internal readonly struct LookupKey : System.IEquatable<LookupKey>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string label;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ushort[] weights;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ushort[] offsets;
    public LookupKey(string label, ushort[] weights, ushort[] offsets)
    {
        Guard.dhlr(label, StringTable.cgza(1247144043));
        Guard.dhlr(weights, StringTable.cgza(1246194194));
        Guard.dhlr(weights.Length == 3, StringTable.cgza(1246194194), StringTable.cgza(1246194181));
        this.label = label;
        this.weights = weights;
        this.offsets = offsets;
    }
    public string GetLabel() => label;
    public ushort[] GetWeights() => weights;
    public ushort[] GetOffsets() => offsets;
    public static bool operator ==(LookupKey left, LookupKey right) => left.Equals(right);
    public static bool operator !=(LookupKey left, LookupKey right) => !left.Equals(right);
    public override bool Equals(object obj)
    {
        if (obj is LookupKey)
        {
            LookupKey other = (LookupKey)obj;
            return Equals(other);
        }
        return false;
    }
    public bool Equals(LookupKey other) => GetLabel().Equals(other.GetLabel()) && System.Linq.Enumerable.SequenceEqual(GetWeights(), other.GetWeights()) && System.Linq.Enumerable.SequenceEqual(GetOffsets(), other.GetOffsets());
    /// <summary>
    /// The hash is built from the same three fields that Equals compares, so equal keys hash alike.
    /// </summary>
    public override int GetHashCode() => HashHelper2.ztj(GetLabel(), GetWeights(), GetOffsets());
    public override string ToString() => GetLabel();
}
internal readonly struct IndexedRef
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly int Index;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly Node3 Node;
    public IndexedRef(int index, Node3 node)
    {
        Index = index;
        Node = node;
    }
}
/// <summary>
/// Keys are option names with their leading '-' or '+' removed, and lookups may fall back to one
/// parent map.
/// </summary>
internal sealed class ArgumentMap : System.Collections.Generic.Dictionary<string, string>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ArgumentMap parent;
    public ArgumentMap()
    {
    }
    public ArgumentMap(ArgumentMap parent)
    {
        this.parent = parent;
    }
    public ArgumentMap GetParent() => parent;
    /// <summary>
    /// Empty leading words are skipped, and the first word left must start with '-' or '+' without
    /// a digit after it. Each option takes the following words, joined by single spaces with empty
    /// words skipped, up to a word that starts with '-' or '+' followed by a non-digit. An option
    /// with no words gets the '-' or '+' flag string. For example, -o a b -n -5 +q gives o "a b", n
    /// "-5" and q the '+' flag, while a '+' option followed by a value throws.
    /// </summary>
    public void ParseArguments(string[] args)
    {
        // An empty array, or one with only empty words, returns before any entry is added.
        int index = -1;
        do
        {
            index++;
            if (index >= args.Length)
                return;
        }
        while (args[index].Length <= 0);
        char first = args[index][0];
        if (first != '-' && first != '+')
            throw new ParseException(StringTable.cgza(1247524670) + args[index]);
        if (args[index].Length >= 2 && char.IsDigit(args[index][1]))
            throw new ParseException(StringTable.cgza(1247524610) + args[index]);
        System.Text.StringBuilder value = new System.Text.StringBuilder();
        while (index < args.Length)
        {
            // An option word of one character, such as a lone '-', throws.
            if (args[index].Length <= 1)
                throw new ParseException(StringTable.cgza(1247524590) + args[index] + StringTable.cgza(1247524575));
            first = args[index][0];
            string option = args[index++];
            value.Length = 0;
            if (index >= args.Length)
            {
                value.Append(first == '-' ? StringTable.cgza(1246911145) : StringTable.cgza(1247160370));
            }
            else
            {
                char next = args[index].Length > 0 ? args[index][0] : '\0';
                if (next == '-' || next == '+')
                {
                    if (args[index].Length <= 1)
                        throw new ParseException(StringTable.cgza(1247524545) + args[index] + StringTable.cgza(1247524526));
                    if (!char.IsDigit(args[index][1]))
                    {
                        value.Append(first == '-' ? StringTable.cgza(1246911145) : StringTable.cgza(1247160370));
                    }
                }
                if (value.Length == 0)
                {
                    if (first == '+')
                        throw new ParseException(StringTable.cgza(1247524508) + option + StringTable.cgza(1247524485));
                    value.Append(args[index++]);
                    while (index < args.Length)
                    {
                        if (args[index].Length == 0)
                        {
                            index++;
                            continue;
                        }
                        first = args[index][0];
                        if (first == '-' || first == '+')
                        {
                            if (args[index].Length <= 1)
                                throw new ParseException(StringTable.cgza(1247524545) + args[index] + StringTable.cgza(1247524526));
                            if (!char.IsDigit(args[index][1]))
                            {
                                break;
                            }
                        }
                        value.Append(' ');
                        value.Append(args[index++]);
                    }
                }
            }
            // Repeated options overwrite earlier ones, so the last value for a name wins.
            base[option.Substring(1)] = value.ToString();
        }
    }
    /// <summary>
    /// Only this map and its direct parent are searched, and a key found in neither gives null.
    /// </summary>
    public string GetValue(string key)
    {
        string value;
        if (!TryGetValue(key, out value) && parent != null && !parent.TryGetValue(key, out value))
            return null;
        return value;
    }
    /// <summary>
    /// A missing key throws ArgumentException. The value must equal one of the two flag strings
    /// from ParseArguments, with '-' meaning true and '+' meaning false; any other value throws
    /// ParseException.
    /// </summary>
    public bool GetBool(string key)
    {
        string value = GetValue(key);
        if (value == null)
            throw new System.ArgumentException(StringTable.cgza(1247524457) + key);
        if (value.Equals(StringTable.cgza(1246911145)))
            return true;
        if (value.Equals(StringTable.cgza(1247160370)))
            return false;
        throw new ParseException(StringTable.cgza(1247524427) + key + StringTable.cgza(1247524409) + value);
    }
    /// <summary>
    /// A missing key throws ArgumentException. int.Parse uses the current culture, and only a
    /// FormatException is rewrapped with the key, so an overflow surfaces unchanged.
    /// </summary>
    public int GetInt(string key)
    {
        string value = GetValue(key);
        if (value == null)
            throw new System.ArgumentException(StringTable.cgza(1247524457) + key);
        try
        {
            return int.Parse(value);
        }
        catch (System.FormatException ex)
        {
            throw new System.FormatException(StringTable.cgza(1247524427) + key + StringTable.cgza(1247524384) + ex.Message);
        }
    }
    public float GetFloat(string key)
    {
        string value = GetValue(key);
        if (value == null)
            throw new System.ArgumentException(StringTable.cgza(1247524457) + key);
        try
        {
            return (float)float.Parse(value);
        }
        catch (System.FormatException ex)
        {
            throw new System.FormatException(StringTable.cgza(1247524427) + key + StringTable.cgza(1247524367) + ex.Message);
        }
    }
    /// <summary>
    /// Every key starting with prefix must match an allowed entry exactly; when allowed is null,
    /// any such key throws. Empty keys and keys without the prefix are not checked.
    /// </summary>
    public void CheckKeysWithPrefix(char prefix, string[] allowed)
    {
        System.Collections.IEnumerator keys = Keys.GetEnumerator();
        while (keys.MoveNext())
        {
            string key = (string)keys.Current;
            if (key.Length > 0 && key[0] == prefix)
            {
                bool found = false;
                if (allowed != null)
                {
                    for (int i = allowed.Length - 1; i >= 0; i--)
                    {
                        if (key.Equals(allowed[i]))
                        {
                            found = true;
                            break;
                        }
                    }
                }
                if (!found)
                    throw new System.ArgumentException(StringTable.cgza(1247524335) + key + StringTable.cgza(1247524312));
            }
        }
    }
    /// <summary>
    /// Applies the reverse selection: keys whose first character is not among prefixes must be
    /// allowed, while keys starting with any listed prefix, and empty keys, pass.
    /// </summary>
    public void CheckKeysWithPrefixes(char[] prefixes, string[] allowed)
    {
        string key;
        int i;
        System.Collections.IEnumerator keys = Keys.GetEnumerator();
        bool found;
        string prefixText = new string(prefixes);
        while (keys.MoveNext())
        {
            key = (string)keys.Current;
            if (key.Length > 0 && prefixText.IndexOf(key[0]) == -1)
            {
                found = false;
                if (allowed != null)
                {
                    for (i = allowed.Length - 1; i >= 0; i--)
                    {
                        if (key.Equals(allowed[i]))
                        {
                            found = true;
                            break;
                        }
                    }
                }
                if (!found)
                    throw new System.ArgumentException(StringTable.cgza(1247524335) + key + StringTable.cgza(1247524312));
            }
        }
    }
    /// <summary>
    /// Keeps row order, gives null for null input and requires every row to have at least one
    /// entry.
    /// </summary>
    public static string[] FirstElements(string[][] rows)
    {
        if (rows == null)
            return null;
        string[] result = new string[rows.Length];
        for (int i = rows.Length - 1; i >= 0; i--)
        {
            result[i] = rows[i][0];
        }
        return result;
    }
}
internal sealed class NodeExporter
{
    private readonly IWriter writer;
    [ZenbeMex.XAttr.xzi]
    private readonly Document2 document;
    private readonly Context2 context;
    private readonly Finisher finisher;
    private readonly Generator generator;
    /// <summary>
    /// The writer is taken from the document under a fixed table key, and the generator works on
    /// the same document.
    /// </summary>
    internal NodeExporter(Document2 document, Context2 context, Finisher finisher)
    {
        this.document = document;
        this.context = context;
        this.finisher = finisher;
        writer = document.aikz(StringTable.cgza(1247755722));
        generator = new Generator(this.document);
    }
    /// <summary>
    /// The writer gets the document first, then the optional generator name line is written, then
    /// the document's aili object visits the document.
    /// </summary>
    internal void Process()
    {
        writer.ensb(document);
        WriteGeneratorName();
        document.aili().Accept(document);
    }
    private void WriteGeneratorName()
    {
        // The name line is written only when the document's ailg options set ExportGeneratorName.
        if (!document.ailg().ExportGeneratorName)
            return;
        writer.brdl(string.Format(StringTable.cgza(1247641093), StringTable.cgza(1247641068)));
    }
    /// <summary>
    /// Nothing runs when ailo reports Empty; otherwise the generator, context and finisher steps
    /// run in that order. Continue is returned either way.
    /// </summary>
    internal ZenbeMex.VisitorAction VisitStructure()
    {
        if (document.ailo() == NodeType2.Empty)
            return ZenbeMex.VisitorAction.Continue;
        generator.ddry();
        context.cjnk();
        finisher.cpwv();
        return ZenbeMex.VisitorAction.Continue;
    }
}
/// <summary>
/// A single shared instance serves all callers, and Execute only forwards to the target's ajhp.
/// </summary>
internal sealed class DefaultVisitor : ObjectHandlerFactory
{
    public DefaultVisitor()
    {
    }
    public static readonly DefaultVisitor Instance = new DefaultVisitor();
    public override void Execute(GraphicsTarget target)
    {
        target.ajhp();
    }
}
/// <summary>
/// Input is collected in buffer between Reset calls; Initialize picks the mode, and only the
/// matching finishing method may run afterward.
/// </summary>
internal sealed class AuthenticatedCipher : AuthenticatorBase
{
    private readonly byte[] key;
    private bool forEncryption;
    private Encryptor2 encryptor;
    private BinaryTable decryptor;
    private readonly ByteBuffer3 buffer = CipherConstants.yrv();
    /// <summary>
    /// The key is cloned, so later changes to the caller's array do not reach this object.
    /// </summary>
    public AuthenticatedCipher(byte[] key)
    {
        if (key == null)
            throw new System.ArgumentNullException(StringTable.cgza(1246144120));
        this.key = (byte[])key.Clone();
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string Name() => StringTable.cgza(1246144117);
    /// <summary>
    /// parameters must be an Encryptor2 when encrypting and a BinaryTable when decrypting, or the
    /// cast throws. The unused side is cleared and any buffered input is discarded.
    /// </summary>
    public void Initialize(bool forEncryption, BinaryItemBase parameters)
    {
        this.forEncryption = forEncryption;
        if (forEncryption)
        {
            encryptor = (Encryptor2)parameters;
            decryptor = null;
        }
        else
        {
            encryptor = null;
            decryptor = (BinaryTable)parameters;
        }
        Reset();
    }
    public void UpdateByte(byte input)
    {
        buffer.aaoo(input);
    }
    public void UpdateBlock(byte[] input, int offset, int length)
    {
        buffer.aaoo(input, offset, length);
    }
    public int GetBlockSize() => CipherConstants.yrd;
    /// <summary>
    /// Requires encryption mode. The buffer must write exactly CipherConstants.yra bytes into
    /// digest or an exception is thrown, and byqz then derives a tag of Encryptor2.byqw bytes from
    /// the copied key and that digest. The buffer is not reset here.
    /// </summary>
    public byte[] FinishEncrypt()
    {
        if (!forEncryption || encryptor == null)
            throw new System.InvalidOperationException(StringTable.cgza(1246144101));
        byte[] digest = new byte[CipherConstants.yra];
        if (CipherConstants.yra != buffer.aaoo(digest, 0))
            throw new System.InvalidOperationException(StringTable.cgza(1246144037));
        byte[] tag = new byte[Encryptor2.byqw];
        encryptor.byqz(CipherConstants.SampleMode.Simple, key, digest, 0, CipherConstants.yra, tag, 0);
        return tag;
    }
    /// <summary>
    /// Requires decryption mode. A tag whose length differs from GetBlockSize clears the buffer and
    /// returns false without calling the decryptor; otherwise the buffered digest and the tag go to
    /// decryptor.Transform, whose result is returned.
    /// </summary>
    public bool VerifyDecrypt(byte[] tag)
    {
        if (forEncryption || decryptor == null)
            throw new System.InvalidOperationException(StringTable.cgza(1246144004));
        if (CipherConstants.yrd != tag.Length)
        {
            buffer.aaor();
            return false;
        }
        byte[] digest = new byte[CipherConstants.yra];
        if (CipherConstants.yra != buffer.aaoo(digest, 0))
            throw new System.InvalidOperationException(StringTable.cgza(1246144037));
        return decryptor.Transform(CipherConstants.SampleMode.Simple, key, digest, 0, CipherConstants.yra, tag, 0);
    }
    public void Reset()
    {
        buffer.aaor();
    }
}
