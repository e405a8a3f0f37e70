/*
 * Groups several unrelated internal helpers that share no state with each other. CommandProcessor
 * loads document data from a reader: ProcessStream is called on a container element and hands each
 * matching child to ProcessElement. ProcessElement copies named values into document properties
 * and into a typed custom-property map. The other classes are a validated element-name wrapper, a
 * triangle measure used for barycentric weights, a workbook-owned list of deduplicated cell
 * formats, a keyed list lookup, and invariant character casing. CurvePoint7 does projective X, Y,
 * Z point arithmetic in which Add falls back to Double, while Subtract and AddSelf go through
 * ComputeDouble and then Add. RoundedRectShape renders a rectangle with elliptical arc ends,
 * filling and outlining it separately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Runtime.CompilerServices;

/// <summary>
/// Holds the owner document plus the workbook, cell map and properties object taken from it at
/// construction, so the write targets are fixed for the processor's life; currentReader only
/// records the last reader passed in.
/// </summary>
internal sealed class CommandProcessor
{
    [TrackedAttribute]
    private Document2 document;
    [TrackedAttribute]
    private Workbook3 workbook;
    [TrackedAttribute]
    private TokenReader currentReader;
    [TrackedAttribute]
    private CellMap cellMap;
    [TrackedAttribute]
    private DocumentProperties2 properties;
    internal CommandProcessor(Document2 owner)
    {
        document = owner;
        workbook = owner.alxf.apnn();
        cellMap = workbook.bcye();
        properties = workbook.bcyc();
    }
    /// <summary>
    /// When ajig reports true the whole element is skipped with ajhx. Otherwise each child whose
    /// lower-cased name matches one pooled string goes to ProcessElement, and every other child is
    /// skipped, so unknown content does not stop the loop.
    /// </summary>
    internal void ProcessStream(TokenReader reader)
    {
        currentReader = reader;
        if (reader.ajig())
        {
            reader.ajhx();
        }
        else
        {
            reader.ajic();
            reader.ajhq();
            while (NodeLookup.ReadToElement(reader))
            {
                // The name is lower-cased before comparing, so input casing does not matter as
                // long as the pooled string is itself lower case.
                if (reader.ajii().ToLower() == StringPool.Lookup(-187815912))
                {
                    ProcessElement(reader);
                }
                else
                {
                    reader.ajhx();
                }
            }
        }
    }
    /// <summary>
    /// Walks the children of one element and routes each by its lower-cased name. Most branches
    /// read the text with ajia and pass it to a DocumentProperties2 setter, one branch builds a
    /// typed entry in the cell map, one branch stores the text under the element name, and anything
    /// else is skipped with ajhx.
    /// </summary>
    internal void ProcessElement(TokenReader reader)
    {
        currentReader = reader;
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            reader.ajih();
            string text = reader.ajii();
            string text2 = text.ToLower();
            if (text2 == StringPool.Lookup(-187814425))
            {
                string value = reader.ajia();
                properties.TextEleven(value);
            }
            else if (text2 == StringPool.Lookup(-187814411))
            {
                string value = reader.ajia();
                properties.TextFifteen(value);
            }
            else if (text2 == StringPool.Lookup(-187937015))
            {
                string value = reader.ajia();
                properties.TextTen(value);
            }
            else if (text2 == StringPool.Lookup(-187936964))
            {
                // For a typed entry, the name attribute becomes the key and the type attribute
                // selects the conversion; both default to null when the attribute is absent.
                string propertyName = reader.ajho(StringPool.Lookup(-187747854), (string)null);
                string typeName = reader.ajho(StringPool.Lookup(-187950967), (string)null);
                string propertyValue = reader.ajia();
                // Empty or missing text drops the entry entirely; the value has already been
                // consumed, so continue moves straight to the next sibling.
                if (string.IsNullOrEmpty(propertyValue))
                {
                    continue;
                }
                // With no type attribute the text is stored as a string, the same result as the
                // fallback for an unrecognised type.
                if (typeName == null)
                {
                    cellMap.avly(propertyName, propertyValue);
                }
                else if (typeName == StringPool.Lookup(-187816308))
                {
                    double number = ColorCodec.agro(propertyValue);
                    cellMap.avly(propertyName, number);
                }
                else if (typeName == StringPool.Lookup(-187814521))
                {
                    DateTime date = FormatConverter.ParseDateTimeParts(propertyValue);
                    cellMap.avly(propertyName, date);
                }
                else if (typeName == StringPool.Lookup(-187811467))
                {
                    // The elapsed-time value is converted relative to a setting from the owner
                    // document's apni object. Any failure in parsing or converting is swallowed,
                    // so that property is simply not added.
                    try
                    {
                        DateTime elapsed = DateConverter3.bbyy(FormatConverter.ParseElapsedTime(propertyValue), document.alxf.apni().bsne());
                        cellMap.avly(propertyName, elapsed);
                    }
                    catch
                    {
                    }
                }
                else if (typeName == StringPool.Lookup(-187811481))
                {
                    // The stored value is true only when the text equals one pooled string with
                    // ordinal, case-sensitive comparison; any other text stores false.
                    cellMap.avly(propertyName, StringPool.Lookup(-187809282) == propertyValue);
                }
                else
                {
                    cellMap.avly(propertyName, propertyValue);
                }
            }
            else if (text2 == StringPool.Lookup(-187936993))
            {
                string value = reader.ajia();
                properties.TextThree(value);
            }
            else if (text2 == StringPool.Lookup(-187815916))
            {
                string value = reader.ajia();
                properties.TextSeventeen(value);
            }
            else if (text2 == StringPool.Lookup(-187814443))
            {
                string value = reader.ajia();
                properties.TextFour(value);
            }
            else if (text2 == StringPool.Lookup(-187936779))
            {
                string value = reader.ajia();
                // Empty text leaves this date unset instead of passing it to ParseTimestamp.
                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }
                properties.DateTwo(TextHelper.ParseTimestamp(value));
            }
            else if (text2 == StringPool.Lookup(-187814521))
            {
                string value = reader.ajia();
                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }
                // A parse failure here is not fatal: the date stays unset and, if
                // ErrorLogger.bxtg() reports true, a message ending in the raw text is logged.
                try
                {
                    properties.DateSix(TextHelper.ParseTimestamp(value));
                }
                catch
                {
                    if (ErrorLogger.bxtg())
                    {
                        ErrorLogger.bxtg(StringPool.Lookup(-187950099) + value);
                    }
                }
            }
            else if (text2 == StringPool.Lookup(-187936831))
            {
                string value = reader.ajia();
                properties.DateFour(TextHelper.ParseTimestamp(value));
            }
            else if (text2 == StringPool.Lookup(-187773682))
            {
                string value = reader.ajia();
                properties.TextThirteen(value);
            }
            else if (text2 == StringPool.Lookup(-187936816) || text2 == StringPool.Lookup(-187936855))
            {
                // Unlike the other branches, this one keys the cell map with the element name in
                // its original casing, not the lower-cased form used for matching.
                string value = reader.ajia();
                cellMap.avly(text, value);
            }
            else
            {
                reader.ajhx();
            }
        }
    }
}
/// <summary>
/// Internal use only.
/// </summary>
internal sealed class ResourceLocator : FormatterStep
{
    private readonly Algorithm algorithm;

    private readonly string name;

    private readonly FlaggedEquatable ns;

    private readonly RandomSource3 serializer;

    /// <summary>
    /// Initializes a new instance of <see cref="ResourceLocator"/> class.
    /// </summary>
    public ResourceLocator(string elementName, FlaggedEquatable xmlns, RandomSource3 serializer)
    {
        if (elementName == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188374244));
        }

        if (xmlns == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188374047));
        }

        if (!xmlns.GetFlag())
        {
            throw new ArgumentException(StringPool.Lookup(-188374038), StringPool.Lookup(-188374064));
        }

        ObjectIdentifier identifier = KeyCodec.btpf(elementName);
        name = elementName;
        ns = xmlns;
        this.serializer = serializer;
        algorithm = KeyCodec.btpf(identifier, elementName);
    }

    public object Target()
    {
        return algorithm;
    }

    /// <summary>
    /// Builds a new bmy on every call from the stored name, namespace and serializer, with true
    /// passed as the flag; nothing is cached between calls.
    /// </summary>
    public Transport CreateStream()
    {
        string elementName = name;
        bool includeXsiType = true;
        FlaggedEquatable namespaceUri = ns;
        RandomSource3 dataType = serializer;
        return new bmy(CipherFactory3.bfvb(elementName, includeXsiType, namespaceUri, dataType));
    }

    /// <summary>
    /// Delegates to the parameterless KeyCodec.btpf overload and uses no instance state.
    /// </summary>
    public static IEnumerable CreateEmpty()
    {
        return KeyCodec.btpf();
    }
}
/// <summary>
/// Computes the area once in the constructor and reuses it as the denominator for barycentric
/// weights; the three points are value copies and are not changed afterwards.
/// </summary>
internal sealed class Triangle
{
    private Point point1;

    private Point point2;

    private Point point3;

    private double area;

    public Triangle(Point pt1, Point pt2, Point pt3)
    {
        point1 = pt1;
        point2 = pt2;
        point3 = pt3;
        area = ComputeArea(point1, point2, point3);
    }

    public double Area()
    {
        return area;
    }

    /// <summary>
    /// Each weight is the area of the sub-triangle formed by pt and the edge opposite one vertex,
    /// divided by the whole area. For (0,0),(2,0),(0,2) and pt (0.5,0.5), the measures are 2, 1 and
    /// 1 against 4, giving (0.5, 0.25, 0.25). Because areas are absolute, a point outside gives
    /// positive weights summing above 1, and a zero-area triangle makes the divisions yield
    /// Infinity or NaN.
    /// </summary>
    public Vector3 GetBarycentric(Point pt)
    {
        double area1 = ComputeArea(pt, point2, point3);
        double area2 = ComputeArea(pt, point3, point1);
        double area3 = ComputeArea(pt, point1, point2);
        return new Vector3(area1 / Area(), area2 / Area(), area3 / Area());
    }

    /// <summary>
    /// The determinant of the rows (1, x, y) is twice the signed area, so Area() reports twice the
    /// geometric area; the factor cancels in the barycentric ratios.
    /// </summary>
    private double ComputeArea(Point pt1, Point pt2, Point pt3)
    {
        Matrix3x3 matrix = new Matrix3x3(1.0, pt1.X, pt1.Y, 1.0, pt2.X, pt2.Y, 1.0, pt3.X, pt3.Y);
        return Math.Abs(matrix.Determinant());
    }
}
/// <summary>
/// Encapsulates an internal Collection.
/// </summary>
internal sealed class IndexedCollection : CollectionBase
{
    /// <summary>
    /// Workbook that owns the stored formats; GetOrAddIndex copies a format belonging to another
    /// workbook into this one before comparing or storing it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private Workbook3 workbook;

    internal IndexedCollection(Workbook3 wbook)
    {
        workbook = wbook;
    }

    /// <summary>
    /// Reassigns every cell's format index through GetOrAddIndex, so equal formats across all
    /// sheets collapse onto one list entry.
    /// </summary>
    internal void RebuildIndices()
    {
        foreach (Worksheet3 wsheet in workbook)
        {
            // A worksheet whose protectedRanges field is null is skipped entirely, even though the
            // groups walked below come from osm.
            if (wsheet.protectedRanges == null)
            {
                continue;
            }

            for (int i = 0; i < wsheet.osm().Count; i++)
            {
                RangeGroup group = wsheet.osm()[i];
                for (int j = 0; j < group.EntryCount(); j++)
                {
                    Cell4 cell = group[j];
                    CellFormat7 format = cell.arpv;
                    if (format != null)
                    {
                        cell.arqk(GetOrAddIndex(format));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the index of an equal format, adding one if none matches. Equality is either the
    /// same instance, or an equal bmix plus a true bmjp comparison.
    /// </summary>
    internal int GetOrAddIndex(CellFormat7 fnt)
    {
        CellFormat7 format = fnt;
        bool copied = false;
        if ((object)format.bmjx() != workbook)
        {
            copied = true;
            format = new CellFormat7(workbook);
            format.bmjm(fnt, (CopyContext)null);
        }

        // Searching from the end means that when several equal entries exist, the highest index is
        // returned.
        for (int index = base.InnerList.Count - 1; index >= 0; index--)
        {
            CellFormat7 existing = (CellFormat7)base.InnerList[index];
            if ((object)format == existing || (format.bmix == existing.bmix && format.bmjp(existing)))
            {
                return index;
            }
        }

        // The list never stores the caller's instance: a format already copied for workbook
        // ownership is stored directly, and otherwise a fresh copy is made here.
        if (!copied)
        {
            CellFormat7 copy = new CellFormat7(workbook);
            copy.bmjm(format, (CopyContext)null);
            format = copy;
        }

        base.InnerList.Add(format);
        return base.InnerList.Count - 1;
    }

    /// <summary>
    /// Adds without the ownership check, copy or duplicate search that GetOrAddIndex performs, so
    /// the argument itself is stored and may duplicate an existing entry.
    /// </summary>
    internal int Append(CellFormat7 til)
    {
        base.InnerList.Add(til);
        return Count - 1;
    }

    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public CellFormat7 this[int index] => (CellFormat7)base.InnerList[index];
}
/// <summary>
/// Encapsulates an internal List.
/// </summary>
internal sealed class ItemList9 : List<jcr>
{
    /// <summary>
    /// Linear scan returning the first item whose bvjr equals id, or null when none does; later
    /// items with the same id are never reached.
    /// </summary>
    internal jcr FindByKey(int id)
    {
        foreach (jcr item in this)
        {
            if (item.bvjr == id)
            {
                return item;
            }
        }

        return null;
    }
}
internal sealed class CurvePoint7 : CurvePointBase
{
    /// <summary>
    /// The copy is built from a null curve and only the brqv and brqw values.
    /// </summary>
    protected override IPoint Duplicate()
    {
        FieldContext curve = null;
        CurvePoint7 copy = new CurvePoint7(curve, brqv(), brqw());
        return copy;
    }

    /// <summary>
    /// Index 1 is the cached second Z value, which is still null after a ComputeDouble without
    /// includeZ, so it is filled on demand; other indices come from the base class.
    /// </summary>
    public override FieldElement2 GetCoordinate(int i)
    {
        if (i == 1)
        {
            return GetOrCreateSecond();
        }

        return base.GetCoordinate(i);
    }

    /// <summary>
    /// Handles infinity on either side (brre) and reference-equal inputs first, then combines the
    /// projective coordinates using shared scratch arrays.
    /// </summary>
    public override IPoint Add(IPoint other)
    {
        if (brre())
        {
            return other;
        }

        if (other.brre())
        {
            return this;
        }

        if (this == other)
        {
            return Double();
        }

        FieldContext curve = brqt();
        jcs x1 = (jcs)brqz();
        jcs y1 = (jcs)brra();
        jcs z1 = (jcs)brrb()[0];
        jcs x2 = (jcs)other.brqz();
        jcs y2 = (jcs)other.brra();
        jcs z2 = (jcs)other.brrb()[0];
        uint[] ext = ArrayHelper2.alps();
        uint[] t2 = ArrayHelper2.alpr();
        uint[] t3 = ArrayHelper2.alpr();
        uint[] t4 = ArrayHelper2.alpr();
        // When z1 tests as one (llg), x2 and y2 are used directly and the multiplications by z1
        // are skipped; otherwise s2 and u2 are built in t3 and t2.
        bool z1IsOne = z1.llg();
        uint[] s2;
        uint[] u2;
        if (z1IsOne)
        {
            u2 = x2.bvjw;
            s2 = y2.bvjw;
        }
        else
        {
            s2 = t3;
            hkk.blgu(z1.bvjw, s2);
            u2 = t2;
            hkk.blgs(s2, x2.bvjw, u2);
            hkk.blgs(s2, z1.bvjw, s2);
            hkk.blgs(s2, y2.bvjw, s2);
        }

        bool z2IsOne = z2.llg();
        uint[] s1;
        uint[] u1;
        if (z2IsOne)
        {
            u1 = x1.bvjw;
            s1 = y1.bvjw;
        }
        else
        {
            s1 = t4;
            hkk.blgu(z2.bvjw, s1);
            u1 = ext;
            hkk.blgs(s1, x1.bvjw, u1);
            hkk.blgs(s1, z2.bvjw, s1);
            hkk.blgs(s1, y1.bvjw, s1);
        }

        uint[] h = ArrayHelper2.alpr();
        hkk.blgu(u1, u2, h);
        // r reuses t2, which may hold u2; this works because h has already been computed from u2
        // on the line above.
        uint[] r = t2;
        hkk.blgu(s1, s2, r);
        // When h tests as zero and r does too, the inputs are treated as the same point and
        // doubled; when only h tests as zero, curve.ltx is returned.
        if (ArrayHelper2.alps(h))
        {
            if (ArrayHelper2.alps(r))
            {
                return Double();
            }

            return curve.ltx();
        }

        uint[] hSquared = ArrayHelper2.alpr();
        hkk.blgu(h, hSquared);
        uint[] g = ArrayHelper2.alpr();
        hkk.blgs(hSquared, h, g);
        // v reuses t3, s2's buffer, which is no longer read once r exists. Likewise ext, which may
        // hold u1, is overwritten by alpu only after v has been computed from u1.
        uint[] v = t3;
        hkk.blgs(hSquared, u1, v);
        hkk.blgs(g, g);
        ArrayHelper2.alpu(s1, g, ext);
        hkk.blgq(ArrayHelper2.alps(v, v, g), g);
        // x3 takes over t4, which held s1 and was consumed by alpu just before; y3 and z3 likewise
        // wrap g and h instead of allocating.
        jcs x3 = new jcs(t4);
        hkk.blgu(r, x3.bvjw);
        hkk.blgu(x3.bvjw, g, x3.bvjw);
        jcs y3 = new jcs(g);
        hkk.blgu(v, x3.bvjw, y3.bvjw);
        hkk.blgt(y3.bvjw, r, ext);
        hkk.blgt(ext, y3.bvjw);
        jcs z3 = new jcs(h);
        if (!z1IsOne)
        {
            hkk.blgs(z3.bvjw, z1.bvjw, z3.bvjw);
        }

        if (!z2IsOne)
        {
            hkk.blgs(z3.bvjw, z2.bvjw, z3.bvjw);
        }

        // When both inputs had Z equal to one, z3 is exactly h. hSquared then already holds the
        // result of the same two-argument blgu call Normalize would make on z3, so it is passed in
        // to skip that step.
        uint[] msg = ((z1IsOne && z2IsOne) ? hSquared : null);
        jcs w3 = Normalize(z3, msg);
        FieldElement2[] zArr = new FieldElement2[2] { z3, w3 };
        return new CurvePoint7(curve, x3, y3, zArr, brrf());
    }

    /// <summary>
    /// Returns this for infinity and curve.ltx when Y tests as zero (llf); otherwise it doubles
    /// with the second Z value filled in.
    /// </summary>
    public override IPoint Double()
    {
        if (brre())
        {
            return this;
        }

        FieldContext curve = brqt();
        if (brra().llf())
        {
            return curve.ltx();
        }

        return ComputeDouble(includeZ: true);
    }

    /// <summary>
    /// Checks run in this order: reference equality goes to AddSelf, brre on this returns other,
    /// brre on other returns Double, and a Y testing zero returns other. Otherwise the result is
    /// ComputeDouble without the second Z value, added to other.
    /// </summary>
    public override IPoint Subtract(IPoint other)
    {
        if (this == other)
        {
            return AddSelf();
        }

        if (brre())
        {
            return other;
        }

        if (other.brre())
        {
            return Double();
        }

        if (brra().llf())
        {
            return other;
        }

        return ComputeDouble(includeZ: false).Add(other);
    }

    /// <summary>
    /// Returns this unchanged at infinity or when Y tests as zero; otherwise it doubles once
    /// without the cached value and adds this point to the result.
    /// </summary>
    public override IPoint AddSelf()
    {
        if (brre() || brra().llf())
        {
            return this;
        }

        return ComputeDouble(includeZ: false).Add((IPoint)this);
    }

    /// <summary>
    /// Keeps X, the Z array and brrf, replacing only Y with its lln result; infinity is returned as
    /// is.
    /// </summary>
    public override IPoint Negate()
    {
        if (brre())
        {
            return this;
        }

        CurvePoint7 result = new CurvePoint7(brqt(), brqz(), brra().lln(), brrb(), brrf());
        return result;
    }

    /// <summary>
    /// Derives the slot-1 value from Z and the curve's bhif value. When Z tests as one, the curve
    /// value itself is returned. Otherwise zSquared, computed into the result buffer if null was
    /// passed, goes through another two-argument blgu and is multiplied by the curve value.
    /// </summary>
    protected jcs Normalize(jcs z, uint[] zSquared)
    {
        jcs a = (jcs)brqt().bhif();
        if (z.llg())
        {
            return a;
        }

        jcs result = new jcs();
        if (zSquared == null)
        {
            zSquared = result.bvjw;
            hkk.blgu(z.bvjw, zSquared);
        }

        hkk.blgu(zSquared, result.bvjw);
        hkk.blgs(result.bvjw, a.bvjw, result.bvjw);
        return result;
    }

    /// <summary>
    /// Writes into the point's own coordinate array the first time slot 1 is requested, so later
    /// calls reuse the stored value.
    /// </summary>
    protected jcs GetOrCreateSecond()
    {
        FieldElement2[] coords = brrb();
        jcs second = (jcs)coords[1];
        if (second == null)
        {
            jcs value = (jcs)(coords[1] = Normalize((jcs)coords[0], null));
            second = value;
        }

        return second;
    }

    /// <summary>
    /// Builds the doubled point from X, Y, Z and the slot-1 value. includeZ decides whether the
    /// result's slot 1 is computed now from t and w1, or left null for GetOrCreateSecond to fill
    /// later.
    /// </summary>
    protected CurvePoint7 ComputeDouble(bool includeZ)
    {
        jcs x1 = (jcs)brqz();
        jcs y1 = (jcs)brra();
        jcs z1 = (jcs)brrb()[0];
        jcs w1 = GetOrCreateSecond();
        uint[] m = ArrayHelper2.alpr();
        hkk.blgu(x1.bvjw, m);
        hkk.blgq(ArrayHelper2.alps(m, m, m) + ArrayHelper2.alpr(w1.bvjw, m), m);
        uint[] twoY1 = ArrayHelper2.alpr();
        hkk.blgv(y1.bvjw, twoY1);
        uint[] twoY1Squared = ArrayHelper2.alpr();
        hkk.blgs(twoY1, y1.bvjw, twoY1Squared);
        uint[] s = ArrayHelper2.alpr();
        hkk.blgs(twoY1Squared, x1.bvjw, s);
        hkk.blgv(s, s);
        uint[] t = ArrayHelper2.alpr();
        hkk.blgu(twoY1Squared, t);
        hkk.blgv(t, t);
        // x3, y3 and z3 wrap twoY1Squared, s and twoY1 rather than new storage. Each buffer is
        // overwritten only after its last read: s feeds x3 twice before y3 takes it over.
        jcs x3 = new jcs(twoY1Squared);
        hkk.blgu(m, x3.bvjw);
        hkk.blgu(x3.bvjw, s, x3.bvjw);
        hkk.blgu(x3.bvjw, s, x3.bvjw);
        jcs y3 = new jcs(s);
        hkk.blgu(s, x3.bvjw, y3.bvjw);
        hkk.blgs(y3.bvjw, m, y3.bvjw);
        hkk.blgu(y3.bvjw, t, y3.bvjw);
        jcs z3 = new jcs(twoY1);
        // z3 starts as twoY1 and is multiplied by z1 only when the alpr test on z1 is false.
        if (!ArrayHelper2.alpr(z1.bvjw))
        {
            hkk.blgs(z3.bvjw, z1.bvjw, z3.bvjw);
        }

        jcs w3 = null;
        if (includeZ)
        {
            w3 = new jcs(t);
            hkk.blgs(w3.bvjw, w1.bvjw, w3.bvjw);
            hkk.blgv(w3.bvjw, w3.bvjw);
        }

        return new CurvePoint7(brqt(), x3, y3, new FieldElement2[2] { z3, w3 }, brrf());
    }
}
/// <summary>
/// Converts a single character's case with invariant-culture rules, so the result does not depend
/// on the current thread's culture.
/// </summary>
internal sealed class CharCase
{
    public static char ToUpperInvariantChar(char c)
    {
        return char.ToUpper(c, CultureInfo.InvariantCulture);
    }

    public static char ToLowerInvariantChar(char c)
    {
        return char.ToLower(c, CultureInfo.InvariantCulture);
    }
}
internal sealed class RoundedRectShape : ShapeBase3
{
    /// <summary>
    /// Scales the shorter side by the first adjustment value over 100000, or by a quarter when no
    /// adjustment exists. A 200 by 80 shape with adjustment 50000 gives 40; with none it gives 20.
    /// </summary>
    private float GetArcHeight(RectangleF rect)
    {
        float size = Math.Min(rect.Width, rect.Height);
        if (ShapeSettings.bfno() != null)
        {
            if (ShapeSettings.bfno().avsr.Count > 0)
            {
                return size * Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f;
            }
        }

        return size * 0.25f;
    }

    /// <summary>
    /// Saves the graphics state and enables anti-aliasing, then fills and outlines in separate
    /// passes, each disabled by its own setting. At the end the state is restored and the brush,
    /// pen and path are disposed.
    /// </summary>
    internal override void Draw()
    {
        float arcHeight = GetArcHeight(new RectangleF(currentX, currentY, ShapeSettings.bfmi().Width, ShapeSettings.bfmi().Height));
        GraphicsState graphicsState = GraphicsCanvas.lpx();
        GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddRectangle(new RectangleF(currentX, currentY, ShapeSettings.bfmi().Width, ShapeSettings.bfmi().Height));
        Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), graphicsPath);
        OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.bfmk());
        PointF[] points = new PointF[4];
        if (!ShapeSettings.bfmj().xgr())
        {
            // A zero arc height falls back to a plain rectangle fill.
            if (arcHeight == 0f)
            {
                GraphicsCanvas.lpo(brush, new RectangleF(currentX, currentY, ShapeSettings.bfmi().Width, ShapeSettings.bfmi().Height));
            }
            else
            {
                // Kinds 1 and 4 put the lightened cap at the top, and kinds 2 and 3 put it at the
                // bottom; any other kind draws no fill here.
                switch (ShapeSettings.ShapeKind)
                {
                    case 1:
                    case 4:
                        {
                            RectangleF capRect = new RectangleF(new PointF(currentX, currentY), new SizeF(ShapeSettings.bfmi().Width, arcHeight));
                            RectangleF arcRect = new RectangleF(new PointF(currentX, currentY), new SizeF(ShapeSettings.bfmi().Width, arcHeight));
                            // With x=0, y=0, width 100, height 200 and arc 25, the points are
                            // (0,12.5), (100,12.5), (100,187.5) and (0,187.5), the horizontal
                            // midlines of the top and bottom ellipses.
                            points[0] = new PointF(currentX, arcHeight / 2f + currentY);
                            points[1] = new PointF(ShapeSettings.bfmi().Width + currentX, arcHeight / 2f + currentY);
                            points[2] = new PointF(ShapeSettings.bfmi().Width + currentX, arcHeight + (ShapeSettings.bfmi().Height - 2f * arcHeight) + arcHeight / 2f + currentY);
                            points[3] = new PointF(currentX, arcHeight + (ShapeSettings.bfmi().Height - 2f * arcHeight) + arcHeight / 2f + currentY);
                            FillLightened(brush, graphicsPath, capRect);
                            GraphicsPath bodyPath = new GraphicsPath();
                            bodyPath.AddArc(arcRect, 0f, 180f);
                            bodyPath.AddLine(points[0], points[3]);
                            // This lands at currentY plus height minus one arc height, so the
                            // second ellipse touches the bottom edge.
                            arcRect.Y = arcHeight + (ShapeSettings.bfmi().Height - 2f * arcHeight + currentY);
                            bodyPath.AddArc(arcRect, 180f, -180f);
                            bodyPath.AddLine(points[2], points[1]);
                            bodyPath.CloseFigure();
                            GraphicsCanvas.lpn(brush, bodyPath);
                            bodyPath.Dispose();
                            break;
                        }
                    case 2:
                    case 3:
                        {
                            RectangleF capRect = new RectangleF(currentX, currentY + ShapeSettings.bfmi().Height - arcHeight, ShapeSettings.bfmi().Width, arcHeight);
                            RectangleF arcRect = new RectangleF(currentX, currentY + ShapeSettings.bfmi().Height - arcHeight, ShapeSettings.bfmi().Width, arcHeight);
                            points[0] = new PointF(currentX, ShapeSettings.bfmi().Height - arcHeight / 2f + currentY);
                            points[1] = new PointF(ShapeSettings.bfmi().Width + currentX, ShapeSettings.bfmi().Height - arcHeight / 2f + currentY);
                            points[2] = new PointF(ShapeSettings.bfmi().Width + currentX, arcHeight / 2f + currentY);
                            points[3] = new PointF(currentX, arcHeight / 2f + currentY);
                            FillLightened(brush, graphicsPath, capRect);
                            GraphicsPath bodyPath = new GraphicsPath();
                            bodyPath.AddArc(arcRect, 0f, -180f);
                            bodyPath.AddLine(points[0], points[3]);
                            arcRect.Y = currentY;
                            bodyPath.AddArc(arcRect, 180f, 180f);
                            bodyPath.AddLine(points[2], points[1]);
                            bodyPath.CloseFigure();
                            GraphicsCanvas.lpn(brush, bodyPath);
                            bodyPath.Dispose();
                            break;
                        }
                }
            }
        }

        // textRect stays empty unless an arc outline is drawn, so DrawText gets a default
        // rectangle for plain outlines, disabled outlines or other kinds.
        RectangleF textRect = default(RectangleF);
        if (!ShapeSettings.bfmk().bcjx())
        {
            if (arcHeight == 0f)
            {
                GraphicsCanvas.lpr(pen, (int)currentX, (int)currentY, (int)ShapeSettings.bfmi().Width, (int)ShapeSettings.bfmi().Height);
            }
            else
            {
                switch (ShapeSettings.ShapeKind)
                {
                    case 1:
                    case 4:
                        {
                            RectangleF capRect = new RectangleF(new PointF(currentX, currentY), new SizeF(ShapeSettings.bfmi().Width, arcHeight));
                            RectangleF arcRect = new RectangleF(new PointF(currentX, currentY), new SizeF(ShapeSettings.bfmi().Width, arcHeight));
                            points[0] = new PointF(currentX, arcHeight / 2f + currentY);
                            points[1] = new PointF(ShapeSettings.bfmi().Width + currentX, arcHeight / 2f + currentY);
                            points[2] = new PointF(ShapeSettings.bfmi().Width + currentX, arcHeight + (ShapeSettings.bfmi().Height - 2f * arcHeight) + arcHeight / 2f + currentY);
                            points[3] = new PointF(currentX, arcHeight + (ShapeSettings.bfmi().Height - 2f * arcHeight) + arcHeight / 2f + currentY);
                            GraphicsCanvas.lpn(pen, capRect);
                            GraphicsCanvas.lpn(pen, arcRect, 0f, 180f);
                            GraphicsCanvas.lpn(pen, points[0], points[3]);
                            arcRect.Y = arcHeight + (ShapeSettings.bfmi().Height - 2f * arcHeight + currentY);
                            GraphicsCanvas.lpn(pen, arcRect, 180f, -180f);
                            GraphicsCanvas.lpn(pen, points[2], points[1]);
                            // The text area starts one arc height below the top, just under the
                            // upper ellipse, and is one arc height shorter than the shape.
                            textRect = new RectangleF(points[0].X, points[0].Y + arcHeight / 2f, ShapeSettings.bfmi().Width, ShapeSettings.bfmi().Height - arcHeight);
                            break;
                        }
                    case 2:
                    case 3:
                        {
                            RectangleF capRect = new RectangleF(currentX, currentY + ShapeSettings.bfmi().Height - arcHeight, ShapeSettings.bfmi().Width, arcHeight);
                            RectangleF arcRect = new RectangleF(currentX, currentY + ShapeSettings.bfmi().Height - arcHeight, ShapeSettings.bfmi().Width, arcHeight);
                            points[0] = new PointF(currentX, ShapeSettings.bfmi().Height - arcHeight / 2f + currentY);
                            points[1] = new PointF(ShapeSettings.bfmi().Width + currentX, ShapeSettings.bfmi().Height - arcHeight / 2f + currentY);
                            points[2] = new PointF(ShapeSettings.bfmi().Width + currentX, arcHeight / 2f + currentY);
                            points[3] = new PointF(currentX, arcHeight / 2f + currentY);
                            GraphicsCanvas.lpn(pen, capRect);
                            GraphicsCanvas.lpn(pen, arcRect, 0f, -180f);
                            GraphicsCanvas.lpn(pen, points[0], points[3]);
                            arcRect.Y = currentY;
                            GraphicsCanvas.lpn(pen, arcRect, 180f, 180f);
                            GraphicsCanvas.lpn(pen, points[2], points[1]);
                            // For a bottom cap, the text starts at the top midline, half an arc
                            // below the top, and ends half an arc above the bottom.
                            textRect = new RectangleF(points[0].X, points[2].Y, ShapeSettings.bfmi().Width, ShapeSettings.bfmi().Height - arcHeight);
                            break;
                        }
                }
            }
        }

        base.DrawText(textRect);
        GraphicsCanvas.lpn(graphicsState);
        brush.Dispose();
        pen.Dispose();
        graphicsPath.Dispose();
    }

    /// <summary>
    /// Fills rectf with a lightened copy of br for the four handled brush types; any other type is
    /// used unchanged. Brushes and bitmaps made here are disposed, and br is left for the caller.
    /// </summary>
    private void FillLightened(Brush br, GraphicsPath gp, RectangleF rectf)
    {
        Brush brush = null;
        Bitmap bitmap = null;
        if (br is SolidBrush)
        {
            SolidBrush solid = (SolidBrush)((SolidBrush)br).Clone();
            solid.Color = Lighten(((SolidBrush)br).Color);
            brush = solid;
        }
        else if (br is LinearGradientBrush)
        {
            LinearGradientBrush source = (LinearGradientBrush)br;
            LinearGradientBrush linearGradientBrush = (LinearGradientBrush)source.Clone();
            ColorBlend colorBlend = new ColorBlend(source.InterpolationColors.Colors.Length);
            Color[] linearColors = new Color[source.LinearColors.Length];
            colorBlend.Positions = source.InterpolationColors.Positions;
            _ = source.InterpolationColors.Colors;
            for (int i = 0; i < source.InterpolationColors.Colors.Length; i++)
            {
                colorBlend.Colors[i] = Lighten(source.InterpolationColors.Colors[i]);
            }

            for (int j = 0; j < source.LinearColors.Length; j++)
            {
                linearColors[j] = Lighten(source.LinearColors[j]);
            }

            linearGradientBrush.InterpolationColors = colorBlend;
            linearGradientBrush.LinearColors = linearColors;
            brush = linearGradientBrush;
        }
        else if (br is BrushSource)
        {
            // The image brush is rebuilt as a bitmap sized to the path bounds, rounded to the
            // nearest pixel, and lightened pixel by pixel.
            RectangleF bounds = ImageTextHelper.GetPathBounds(gp);
            bitmap = new Bitmap(((BrushSource)br).bnls(), (int)(bounds.Width + 0.5), (int)(bounds.Height + 0.5));
            for (int x = 0; x < bitmap.Width; x++)
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    Color pixel = bitmap.GetPixel(x, y);
                    bitmap.SetPixel(x, y, Lighten(pixel));
                }
            }

            brush = new BrushSource(bitmap, bounds);
        }
        else if (br is GradientCapableBrush)
        {
            GradientCapableBrush gradient = (GradientCapableBrush)((GradientCapableBrush)br).Clone();
            brush = new GradientCapableBrush(gradient.bdjl(), Lighten(gradient.bdjm()), Lighten(gradient.bdjn()));
        }

        GraphicsCanvas.lpn(brush ?? br, rectf);
        if (brush != null)
        {
            brush.Dispose();
        }

        if (bitmap != null)
        {
            bitmap.Dispose();
        }
    }

    /// <summary>
    /// Moves each colour channel 40 percent of the way to 255, rounding, and keeps alpha. A channel
    /// of 100 becomes 155*0.4+100+0.5 = 162.5, truncated to 162; 255 stays 255.
    /// </summary>
    private Color Lighten(Color c)
    {
        int red = c.R;
        int green = c.G;
        int blue = c.B;
        red = (int)((255 - red) * 0.4 + red + 0.5);
        green = (int)((255 - green) * 0.4 + green + 0.5);
        blue = (int)((255 - blue) * 0.4 + blue + 0.5);
        return Color.FromArgb(c.A, red, green, blue);
    }

    /// <summary>
    /// Offset defaults to a sixth of the height, or the shorter side times the first item's argg.
    /// For rect (0,0,60,120) the default offset is 20, giving (30,20), (30,0), (0,60), (30,120) and
    /// (60,60).
    /// </summary>
    internal static PointF[] CreateArrowPoints(RectangleF rect, CopyableItem items)
    {
        float width = rect.Width;
        float height = rect.Height;
        float left = rect.X;
        float top = rect.Y;
        float right = rect.X + width;
        float bottom = rect.Y + height;
        float centerX = left + width / 2f;
        float centerY = top + height / 2f;
        float offset = height / 6f;
        if (items != null && items.GetOrCreateItems().Count > 0)
        {
            offset = (float)(Math.Min(width, height) * items.GetOrCreateItems()[0].argg());
        }

        PointF[] array = new PointF[5];
        array[0] = new PointF(centerX, top + offset);
        array[1] = new PointF(centerX, top);
        array[2] = new PointF(left, centerY);
        array[3] = new PointF(centerX, bottom);
        array[4] = new PointF(right, centerY);
        return array;
    }
}
