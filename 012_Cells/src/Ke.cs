using System;
using System.Drawing;

using System.IO;

/// <summary>
/// Keeps one field element for the object's whole lifetime and passes it to every point given to
/// Transform, so all transforms from one instance use the same element; the point's own nvy method
/// does the computation.
/// </summary>
internal sealed class AnchorTransform : BaseVisitor
{
    protected readonly FieldElement2 element;

    public AnchorTransform(FieldElement2 field)
    {
        element = field;
    }

    public IPoint Transform(IPoint point)
    {
        return point.nvy(element);
    }
}

/// <summary>
/// Holds a stroke alpha and a fill alpha and writes them out as one identified item whose kind is
/// ExtGState. Process writes one fixed key/value pair and then the two alpha entries; SameAlphaAs
/// lets callers compare two states by their alphas alone.
/// </summary>
internal sealed class TransparencyState : IdentifiedItem
{
    /// <summary>
    /// Both alphas start at 1, so a new state is fully opaque until a setter changes it.
    /// </summary>
    private float strokeAlpha = 1f;
    private float fillAlpha = 1f;

    internal TransparencyState(ElementContext2 context) : base(context)
    {
    }

    /// <summary>
    /// The calls are nested: bxzt and bxzu wrap the whole item, and boew and boex wrap the boet
    /// entries, so any new entry belongs between boew and boex.
    /// </summary>
    public override void Process(ITableWriter writer)
    {
        writer.bxzt(this);
        writer.boew();
        writer.boet(StringPool.Lookup(-187854816), StringPool.Lookup(-187853300));
        // When this condition holds, both alpha keys get the same pooled value instead of
        // strokeAlpha and fillAlpha, so values set through the setters do not reach the output.
        if (Source.afgw().bixz())
        {
            writer.boet(StringPool.Lookup(-187853281), StringPool.Lookup(-187815224));
            writer.boet(StringPool.Lookup(-187853087), StringPool.Lookup(-187815224));
        }
        else
        {
            writer.boet(StringPool.Lookup(-187853281), strokeAlpha);
            writer.boet(StringPool.Lookup(-187853087), fillAlpha);
        }
        writer.boex();
        writer.bxzu();
    }

    internal bool SameAlphaAs(TransparencyState other)
    {
        // Uses exact float equality, so 0.5f and a computed 0.50000006f count as different; a null
        // argument returns false.
        if (other != null && GetStrokeAlpha() == other.GetStrokeAlpha() && GetFillAlpha() == other.GetFillAlpha())
        {
            return true;
        }
        return false;
    }

    internal override Kind3 GetKind()
    {
        return Kind3.ExtGState;
    }

    internal float GetStrokeAlpha()
    {
        return strokeAlpha;
    }

    /// <summary>
    /// No range check is made; whatever float is passed is stored and later written unchanged by
    /// Process.
    /// </summary>
    internal void SetStrokeAlpha(float value)
    {
        strokeAlpha = value;
    }

    internal float GetFillAlpha()
    {
        return fillAlpha;
    }

    internal void SetFillAlpha(float value)
    {
        fillAlpha = value;
    }
}

/// <summary>
/// Builds a four-pointed star inside the bounds from outer points on the ellipse that fills the
/// bounds and inner points on a smaller ellipse, alternating in angle.
/// </summary>
internal sealed class FourPointStarShape : ShapeBase3
{
    internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
    {
        float height, width;
        int i;
        float inset;
        PointF[] points;
        float left = bounds.X;
        float top = bounds.Y;
        width = bounds.Width;
        height = bounds.Height;
        inset = 0f;
        // The adjustment value is read as a fraction of 100000, and 13542 is used when there are
        // no settings or the adjustment list is empty. Every branch multiplies by the height: when
        // width > height the minimum is the height, and otherwise the maximum is the height.
        // Example: height 200 with the default gives inset 200 * 13542 / 100000 = 27.084.
        if (ShapeSettings.bfno() != null)
        {
            if (ShapeSettings.bfno().avsr.Count > 0)
            {
                if (width > height)
                    inset = (float)Math.Min(width, height) * Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f;
                else
                    inset = (float)Math.Max(width, height) * Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f;
            }
            else
            {
                if (width > height)
                    inset = (float)Math.Min(width, height) * 13542f / 100000f;
                else
                    inset = (float)Math.Max(width, height) * 13542f / 100000f;
            }
        }
        else
        {
            if (width > height)
                inset = (float)Math.Min(width, height) * 13542f / 100000f;
            else
                inset = (float)Math.Max(width, height) * 13542f / 100000f;
        }
        System.Drawing.Drawing2D.GraphicsPath path;
        float innerOffset, innerHeight, innerWidth;

        // innerOffset is the distance from the top edge to the inner ellipse, so innerHeight =
        // height - 2 * (height / 2 - inset) reduces to 2 * inset. With inset 27.084 the inner
        // ellipse is 54.168 tall, and innerWidth scales that by width / height so it keeps the
        // aspect of the bounds. A zero height gives inset 0, and the float division then yields
        // NaN.
        innerOffset = height / 2f - inset;
        innerHeight = height - 2f * innerOffset;
        innerWidth = innerHeight * width / height;

        path = new System.Drawing.Drawing2D.GraphicsPath();
        // PointF is a value type, so refilling this three-slot array on each pass does not alter
        // lines already added to the path.
        points = new PointF[3];

        // Each pass adds two segments: from the outer point at angle value i * 90 to the inner
        // point at 45 + i * 90, and on to the outer point at (i + 1) * 90. Four passes give eight
        // segments in one figure. The sine term is negated so that rising angles move up in the
        // top-down GDI+ coordinate system.
        for (i = 0; i < 4; i++)
        {
            points[0] = new PointF((float)(left + width / 2f + Math.Cos(AngleMath2.bunz(i * 90)) * width / 2d), (float)(top + height / 2f + -Math.Sin(AngleMath2.bunz(i * 90)) * height / 2d));
            points[1] = new PointF((float)(left + width / 2f + Math.Cos(AngleMath2.bunz(45 + i * 90)) * innerWidth / 2d), (float)(top + height / 2f + -Math.Sin(AngleMath2.bunz(45 + i * 90)) * innerHeight / 2d));
            points[2] = new PointF((float)(left + width / 2f + Math.Cos(AngleMath2.bunz((i + 1) * 90)) * width / 2d), (float)(top + height / 2f + -Math.Sin(AngleMath2.bunz((i + 1) * 90)) * height / 2d));
            path.AddLine(points[0], points[1]);
            path.AddLine(points[1], points[2]);
        }
        return path;
    }
}

/// <summary>
/// Pairs an object identifier with an optional element set and encodes them as a DER sequence, with
/// the identifier first.
/// </summary>
internal sealed class FunctionExpression : SerializableBase
{
    private readonly ObjectIdentifier identifier;

    private readonly ElementSet parameters;

    /// <summary>
    /// Parses an encoded set that must hold one or two elements. The first element becomes the
    /// identifier and the second, when present, becomes the parameters. Any other count throws
    /// ArgumentException with the count appended to the pooled message, for example "3" for a
    /// three-element set.
    /// </summary>
    private FunctionExpression(ElementSet set)
    {
        object count;

        if (set.Count() < 1 || set.Count() > 2)
        {
            count = set.Count();
            throw new ArgumentException(StringPool.Lookup(-188232360) + ((object)count).ToString());
        }
        this.identifier = ObjectIdentifier.FromObject(set[0]);
        if (set.Count() > 1)
        {
            this.parameters = ElementSet.FromObject(set[1]);
        }
    }

    public FunctionExpression(ObjectIdentifier id)
    {
        this.identifier = id;
    }

    public FunctionExpression(ObjectIdentifier id, ElementSet set)
    {
        this.identifier = id;
        this.parameters = set;
    }

    /// <summary>
    /// Null and existing instances are returned unchanged; anything else goes through
    /// ElementSet.FromObject and then the private constructor, which throws on a wrong element
    /// count.
    /// </summary>
    public static FunctionExpression FromObject(object value)
    {
        if (value == null || value is FunctionExpression)
        {
            return (FunctionExpression)value;
        }
        return new FunctionExpression(ElementSet.FromObject(value));
    }

    public ObjectIdentifier GetFirstOperand()
    {
        return this.identifier;
    }

    public ElementSet GetSecondOperand()
    {
        return this.parameters;
    }

    /// <summary>
    /// The identifier goes into the collection at construction and the parameters are added after
    /// it through xha, which fixes the identifier-then-parameters order of the encoded sequence.
    /// </summary>
    public override Asn1Object GetIdentity()
    {
        ElementCollection items = new ElementCollection(new SerializableBase[]
        {
            this.identifier
        });
        items.xha(new SerializableBase[]
        {
            this.parameters
        });
        return new DerSequence(items);
    }
}

internal sealed partial class CsvCellImporter
{
    /// <summary>
    /// Reached through workbookData.bcwg(); supplies the culture settings, the source path used for
    /// naming the sheet, and the worksheet list.
    /// </summary>
    [Tracked]
    private readonly Workbook workbook;

    [Tracked]
    private readonly Workbook3 workbookData;

    [Tracked]
    private readonly ItemTable itemTable;

    [Tracked]
    private readonly DefinedNameCollection2 definedNames;

    [Tracked]
    private readonly TextOptions options;

    /// <summary>
    /// Each call builds a fresh importer, so the parsed-value cache, the shared match object and
    /// the lazily built formula parser last for one import only.
    /// </summary>
    internal static void ImportText(string path, Worksheet2 sheet, int row, int column, TextOptions importOptions)
    {
        new CsvCellImporter(sheet, importOptions).ImportFile(sheet, row, column, path);
    }

    /// <summary>
    /// Import rewinds reader.BaseStream to position 0 and discards buffered data before reading, so
    /// the stream must be seekable and any text the caller already consumed is read again.
    /// </summary>
    internal static void ImportStream(StreamReader reader, Worksheet2 sheet, int row, int column, TextOptions importOptions)
    {
        new CsvCellImporter(sheet, importOptions).Import(sheet, row, column, reader);
    }

    private readonly System.Collections.Hashtable keyIndex;

    [Tracked]
    private readonly Condition condition;

    private readonly NumberParser numberParser;

    private readonly SubstitutionTable substitutionTable;

    /// <summary>
    /// Holds one entry per column. StoreCell uses the entry at the cell's column and the last entry
    /// for any column past the end, so with three entries column 7 uses entry 2. A null entry means
    /// that column gets no property conversion.
    /// </summary>
    private readonly INamedProperty[] namedProperties;

    /// <summary>
    /// One match object is reused by every boolean, named-property and parse result, and each use
    /// overwrites its kind and values, so a result must be consumed before the next lookup.
    /// </summary>
    private readonly htq formatMatch;

    /// <summary>
    /// Maps raw field text to an already converted CellValue2 so repeated texts skip parsing; it is
    /// only created when option xzz is set along with a parsing option.
    /// </summary>
    private readonly System.Collections.Hashtable valueCache;

    /// <summary>
    /// Collects string values produced by named properties so that FindFormat does not later turn
    /// those texts away through keyIndex.
    /// </summary>
    private readonly System.Collections.Hashtable propertyValues;

    private readonly bool dateSystem;

    /// <summary>
    /// When set, any text longer than 32767 characters makes StoreCell or StoreText raise an error
    /// through CellWriter2.ThrowInvalidName with the cell's position.
    /// </summary>
    private readonly bool limitTextLength;

    /// <summary>
    /// Created on the first formula field and reused for every later formula in the same import.
    /// </summary>
    private FormulaParser formulaParser;

    private bool reserved;

    /// <summary>
    /// Reads the workbook settings once and builds only the helpers the options call for: the
    /// number parser when bwez is set, the substitution table when bwfa is set, and the shared
    /// match object and value cache when they are needed.
    /// </summary>
    private CsvCellImporter(Worksheet2 sheet, TextOptions importOptions)
    {
        workbookData = sheet.aihd();
        workbook = workbookData.bcwg();
        CultureData settings = workbook.GetSettings();
        dateSystem = settings.bsne();
        limitTextLength = settings.bspl();
        itemTable = (ItemTable)(object)workbookData.bctj;
        keyIndex = itemTable.GetKeyIndex().Count > 0 ? null : itemTable.GetKeyIndex();
        definedNames = (DefinedNameCollection2)(object)workbookData.bcxe();
        options = importOptions;
        namedProperties = importOptions.yaq();
        htq match = null;
        if (this.namedProperties != null)
        {
            match = new htq();
            this.propertyValues = ((importOptions.bwez || importOptions.bwfa) ? (new System.Collections.Hashtable()) : null);
        }
        else
        {
            propertyValues = null;

        }

        Condition localeCondition;
        System.Collections.Hashtable cache;
        cache = null;
        localeCondition = null;

        // The culture comes from the workbook settings when the options name no culture or one
        // with the same LCID; otherwise a new Condition is built for the requested culture.
        if (importOptions.bwez)
        {
            if (importOptions.bmel == null || importOptions.bmel.LCID == settings.bsnr().LCID)
            {
                localeCondition = settings.bsnp();
            }
            else
            {
                localeCondition = new Condition(importOptions.bmel);
            }

            numberParser = localeCondition.bryu();
            if (match == null)
            {
                match = new htq();
            }

            if (importOptions.xzz)
            {
                cache = new System.Collections.Hashtable();
            }
        }
        else
        {
            numberParser = null;
        }

        if (importOptions.bwfa)
        {
            // When bwfe() is true the culture is not resolved here, so substitutionTable depends
            // on the condition from the bwez branch and stays null if that branch did not run.
            if (importOptions.bwfe() == false)
            {

                if (importOptions.bmel == null || importOptions.bmel.LCID == settings.bsnr().LCID)
                {
                    localeCondition = settings.bsnp();
                }
                else
                {
                    localeCondition = new Condition(importOptions.bmel);
                }

                if (match == null)
                {
                    match = new htq();
                }

                if (importOptions.xzz)
                {
                    cache = new System.Collections.Hashtable();
                }
            }

            substitutionTable = localeCondition == null ? null : localeCondition.bryv();
        }
        else
        {
            substitutionTable = null;
        }
        condition = localeCondition;
        formatMatch = match;
        valueCache = cache;
        // Renames the first worksheet from the workbook's source path. The name is cut at its
        // first dot and to at most 31 characters, so a dot at index 40 keeps 31 characters and a
        // dot at index 8 keeps 8. A name without a dot is kept whole, and square brackets become
        // parentheses.
        if (importOptions.yab && string.IsNullOrEmpty(workbook.GetSourcePath()) == false)
        {
            string name = PathUtil.avzm(workbook.GetSourcePath());
            int dot = name.IndexOf('.');
            if (dot != -1)
            {
                name = name.Substring(0, dot >= 32 ? 31 : dot);
            }

            name = name.Replace('[', '(');
            name = name.Replace(']', ')');
            workbook.GetWorksheets()[0].opr(name);
        }
    }

    /// <summary>
    /// Returns the shared match filled in for a boolean, the number parser's state, the
    /// substitution table's state, or null, which tells StoreCell to store the text as plain text.
    /// </summary>
    private FormatMatch FindFormat(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        // Two pooled words, compared without regard to case, produce Boolean matches holding the
        // locale's true or false value before any parser is consulted.
        if (StringHelpers.EqualsIgnoreCase(text, StringPool.Lookup(-187751066)))
        {
            formatMatch.boee(CellKind3.Boolean);
            formatMatch.abdr(LocaleConstants.TrueValue);
            ((FormatMatch)formatMatch).abdr((string)null);
            return formatMatch;
        }
        if (StringHelpers.EqualsIgnoreCase(text, StringPool.Lookup(-187751061)))
        {
            formatMatch.boee(CellKind3.Boolean);
            formatMatch.abdr(LocaleConstants.FalseValue);
            ((FormatMatch)formatMatch).abdr((string)null);
            return formatMatch;
        }
        // A text found in keyIndex is left as plain text unless it was collected earlier from a
        // named property.
        if (keyIndex != null && keyIndex.ContainsKey((object)text) && (propertyValues == null || !propertyValues.ContainsKey((object)text)))
        {
            return null;
        }
        // Number parsing is tried before the substitution table, so a text that both accept comes
        // back as the number parser's state.
        if (options.bwfe() && numberParser.GetProperty(text) != null)
        {
            return numberParser.GetState();
        }
        if (options.bwff() && substitutionTable.aahe(text) != null)
        {
            return substitutionTable.aahg();
        }

        return null;
    }

    /// <summary>
    /// Turns one field's text into the view's current cell. The checks run in order: empty text, an
    /// apostrophe literal, a formula, a per-column named property, the value cache and then
    /// FindFormat. Anything left unrecognised goes to StoreText.
    /// </summary>
    private void StoreCell(ImportSheetView view, System.Text.StringBuilder buffer)
    {
        CellValue2 cell = view.axwo;
        // The old content is released before the new value is written: a string value is removed
        // from the item table and a formula is handed to aier.bqrm.
        if (cell.akts == ValueKind11.String)
        {
            view.axwc.aihd().bctj.Remove((CellStyleRef)cell.aktt);
        }
        else if (cell.akts == ValueKind11.Formula)
        {
            view.axwc.aier.bqrm(((FormulaCell2)cell.aktt).auqi);
        }
        // An empty field sets the cell to Null, so when yae is false, consecutive separators blank
        // out existing content in the target range.
        if (buffer.Length == 0)
        {
            cell.akts = ValueKind11.Null;
            cell.aktt = null;
            view.axxb();
            return;
        }
        // A leading apostrophe forces text. The apostrophe is dropped, so '00123 is stored as
        // 00123, and the length limit counts only the text after it. Unless isSingleCell is set,
        // the cell's existing style is copied into the new format before bmky(true). Setting
        // option yag turns this off.
        if (!options.yag && buffer[0] == '\'')
        {
            if (limitTextLength && buffer.Length - 1 > 32767)
            {
                CellWriter2.ThrowInvalidName(DateConverter3.bbyy(view.axwm.andf, cell.aktq));
            }
            CellFormat7 format = new CellFormat7(workbookData);
            if (!view.isSingleCell)
            {
                int styleIndex = view.aobb();
                if (styleIndex > -1)
                {
                    format.bmjm(definedNames.GetAt(styleIndex), (CopyContext)null);
                }
            }
            format.bmky(true);
            view.alqu(definedNames.Add(format), buffer.ToString(1, buffer.Length - 1));
            return;
        }
        string text = buffer.ToString();
        // The formula is compiled at this cell's row and column. If compilation returns null, the
        // whole text, prefix included, is stored as a string instead.
        if (options.yat() && text.StartsWith(StringPool.Lookup(-187751041)))
        {
            if (formulaParser == null)
            {
                formulaParser = new FormulaParser(view.axwc.workbook, ParseMode2.Default, false);
                formulaParser.ResetFormulaState();
                formulaParser.bkyh = false;
            }
            formulaParser.bkye = view.axwm.andf;
            formulaParser.bkyf = cell.aktq;
            byte[] compiled = formulaParser.CompileFormula(text);
            if (compiled != null)
            {
                FormulaCell2 formula = new FormulaCell2(formulaParser.bkye, formulaParser.bkyf);
                formula.auqj = compiled;
                formula.auqw(formulaParser.IsInString);
                view.axwx(formula);
            }
            else
            {
                view.alqu(text);
            }
            return;
        }
        FormatMatch match = null;
        bool cacheValue = options.xzz;
        if (namedProperties != null)
        {
            INamedProperty property = this.namedProperties[((cell.aktq >= namedProperties.Length) ? (namedProperties.Length - 1) : cell.aktq)];
            if (property != null)
            {
                object value = property.GetProperty(text);
                if (value != null)
                {
                    formatMatch.boee(CellKind3.None);
                    formatMatch.abdr(value);
                    formatMatch.abdr(property.GetName());
                    match = formatMatch;
                    // cacheValue is cleared so that this column-specific result does not enter the
                    // text-keyed cache, where fields in other columns would find it.
                    cacheValue = false;
                    if (this.propertyValues != null && !propertyValues.ContainsKey(value) && value is string)
                    {
                        propertyValues.Add(value, string.Empty);
                    }
                }
            }
        }
        if (match == null)
        {
            // With neither parsing option set, the text is stored as it is, without consulting the
            // cache.
            if (!options.bwez && !options.bwfa)
            {
                this.StoreText(view, text);
                return;
            }
            //Integer or float
            if (text.Length > 30)
            {
                //check float
                int position = text.IndexOf('.');
                // Texts longer than 30 characters are parsed only as decimals. A '.', or failing
                // that the locale's decimal character, must occur within the first 31 characters
                // and be followed only by digits. A 35-digit string with no separator therefore
                // stays text, while 3 digits, a '.' and 32 more digits are parsed.
                if (position < 0 && '.' != condition.brys().bejh())
                {
                    position = text.IndexOf(condition.brys().bejh());
                }
                if (position > 30)
                {
                    position = -1;
                }
                else if (position > -1)
                {
                    // The scan starts after the separator. Reaching the end leaves position at
                    // text.Length, which is not negative, so parsing goes on.
                    position += 1;
                    for (; position < text.Length; position++)
                    {
                        char digit = text[position];
                        if (digit < '0' || digit > '9')
                        {
                            position = -1;
                            break;
                        }
                    }
                }
                if (position < 0)
                {
                    this.StoreText(view, text);
                    return;
                }
            }

            // A cached entry of kind Null is the layered form built for formatted sheets. Its
            // payload is an object array of the converted copy and the format text, and its aktr
            // holds the format index. When isSingleCell is set, or for any other kind, the cached
            // value is applied directly.
            CellValue2 cached = options.xzz ? (CellValue2)valueCache[text] : null;
            if (cached != null)
            {
                if (view.isSingleCell || cached.akts != ValueKind11.Null)
                {
                    cell.aktw(cached, 6);
                }
                else
                {
                    int styleIndex = view.aobb();
                    object[] parts = (object[])cached.aktt;
                    cell.aktw((CellValue2)parts[0], 6);
                    if (styleIndex >= 0)
                    {
                        // With an existing style, the cached format index and text are resolved
                        // against that style. Without one, a style is resolved once and written
                        // back into the cached copy so later hits reuse it.
                        cell.aktr = definedNames.ResolveTarget(cached.aktr, (string)parts[1], styleIndex);
                    }
                    else if (cell.aktr < 0)
                    {
                        cell.aktr = definedNames.ResolveTarget(cached.aktr, (string)parts[1], -1);
                        ((CellValue2)parts[0]).aktr = cell.aktr;
                    }
                }
                if (cell.akts == ValueKind11.String)
                {
                    view.alqu((string)cell.aktt);
                }
                else
                {
                    view.axxb();
                }
                return;
            }
            // Reached only on a cache miss; a null result sends the text to StoreText, which still
            // checks for error literals.
            match = this.FindFormat(text);
            if (match == null)
            {
                this.StoreText(view, text);
                return;
            }
        }
        // Option bwey decides the style: Builtin uses the match's built-in index, None drops the
        // format, and any other setting keeps the format text.
        string formatText = match.abds();
        int formatIndex = -1;
        switch (match.lrt())
        {
            case CellKind3.DateTime:
                DateTime date = (System.DateTime)match.abdq();
                // A date outside the workbook's date system is kept as the original text with no
                // format, rather than as a serial number.
                if (((StyleRecord)(object)match).IsWithinDateSystem(dateSystem) == false)
                {
                    cell.akts = ValueKind11.String;
                    cell.aktt = text;
                    formatText = null;
                }
                else
                {
                    if (options.bwey == dup.Builtin)
                    {
                        formatIndex = match.lru();
                    }
                    else if (options.bwey == dup.None)
                    {
                        formatText = null;
                    }

                    // The date is stored as its serial number in the workbook's date system.
                    NumericEncoder.StoreDouble(DateConverter.ahun(date, dateSystem), cell);
                }

                break;
            case CellKind3.Number:
                // NameToken matches carry their number as text and go through StoreParsedNumber;
                // other numbers are stored from the matched double.
                if ((object)match is NameToken)
                {
                    NumericEncoder.StoreParsedNumber(((NameToken)(object)match).GetDescription(), cell);
                }
                else
                {
                    NumericEncoder.StoreDouble((double)match.abdq(), cell);
                }

                if (formatText != null)
                {
                    if (options.bwey == dup.Builtin)
                    {
                        formatIndex = match.lru();
                    }
                    else if (options.bwey == dup.None)
                    {
                        formatText = null;
                    }
                }

                break;
            case CellKind3.Boolean:
                cell.akts = ValueKind11.Bool;
                cell.aktt = match.abdq();
                break;
            default:
                // When aktw returns false and the kind is Double, the payload is cast to DateTime
                // and converted to a serial, and a negative serial falls back to the original
                // text. Any other kind is stored as its string form, subject to the length limit.
                if (cell.aktw(match.abdq(), true) == false)
                {
                    if (cell.akts == ValueKind11.Double)
                    {
                        double serial = DateConverter.ahun((System.DateTime)cell.aktt, dateSystem);
                        if (serial < 0)
                        {
                            cell.akts = ValueKind11.String;
                            cell.aktt = text;
                            formatText = null;
                        }
                        else
                        {
                            if (options.bwey == dup.Builtin)
                            {
                                formatIndex = match.lru();
                            }
                            else if (options.bwey == dup.None)
                            {
                                formatText = null;
                            }

                            NumericEncoder.StoreDouble(serial, cell);
                        }
                    }
                    else
                    {
                        cell.akts = ValueKind11.String;
                        string value = cell.aktt.ToString();
                        if (limitTextLength && value.Length > 32767)
                        {
                            CellWriter2.ThrowInvalidName(DateConverter3.bbyy(view.axwm.andf, cell.aktq));
                        }
                        cell.aktt = value;
                    }
                }
                break;
        }
        // On a sheet flagged isSingleCell, only the format is resolved. Otherwise the format is
        // combined with the cell's existing style from aobb(). The cache then gets either a plain
        // copy or the layered entry that the hit path above reads back.
        if (formatIndex > -1 || formatText != null)
        {
            if (view.isSingleCell)
            {
                cell.aktr = definedNames.ResolveTarget(formatIndex, formatText, -1);
                if (cacheValue)
                {
                    // Hashtable.Add throws on a duplicate key. cacheValue is only true after the
                    // cache lookup above missed for this text, so the key is always new here.
                    this.valueCache.Add(text, new CellValue2(cell));
                }
            }
            else
            {
                int styleIndex = view.aobb();
                if (styleIndex < 0)
                {
                    styleIndex = definedNames.ResolveTarget(formatIndex, formatText, -1);
                    cell.aktr = styleIndex;
                }
                else
                {
                    cell.aktr = definedNames.ResolveTarget(formatIndex, formatText, styleIndex);
                    // Resetting styleIndex to -1 stores the copy without the combined style, so a
                    // later hit resolves against that cell's own style instead of this one.
                    styleIndex = -1;
                }
                if (cacheValue)
                {
                    CellValue2 entry = new CellValue2();
                    entry.aktr = formatIndex;
                    entry.akts = ValueKind11.Null;
                    CellValue2 copy = new CellValue2(cell);
                    copy.aktr = styleIndex;
                    entry.aktt = new object[]
                    {
                        copy,
                        formatText
                    };
                    this.valueCache.Add(text, entry);
                }
            }
        }
        else if (cacheValue)
        {
            this.valueCache.Add(text, new CellValue2(cell));
        }

        // Strings are passed to alqu and every other kind is finished with axxb, as in the early
        // returns above.
        if (cell.akts == ValueKind11.String)
        {
            view.alqu((string)cell.aktt);
        }
        else
        {
            view.axxb();
        }
    }

    /// <summary>
    /// Checks the length limit, then stores text that ErrorValue.Parse recognises as an error cell
    /// holding its code; any other text is stored as a string.
    /// </summary>
    private void StoreText(ImportSheetView view, string text)
    {
        if (limitTextLength && text.Length > 32767)
        {
            CellWriter2.ThrowInvalidName(DateConverter3.bbyy(view.axwm.andf, view.axwo.aktq));
        }
        ErrorValue error = ErrorValue.Parse(text);
        if (error != null)
        {
            view.axwo.akts = ValueKind11.Error;
            view.axwo.aktt = ValueConverter.ByteToObject(error.Code());
            view.axxb();
            return;
        }
        view.alqu(text);
    }

    /// <summary>
    /// Returns false at the first sign of formatting at or after the start position. That is a
    /// column whose aarn() is true while aark() is not 15, a row whose Row.GetLastColumn is above
    /// -1, or a cell whose IndexOf2 is neither -1 nor 15.
    /// </summary>
    private static bool HasNoFormatting(Worksheet2 sheet, int startRow, int startColumn)
    {
        System.Collections.IEnumerator columns = sheet.aihl().GetEnumerator();
        while (columns.MoveNext())
        {
            ColumnInfo2 info = (ColumnInfo2)columns.Current;
            if (info.aarf() >= startColumn)
            {
                if (info.aarn() && info.aark() != 15)
                {
                    return false;
                }
            }
        }
        IMatrixSource rows = sheet.aifw();
        // An empty row matrix returns true at once, but only after the column checks have passed.
        if (rows.mwt() < 1)
        {
            return true;
        }
        Cursor rowCursor = rows.mwu(startRow, -1, false);
        if (rowCursor != null)
        {
            int index;
            ValueBuffer row;
            while ((index = rowCursor.ackx()) >= 0)
            {
                row = rows.mwp(index);
                if (Row.GetLastColumn(row) > -1)
                {
                    return false;
                }
                Cursor cellCursor = row.mwu(startColumn, -1, false);
                if (cellCursor == null)
                {
                    continue;
                }
                while (true)
                {
                    index = cellCursor.ackx();
                    if (index < 0)
                    {
                        break;
                    }
                    int kind = row.IndexOf2(index);
                    switch (kind)
                    {
                        case -1:
                        case 15:
                            break;
                        default:
                            return false;
                    }
                }
            }
        }
        return true;
    }

    private void ImportFile(Worksheet2 sheet, int startRow, int startColumn, string path)
    {
        // FileShare.ReadWrite lets the file be read while another process has it open for writing.
        using (System.IO.FileStream stream = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
        {
            // With bwew, StreamReader detects the encoding from a byte order mark and otherwise
            // uses UTF-8; without bwew, the encoding from bwfc() is used.
            System.IO.StreamReader reader = options.bwew ? new System.IO.StreamReader(stream) : new System.IO.StreamReader(stream, options.bwfc());
            Import(sheet, startRow, startColumn, reader);
            // Closing the reader also closes the file stream, and the using block then disposes
            // the already closed stream.
            reader.Close();
        }
    }

    /// <summary>
    /// With yap() and bwew set, looks for lines whose characters alternate with NUL characters.
    /// Every second character, starting at index 1 (or at index 0 when the line begins with NUL),
    /// must be NUL for the line to be treated. So "a\0b\0" qualifies, while "ab" is returned
    /// unchanged.
    /// </summary>
    private string ReadLine(System.IO.StreamReader reader)
    {
        string line = reader.ReadLine();
        if (options.yap() && options.bwew)
        {
            if (line != null && line.Length > 0)
            {
                // A line that is a single NUL character is skipped by reading the next line
                // recursively.
                if (line.Length == 1 && (int)line[0] == 0)
                {
                    return ReadLine(reader);
                }
                char[] chars = line.ToCharArray();
                bool startsWithChar = chars[0] == 0 ? false : true;
                int first = startsWithChar ? 1 : 0;
                for (int i = first; i < chars.Length; i += 2)
                {
                    if (chars[i] != 0)
                    {
                        return line;
                    }
                }
                // Consumes a NUL, newline, NUL run that follows the line break so it does not open
                // the next line, then removes a pooled substring from this line.
                if (reader.Peek() == 0)
                {
                    reader.Read();
                    if (reader.Peek() == '\n')
                    {
                        reader.Read();
                        if (reader.Peek() == 0)
                        {
                            reader.Read();
                        }
                    }
                }
                return line.Replace(StringPool.Lookup(-187751097), string.Empty);
            }
        }
        return line;
    }

    /// <summary>
    /// Reads the stream line by line and splits it into fields, keeping quote state across lines so
    /// a quoted field can hold line breaks. Each finished field goes to StoreCell at the current
    /// row and column. Rows or columns past the limits either end the import or, when yah is set,
    /// move to another view supplied by PageSplitter.
    /// </summary>
    private void Import(Worksheet2 sheet, int startRow, int startColumn, StreamReader reader)
    {
        if (startRow < 0 || startColumn < 0)
        {
            throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187751089));
        }
        // The limits default to the workbook's maximum, and yak and yal cap them as counts from
        // the start; start row 10 with yak 5 gives maxRow 14.
        int maxRow = sheet.workbook.opi().GetMaxRowCount();
        if (options.yak > 0)
        {
            maxRow = Math.Min(startRow + options.yak - 1, maxRow);
        }
        int maxColumn = sheet.workbook.opi().GetMaxColumnCount();
        if (options.yal > 0)
        {
            maxColumn = Math.Min(startColumn + options.yal - 1, maxColumn);
        }
        // yai and yaj must fit between the start and the limits, or the import throws before
        // reading. They are also the row and column where each new page begins.
        if (options.yai > maxRow - startRow + 1)
        {
            throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187751166));
        }
        if (options.yaj > maxColumn - startColumn + 1)
        {
            throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187750919));
        }
        ImportSheetView view = new ImportSheetView(sheet, options);
        view.axwx(sheet.workbook);
        // Because the stream is rewound, the import always starts at the beginning of the stream,
        // whatever the caller had read.
        reader.BaseStream.Seek(0, SeekOrigin.Begin);
        reader.DiscardBufferedData();
        MessageHelper.Notify(sheet.aihd().bcwg());
        PageSplitter splitter = null;
        char separator = options.yam();
        bool multiCharSeparator;
        char[] separatorChars;
        // With yao(), only the single separator character is used. Otherwise the whole yan() text
        // is the separator, and only its characters after the first are compared below, since that
        // branch is entered only when the current character equals separator.
        if (options.yao())
        {
            multiCharSeparator = false;
            separatorChars = null;
        }
        else
        {
            multiCharSeparator = true;
            separatorChars = options.yan().ToCharArray();
        }
        // Row and column start one before their targets because each is incremented before it is
        // used.
        int row = startRow - 1;
        System.Text.StringBuilder buffer = new System.Text.StringBuilder();
        bool inQuotes = false;
        bool hasValue = false;
        int firstColumn = startColumn;
        int column = firstColumn - 1;
        string line;
        while (reader.Peek() != -1)
        {
            line = ReadLine(reader);
            if (line != null)
            {
                // A line read while a quoted field is open continues that field: a newline is
                // appended and the row and column stay the same.
                if (inQuotes)
                {
                    // While view.axwl is true, characters are still parsed so quote and separator
                    // state stay correct, but nothing is collected.
                    if (view.axwl == false)
                    {
                        buffer.Append('\n');
                    }
                }
                else
                {
                    row++;
                    // Past maxRow, the import stops unless yah is set. With yah, the splitter
                    // supplies the next view, the row restarts at yai, and columns restart at 0
                    // rather than startColumn.
                    if (row > maxRow)
                    {
                        if (options.yah == false)
                        {
                            break;
                        }
                        if (splitter == null)
                        {
                            splitter = new PageSplitter(view, startRow, startColumn, options, maxColumn);
                        }
                        if (splitter.aobm() == false)
                        {
                            if (startRow > 0 && options.yak > 0)
                            {
                                // When the first page fills, maxRow is recomputed from yba() and
                                // maxColumn from the splitter's page end, each only when the
                                // import started past row or column 0 and the matching limit
                                // option is set.
                                maxRow = Math.Min(options.yba() - 1, sheet.workbook.opi().GetMaxRowCount());
                            }
                            if (startColumn > 0 && options.ybb() > 0)
                            {
                                maxColumn = splitter.pageEnd - 1;
                            }
                        }
                        view = splitter.aobr();
                        row = options.yai;
                        firstColumn = 0;
                    }
                    else if (splitter != null)
                    {
                        if (startColumn > 0 && splitter.aobm() == false)
                        {
                            maxColumn = startColumn + splitter.spanLength - 1;
                        }
                        view = splitter.aobq();
                    }
                    else
                    {
                        view.alqu(row);
                    }
                    column = firstColumn - 1;
                }
                for (int index = 0; index < line.Length; index++)
                {
                    // With quoting on (yad), yac is the quote character. Inside quotes, a quote at
                    // the end of the line closes the field, and when yac is '"' a doubled quote
                    // gives one literal quote. Any other following character is stepped back and
                    // read again outside the quotes. A quote after unquoted text is literal, and
                    // one at the start of a field opens quoting, so "a""b" becomes a"b.
                    if (options.yad && line[index] == options.yac)
                    {
                        if (inQuotes)
                        {
                            index++;
                            if (index == line.Length)
                            {
                                inQuotes = false;
                                break;
                            }
                            if (options.yac == '"' && line[index] == options.yac)
                            {
                                if (view.axwl == false)
                                {
                                    buffer.Append(options.yac);
                                }
                            }
                            else
                            {
                                index--;
                                inQuotes = false;
                            }
                        }
                        else if (hasValue)
                        {
                            if (view.axwl == false)
                            {
                                buffer.Append(line[index]);
                            }
                        }
                        else
                        {
                            inQuotes = true;
                            hasValue = true;
                        }
                    }
                    else if (inQuotes)
                    {
                        if (view.axwl == false)
                        {
                            buffer.Append(line[index]);
                        }
                    }
                    else if (line[index] != separator)
                    {
                        hasValue = true;
                        if (view.axwl == false)
                        {
                            buffer.Append(line[index]);
                        }
                    }
                    else
                    {
                        // A separator in the first position counts as a value, so a leading empty
                        // field still takes a column even when yae is set.
                        if (hasValue == false && index == 0)
                        {
                            hasValue = true;
                        }
                        if (multiCharSeparator)
                        {
                            // If fewer characters remain than the separator's length, the rest of
                            // the line joins the value and the line ends. A partial mismatch makes
                            // the character ordinary data, and a full match skips the remaining
                            // separator characters.
                            if (index + separatorChars.Length <= line.Length)
                            {
                                bool matched = true;
                                for (int k = 1; k < separatorChars.Length; k++)
                                {
                                    if (line[index + k] != separatorChars[k])
                                    {
                                        matched = false;
                                        break;
                                    }
                                }
                                if (matched == false)
                                {
                                    hasValue = true;
                                    if (view.axwl == false)
                                    {
                                        buffer.Append(line[index]);
                                    }
                                    continue;
                                }
                                index += separatorChars.Length - 1;
                            }
                            else
                            {
                                hasValue = true;
                                if (view.axwl == false)
                                {
                                    buffer.Append(line, index, line.Length - index);
                                }
                                break;
                            }
                        }
                        // With yae set, a separator with no pending value does not advance the
                        // column, so in "a,,b" b lands right after a. With yae false, the empty
                        // field takes a column and StoreCell clears that cell.
                        if (hasValue || options.yae == false)
                        {
                            column++;
                            if (column > maxColumn)
                            {
                                // Without yah, the pending value is dropped and the rest of the
                                // line is discarded. With yah, a new view from aobo starts at
                                // column yaj and maxColumn moves to the page end.
                                if (options.yah == false)
                                {
                                    buffer.Length = 0;
                                    hasValue = false;
                                    break;
                                }
                                if (splitter == null)
                                {
                                    splitter = new PageSplitter(view, startRow, startColumn, options, maxColumn);
                                }
                                maxColumn = splitter.pageEnd - 1;
                                view = splitter.aobo();
                                column = options.yaj;
                            }
                            // A field is stored only when the view is collecting and axwy accepts
                            // the column; either way the buffer is reset for the next field.
                            if (!(view.axwl || view.axwy(column) == false))
                            {
                                StoreCell(view, buffer);
                            }
                            buffer.Length = 0;
                            hasValue = false;
                        }
                    }
                }
                // The last field of a line has no trailing separator, so it is stored here; a line
                // that ends with a separator adds no empty trailing cell.
                if (inQuotes == false)
                {
                    if (hasValue)
                    {
                        column++;
                        if (column > maxColumn)
                        {
                            if (options.yah == false)
                            {
                                buffer.Length = 0;
                                hasValue = false;
                                // Moves on to the next line and drops this line's last field
                                // because it falls past the column limit.
                                continue;
                            }
                            if (splitter == null)
                            {
                                splitter = new PageSplitter(view, startRow, startColumn, options, maxColumn);
                            }
                            maxColumn = splitter.pageEnd - 1;
                            view = splitter.aobo();
                            column = options.yaj;
                        }
                        if (!(view.axwl || view.axwy(column) == false))
                        {
                            StoreCell(view, buffer);
                        }
                        buffer.Length = 0;
                        hasValue = false;
                    }
                }
            }
        }
        // A value can still be pending here only when the input ended inside an unclosed quoted
        // field; the same column limit and splitting rules apply to it.
        if (hasValue)
        {
            column++;
            if (column > maxColumn)
            {
                if (options.yah)
                {
                    if (splitter == null)
                    {
                        splitter = new PageSplitter(view, startRow, startColumn, options, maxColumn);
                    }
                    maxColumn = splitter.pageEnd - 1;
                    view = splitter.aobo();
                    column = options.yaj;
                }
                else
                {
                    hasValue = false;
                }
            }
            if (hasValue && view.axwl == false && view.axwy(column))
            {
                StoreCell(view, buffer);
            }
        }
        // With a splitter, aobs finishes every page and the original view's closing calls are
        // skipped.
        if (splitter != null)
        {
            splitter.aobs();
            return;
        }
        view.axxa();
        view.axwy();
        view.axwx();
    }

    private sealed partial class ImportSheetView : fbu
    {
        /// <summary>
        /// True when HasNoFormatting finds nothing on the whole sheet from row 0 and column 0.
        /// StoreCell then skips reading existing styles through aobb() and caches plain copies.
        /// </summary>
        internal readonly bool isSingleCell;

        internal ImportSheetView(Worksheet2 sheet, TextOptions importOptions) : base(sheet.aihd(), (ControlProperties)(importOptions), true, true)
        {
            importOptions.GetCollection().amsi(sheet.workbook);
            isSingleCell = CsvCellImporter.HasNoFormatting(sheet, 0, 0);
            alqu(sheet, importOptions.GetCollection().amsg());
        }
    }

    private sealed partial class PageSplitter
    {
        /// <summary>
        /// Number of columns from the first column to the limit at creation, so first column 10
        /// with maxColumn 99 gives 90. Import uses it to reset maxColumn when later rows begin.
        /// </summary>
        internal readonly int spanLength;

        /// <summary>
        /// One past the last usable column: the lesser of yal and the workbook's maximum column
        /// count plus one. Import sets maxColumn to pageEnd - 1 whenever it starts a new column
        /// page.
        /// </summary>
        internal readonly int pageEnd;

        private readonly int startRow;

        private readonly int startColumn;

        private readonly int sheetBase;

        private readonly TextOptions options;

        private ImportSheetView[] views;

        private int viewCount;

        private int currentView;

        private int lastIndex = -1;

        internal PageSplitter(ImportSheetView view, int firstRow, int firstColumn, TextOptions importOptions, int maxColumn)
        {
            startRow = firstRow;
            startColumn = firstColumn;
            sheetBase = view.axwc.workbook.orp();
            options = importOptions;
            // Starts with room for four views, with the original view at index 0 as the current
            // one.
            views = new ImportSheetView[4];
            views[0] = view;
            viewCount = 1;
            currentView = 0;
            spanLength = maxColumn - firstColumn + 1;
            if (importOptions.yal > 0)
            {
                pageEnd = Math.Min(importOptions.yal, view.axwc.workbook.oph().GetMaxColumnCount() + 1);
            }
            else
            {
                pageEnd = view.axwc.workbook.oph().GetMaxColumnCount() + 1;
            }
        }
    }
}
