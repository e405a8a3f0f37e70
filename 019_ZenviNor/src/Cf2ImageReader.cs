/*
 * Parses a CF2 text drawing into a CF2Image by passing each line through a small state machine.
 * ReadImage checks a fixed first line and a version line, then moves between a structure state
 * that opens a section and per-section handlers that each return the next state, until the end
 * section is reached. The handlers share the reader, the image being filled, the current sub and a
 * pending text element that takes the next line as its string. ReadStandardMessages and
 * IsValidHeader read from the same reader, so each call moves it forward for the others.
 */
using ZenviNor;
using ZenviNor.FileFormats.CF2;
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

internal sealed class Cf2ImageReader
{
    /// <summary>
    /// All public methods read from this one reader and never rewind it, so the lines one method
    /// consumes are gone for the next.
    /// </summary>
    internal readonly TextReader reader;
    /// <summary>
    /// Set by ReadImage, and every section handler writes into it, so the handlers rely on
    /// ReadImage having run first.
    /// </summary>
    internal CF2Image image;
    /// <summary>
    /// Points at the sub most recently opened by ParseStructure; ParseSubElement appends its
    /// elements here.
    /// </summary>
    internal CF2Sub currentSub;
    /// <summary>
    /// Non-null only between a text element line and the line after it, which ApplyPendingText
    /// stores as that element's text.
    /// </summary>
    internal CF2Text pendingText;

    /// <summary>
    /// Accepts either the long or the short key form, for example "Version=2.0" or "VERS=2.0";
    /// group 2 must have a dot, so a bare "2" does not match.
    /// </summary>
    private readonly Regex __regexVersion = new Regex("([Vv]ersion|VERS)[=](\\d+[.]\\d+)");
    private readonly Regex __regexHeaderSection = new Regex(ResourceStrings2.GetString(-923306504));
    private readonly Regex __regexSubmessage = new Regex("(\\S+)[=]\"([^\"]*)\"");
    private readonly Regex __regexPropertyEntry = new Regex(ResourceStrings2.GetString(-923306675));
    /// <summary>
    /// Group 2 is a single digit, so line type indices range from 0 to 9.
    /// </summary>
    private readonly Regex __regexLineType = new Regex("([Ll]ineType|LTYP)[=]([0-9]),([C-Gc-g]),([^,]*),((,?([-+]?[0-9]*[.]?[0-9]+))|(,?[0-9]))*");
    private readonly Regex __regexStandardMessage = new Regex(ResourceStrings2.GetString(-923306339));
    /// <summary>
    /// Groups 2 and 3 are two signed decimals separated by exactly one space, for example
    /// "IORG=-1.5 20".
    /// </summary>
    private readonly Regex __regexIcadOrigin = new Regex("([Ii]cadOrigin|IORG)[=](-?[0-9]*[.]?[0-9]+) (-?[0-9]*[.]?[0-9]+)");
    /// <summary>
    /// Group 2 repeats; each capture is one number with its trailing space, Captures keeps every
    /// repetition and Value holds only the last.
    /// </summary>
    private readonly Regex __regexUserScale = new Regex("([Uu]serScale|USCL)[=](-?[0-9]*[.]?[0-9]+ )+");
    private readonly Regex __regexSubproperty = new Regex("([Ss]ubProperty|SUBP) ([-+]?[0-9]*[.]?[0-9]+)[:] \"([^\"]*)\"");
    /// <summary>
    /// The lookbehinds stop an integer field from starting in the middle of a decimal number; the
    /// last two fields form an optional tail.
    /// </summary>
    private readonly Regex __regexLine = new Regex("([Ll]|LINE)[=](-?(?<![.0-9])[0-9]+), ?(-?(?<![.0-9])[0-9]+), ?(-?(?<![.0-9])[0-9]+), ?(-?(?<![.0-9])[0-9]+)(, ?(-?(?<![.0-9])[0-9]+), ?(-?[0-9]*[.]?[0-9]+))?");
    private readonly Regex __regexArc = new Regex("([Aa]|ARCC)[=](-?(?<![.0-9])[0-9]+), ?(-?(?<![.0-9])[0-9]+), ?(-?(?<![.0-9])[0-9]+), ?(-?(?<![.0-9])[0-9]+), ?(-?(?<![.0-9])[0-9]+), ?(-?(?<![.0-9])[0-9]+), ?(-?(?<![.0-9])(0|1)), ?(-?(?<![.0-9])[0-9]+), ?(-?[0-9]*[.]?[0-9]+)");
    private readonly Regex __regexString = new Regex("([Tt]|TEXT)[=](-?(?<![.0-9])[0-9]+), ?(-?(?<![.0-9])[0-9]+), ?(-?(?<![.0-9])[0-9]+), ?(-?(?<![.0-9])[0-9]+), ?(-?[0-9]*[.]?[0-9]+), ?(-?(?<![.0-9])[0-9]+)[,] ?(-?(?<![.0-9])[0-9]+)");

    public Cf2ImageReader(Stream rbpsp)
    {
        // The reader is created once here and consumed line by line by whichever public method is
        // called.
        reader = new StreamReader(rbpsp);
    }

    public void ReadImage(CF2Image image)
    {
        this.image = image;
        // Parsing always begins at Start, which checks the fixed first line before anything else.
        ParseState2 currentState = ParseState2.Start;
        string line;
        // Every non-empty line reaches the state machine.
        while ((line = reader.ReadLine()) != null)
        {
            // Empty lines are skipped anywhere before the end section; once End is reached, the
            // first empty line stops reading.
            if (line.Length == 0)
            {
                if (currentState != ParseState2.End)
                {
                    continue;
                }

                break;
            }

            // No case handles End, so non-empty lines after the end section are read and ignored
            // until an empty line or the end of input.
            switch (currentState)
            {
                case ParseState2.Start:
                    // The first line must be exactly this literal.
                    if (line != ";#CF2 2.0")
                    {
                        throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
                    }

                    currentState = ParseState2.Header;
                    break;
                case ParseState2.Header:
                    Match match = __regexVersion.Match(line);
                    if (!match.Success)
                    {
                        throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
                    }

                    // The version is a decimal such as "2.0"; anything above 2 is rejected.
                    if (Convert.ToDouble(match.Groups[2].Value, CultureInfo.InvariantCulture) > 2)
                    {
                        throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
                    }

                    currentState = ParseState2.Structure;
                    break;

                // Each section handler returns Structure when it meets the section end marker, so
                // the next line must be another section header.
                case ParseState2.Structure:
                    currentState = ParseStructure(line);
                    break;

                case ParseState2.Order:
                    currentState = ParseOrderProperty(line);
                    break;

                case ParseState2.Aux:
                    currentState = ParseLineTypeDefinition(line);
                    break;

                case ParseState2.Main:
                    currentState = ParseMainElement(line);
                    break;

                case ParseState2.Sub:
                    currentState = ParseSubElement(line);
                    break;
            }
        }

        // Input that runs out before an End section is rejected, even if every line read so far
        // was valid.
        if (currentState != ParseState2.End)
        {
            throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
        }

        // Runs only after a complete parse; it also rejects an image that never had a Main
        // section.
        UpdateSize();
    }

    public Dictionary<int, Dictionary<string, CF2StandardMessage>> ReadStandardMessages()
    {
        // Results are grouped by message index, then by lowercased property name.
        var standardMessages = new Dictionary<int, Dictionary<string, CF2StandardMessage>>();
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            Match match = __regexStandardMessage.Match(line);
            // Lines that do not match are skipped silently, so this method never throws on
            // malformed lines.
            if (match.Success)
            {
                var stdMessage = new CF2StandardMessage();
                stdMessage.MessageIndex = Convert.ToInt32(match.Groups[1].Value);
                // Lowercasing makes names that differ only in case share a key; for example
                // "Color" and "color" under index 3 end up as one entry holding the later value.
                stdMessage.PropertyName = match.Groups[2].Value.ToLower();
                stdMessage.PropertyValue = match.Groups[3].Value;
                if (!standardMessages.ContainsKey(stdMessage.MessageIndex))
                {
                    standardMessages.Add(stdMessage.MessageIndex, new Dictionary<string, CF2StandardMessage>());
                }

                // The indexer assignment lets a later duplicate replace an earlier one instead of
                // throwing as Add would.
                standardMessages[stdMessage.MessageIndex][stdMessage.PropertyName] = stdMessage;
            }
        }

        return standardMessages;
    }

    /// <summary>
    /// Reads at most two lines and returns false where ReadImage would throw; "2.0" passes, while
    /// "2.5" or a missing second line fails.
    /// </summary>
    public bool IsValidHeader()
    {
        if (reader.ReadLine() != ";#CF2 2.0")
        {
            return false;
        }

        string versionLine = reader.ReadLine();
        if (versionLine == null)
        {
            return false;
        }

        Match match = __regexVersion.Match(versionLine);
        if (!match.Success)
        {
            return false;
        }

        // This has the same decimal conversion as the version check in ReadImage.
        if (Convert.ToDouble(match.Groups[2].Value, CultureInfo.InvariantCulture) > 2)
        {
            return false;
        }

        return true;
    }


    internal ParseState2 ParseStructure(string currentLine)
    {
        // Group 1 is the section name and group 2 its optional parameter.
        Match headerMatch = __regexHeaderSection.Match(currentLine);
        if (!headerMatch.Success)
        {
            throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
        }

        string section = headerMatch.Groups[1].Value;
        string sectionParam = headerMatch.Groups[2].Value;
        switch (section)
        {
            case "Order":
                // Order, Aux and Main may each appear once; a second header for any of them
                // throws.
                if (image.Order != null)
                {
                    throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
                }

                image.Order = new CF2Order();

                return ParseState2.Order;

            case "Aux":
                if (image.Aux != null)
                {
                    throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
                }

                image.Aux = new CF2Aux();

                return ParseState2.Aux;

            case "Main":
                if (image.Main != null)
                {
                    throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
                }

                // Only Main keeps the header parameter; Order and Aux ignore it.
                image.Main = new CF2Main(sectionParam);

                return ParseState2.Main;

            case "Sub":
                // A sub needs a non-empty name that is not already used; two Sub sections both
                // named "A" throw on the second.
                if ((string.IsNullOrEmpty(sectionParam)) || image.Subs.ContainsKey(sectionParam))
                {
                    throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
                }

                // The assignment inside the call also makes currentSub point at the new sub, which
                // later Sub lines rely on.
                image.Subs.Add(sectionParam, currentSub = new CF2Sub(sectionParam));

                return ParseState2.Sub;

            case "End":

                return ParseState2.End;
        }

        // Any section name not listed above is rejected.
        throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
    }

    internal ParseState2 ParseSubElement(string currentLine)
    {
        // The pending text check comes first, so the line right after a text element is taken as
        // its text even if it looks like an element or the end marker.
        if (ApplyPendingText(currentLine))
        {
            return ParseState2.Sub;
        }

        if (currentLine == ResourceStrings2.GetString(-923313120))
        {
            return ParseState2.Structure;
        }

        Match match = __regexSubmessage.Match(currentLine);
        if (!match.Success)
        {
            throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
        }

        string key = match.Groups[1].Value;
        string value = match.Groups[2].Value;
        // Keys that CreateDrawnElement does not recognise give null and are skipped without error.
        CF2DrawnElement drawn = CreateDrawnElement(key, value);
        if (drawn != null)
        {
            currentSub.DrawnElements.Add(drawn);
        }

        return ParseState2.Sub;
    }

    internal ParseState2 ParseLineTypeDefinition(string currentLine)
    {
        if (currentLine == ResourceStrings2.GetString(-923313120))
        {
            return ParseState2.Structure;
        }

        Match match = __regexLineType.Match(currentLine);
        if (!match.Success)
        {
            throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
        }

        var lineTypeDef = new CF2LineTypeDefinition();
        lineTypeDef.LineTypeIndex = Convert.ToInt32(match.Groups[2].Value);
        // Duplicate indices are checked before the try block, so they throw instead of being
        // dropped silently.
        if (image.Aux.LineTypeDefinitions.ContainsKey(lineTypeDef.LineTypeIndex))
        {
            throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
        }

        // A conversion failure inside this block leaves the definition unadded and parsing stays
        // in Aux.
        try
        {
            lineTypeDef.LineType = (CF2LineTypes)Convert.ToInt32(match.Groups[2].Value);
            switch (lineTypeDef.LineType)
            {
                case CF2LineTypes.InstructionsUseCSElements:
                    lineTypeDef.LineTypeParams.Add((CF2InstructionCodes)Convert.ToInt32(match.Groups[4].Captures[0].Value));
                    break;

                case CF2LineTypes.Dimensions:
                    lineTypeDef.LineTypeParams.Add((CF2DimensionLineTypes)Convert.ToInt32(match.Groups[4].Captures[0].Value));
                    break;

                default:
                    // Every captured parameter is parsed as a single with invariant culture, so
                    // "0.5" reads the same in any locale.
                    foreach (Capture capture in match.Groups[4].Captures)
                    {
                        lineTypeDef.LineTypeParams.Add(Convert.ToSingle(capture.Value, CultureInfo.InvariantCulture));
                    }

                    break;
            }
        }
        catch (Exception)
        {
            return ParseState2.Aux;
        }

        image.Aux.LineTypeDefinitions.Add(lineTypeDef.LineTypeIndex, lineTypeDef);

        return ParseState2.Aux;
    }

    internal ParseState2 ParseOrderProperty(string currentLine)
    {
        if (currentLine == ResourceStrings2.GetString(-923313120))
        {
            return ParseState2.Structure;
        }

        Match regexMatch = __regexPropertyEntry.Match(currentLine);
        if (!regexMatch.Success)
        {
            throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
        }

        string valueType = regexMatch.Groups[1].Value;
        string tagCode = regexMatch.Groups[2].Value;
        string tagValue = regexMatch.Groups[3].Value;
        CF2Property property;
        // An empty group 1 gives a custom property keyed by its tag code; otherwise group 1 is
        // parsed as a standard property number, and a non-numeric value raises the conversion's
        // own FormatException.
        if (valueType == string.Empty)
        {
            property = new CF2PropertyCustom(tagCode, tagValue);
        }
        else
        {
            property = new CF2PropertyStandard(Convert.ToInt32(valueType), tagValue);
        }

        image.Order.Properties.Add(property);

        return ParseState2.Order;
    }

    internal ParseState2 ParseMainElement(string currentLine)
    {
        // Same pending text rule as in ParseSubElement: the line after a text element is its
        // string.
        if (ApplyPendingText(currentLine))
        {
            return ParseState2.Main;
        }

        if (currentLine == ResourceStrings2.GetString(-923313120))
        {
            return ParseState2.Structure;
        }

        Match keyVal = __regexSubmessage.Match(currentLine);
        if (!keyVal.Success)
        {
            throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
        }

        string entityType = keyVal.Groups[1].Value;
        string entitDef = keyVal.Groups[2].Value;
        // Only the two coordinate keys set SystemCoordinate; UpdateSize turns UI into inches and
        // any other value into millimetres.
        if (entityType == ResourceStrings2.GetString(-923301306))
        {
            image.Main.SystemCoordinate = CF2SystemCoordinate.UM;
        }
        else if (entityType == ResourceStrings2.GetString(-923301299))
        {
            image.Main.SystemCoordinate = CF2SystemCoordinate.UI;
        }
        else if (entityType == ResourceStrings2.GetString(-923301292))
        {
            // Both origin entries use the origin pattern. Groups 2 and 3 are taken as X and Y.
            Match regexMatchIcad = __regexIcadOrigin.Match(entitDef);
            if (!regexMatchIcad.Success)
            {
                throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
            }

            image.Main.IcadOrigin = new PointF(
                Convert.ToSingle(regexMatchIcad.Groups[2].Value, CultureInfo.InvariantCulture),
                Convert.ToSingle(regexMatchIcad.Groups[3].Value, CultureInfo.InvariantCulture));
        }
        else if (entityType == ResourceStrings2.GetString(-923301285))
        {
            Match matchUserXYOrigin = __regexIcadOrigin.Match(entitDef);
            if (!matchUserXYOrigin.Success)
            {
                throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
            }

            image.Main.UserOrigin = new PointF(
                Convert.ToSingle(matchUserXYOrigin.Groups[2].Value, CultureInfo.InvariantCulture),
                Convert.ToSingle(matchUserXYOrigin.Groups[3].Value, CultureInfo.InvariantCulture));
        }
        else if (entityType == ResourceStrings2.GetString(-923301342))
        {
            Match matchLineTypeScaling = __regexUserScale.Match(entitDef);
            if (!matchLineTypeScaling.Success)
            {
                throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
            }

            // X is the first capture and Y is the group's last capture; "1.5 2 " gives X 1.5 and Y
            // 2, and a single value "3 " gives 3 for both, since the parse accepts the trailing
            // space.
            image.Main.UserScale = new PointF(
                Convert.ToSingle(matchLineTypeScaling.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture),
                Convert.ToSingle(matchLineTypeScaling.Groups[2].Value, CultureInfo.InvariantCulture));
        }
        else if (entityType == ResourceStrings2.GetString(-923301322))
        {
            Match subPropMatcher = __regexSubproperty.Match(entitDef);
            if (!subPropMatcher.Success)
            {
                throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
            }

            var subInsert = new CF2SubInsert();
            subInsert.Name = subPropMatcher.Groups[3].Value;
            subInsert.Origin = new PointF(
                Convert.ToSingle(subPropMatcher.Groups[2].Value, CultureInfo.InvariantCulture),
                Convert.ToSingle(subPropMatcher.Groups[4].Value, CultureInfo.InvariantCulture));
            subInsert.Rotation = Convert.ToSingle(subPropMatcher.Groups[5].Value, CultureInfo.InvariantCulture);
            subInsert.Ratio = new PointF(
                Convert.ToSingle(subPropMatcher.Groups[6].Value, CultureInfo.InvariantCulture),
                Convert.ToSingle(subPropMatcher.Groups[7].Value, CultureInfo.InvariantCulture));
            // Sub inserts go into the same Main element list as lines, arcs and texts, in file
            // order.
            image.Main.DrawnElements.Add(subInsert);
        }
        else
        {
            // Anything not handled above goes through the element parser shared with subs; unknown
            // keys yield null and are dropped.
            CF2DrawnElement drawn = CreateDrawnElement(entityType, entitDef);
            if (drawn != null)
            {
                image.Main.DrawnElements.Add(drawn);
            }
        }

        return ParseState2.Main;
    }

    /// <summary>
    /// Consumes exactly one line for the pending text and clears the field, so only the immediately
    /// following line is taken as text.
    /// </summary>
    private bool ApplyPendingText(string str)
    {
        if (pendingText == null)
        {
            return false;
        }

        pendingText.Text = str;
        pendingText = null;

        return true;
    }

    /// <summary>
    /// Shared by Main and Sub; it returns a line, arc or text for the three recognised keys and
    /// null for anything else.
    /// </summary>
    internal CF2DrawnElement CreateDrawnElement(string key, string val)
    {
        if (key == ResourceStrings2.GetString(-923300909))
        {
            Match lineMatch = __regexLine.Match(val);
            if (!lineMatch.Success)
            {
                throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
            }

            var line = new CF2Line();
            line.LayerIndex = Convert.ToInt32(lineMatch.Groups[2].Value);
            // If group 7 cannot be converted, LineType keeps its default value and parsing of the
            // element continues.
            try
            {
                line.LineType = (CF2LineTypes)Convert.ToInt32(lineMatch.Groups[7].Value);
            }
            catch (Exception)
            {
                // ignored
            }

            line.ColorIndex = Convert.ToInt32(lineMatch.Groups[2].Value);
            line.Origin = new PointF(
                Convert.ToSingle(lineMatch.Groups[3].Value, CultureInfo.InvariantCulture),
                Convert.ToSingle(lineMatch.Groups[4].Value, CultureInfo.InvariantCulture));
            line.End = new PointF(
                Convert.ToSingle(lineMatch.Groups[5].Value, CultureInfo.InvariantCulture),
                Convert.ToSingle(lineMatch.Groups[6].Value, CultureInfo.InvariantCulture));
            line.BridgeCount = Convert.ToInt32(lineMatch.Groups[7].Value);
            line.BridgeWidth = Convert.ToSingle(lineMatch.Groups[8].Value, CultureInfo.InvariantCulture);
            return line;
        }

        if (key == ResourceStrings2.GetString(-923306869))
        {
            Match arcMatch = __regexArc.Match(val);
            if (!arcMatch.Success)
            {
                throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
            }

            var arc = new CF2ArcElement();
            arc.LayerIndex = Convert.ToInt32(arcMatch.Groups[2].Value);
            // Same fallback as for lines: a failed conversion leaves LineType at its default.
            try
            {
                arc.LineType = (CF2LineTypes)Convert.ToInt32(arcMatch.Groups[7].Value);
            }
            catch (Exception)
            {
                // ignored
            }

            arc.ColorIndex = Convert.ToInt32(arcMatch.Groups[2].Value);
            arc.Origin = new PointF(
                Convert.ToSingle(arcMatch.Groups[3].Value, CultureInfo.InvariantCulture),
                Convert.ToSingle(arcMatch.Groups[4].Value, CultureInfo.InvariantCulture));
            arc.End = new PointF(
                Convert.ToSingle(arcMatch.Groups[5].Value, CultureInfo.InvariantCulture),
                Convert.ToSingle(arcMatch.Groups[6].Value, CultureInfo.InvariantCulture));
            arc.MidPoint = new PointF(
                Convert.ToSingle(arcMatch.Groups[8].Value, CultureInfo.InvariantCulture),
                Convert.ToSingle(arcMatch.Groups[9].Value, CultureInfo.InvariantCulture));
            arc.IsFill = Convert.ToInt32(arcMatch.Groups[9].Value) == 1;
            arc.BridgeCount = Convert.ToInt32(arcMatch.Groups[10].Value);
            arc.BridgeWidth = Convert.ToSingle(arcMatch.Groups[11].Value, CultureInfo.InvariantCulture);
            return arc;
        }

        if (key == ResourceStrings2.GetString(-923324919))
        {
            Match textMatcher = __regexString.Match(val);
            if (!textMatcher.Success)
            {
                throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
            }

            // The text is stored as pendingText and also returned, so the caller adds it to its
            // list before its string arrives; the next line then fills that same object through
            // ApplyPendingText.
            pendingText = new CF2Text();
            pendingText.LayerIndex = Convert.ToInt32(textMatcher.Groups[2].Value);
            // A failed conversion here also leaves LineType at its default.
            try
            {
                pendingText.LineType = (CF2LineTypes)Convert.ToInt32(textMatcher.Groups[7].Value);
            }
            catch (Exception)
            {
                // ignored
            }

            pendingText.ColorIndex = Convert.ToInt32(textMatcher.Groups[2].Value);
            pendingText.Origin = new PointF(
                Convert.ToSingle(textMatcher.Groups[3].Value, CultureInfo.InvariantCulture),
                Convert.ToSingle(textMatcher.Groups[4].Value, CultureInfo.InvariantCulture));
            pendingText.Rotation = Convert.ToSingle(textMatcher.Groups[5].Value, CultureInfo.InvariantCulture);
            pendingText.Scaling.Height = Convert.ToSingle(textMatcher.Groups[6].Value, CultureInfo.InvariantCulture);
            pendingText.Scaling.Width = Convert.ToSingle(textMatcher.Groups[8].Value, CultureInfo.InvariantCulture);
            return pendingText;
        }

        // A null return tells both callers to skip the entry.
        return null;
    }

    /// <summary>
    /// A file that reaches End without ever opening a Main section fails here.
    /// </summary>
    private void UpdateSize()
    {
        if (image.Main == null)
        {
            throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Cf2);
        }

        // The unit is set before the size is recomputed; UI maps to inches, and UM or an unset
        // coordinate system maps to millimetres.
        image.SetUnitType(image.Main.SystemCoordinate == CF2SystemCoordinate.UI ? UnitType.Inch : UnitType.Millimeter);
        image.UpdateSize();
    }
}
