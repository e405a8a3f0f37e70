/// <summary>
/// Collects a shape's property values, keyed by numeric property id, and later writes them out as
/// attribute text and nested elements through the host writer and an attribute helper built on it.
/// ApplyAttribute only fills private fields, so every value must be applied before the Write
/// methods run, because those methods read only these fields and the shape itself. The writing
/// methods turn arrays into comma-joined strings: adjust values, path segments with their
/// coordinates, vertices, segment codes, text rectangles, formulas and callout rules. Empty or
/// unset inputs mostly cause output to be skipped, and coordinate or formula inputs that do not fit
/// the expected layout throw InvalidOperationException.
/// </summary>
internal sealed class ShapeWriter
{
    /// <summary>
    /// Receives both the direct element and attribute calls and, through the helper created from
    /// it, the name-and-value attribute writes.
    /// </summary>
    private readonly ElementWriter3 m_hostContext;
    private readonly AttributeWriter m_documentSerializationHelper;
    private readonly ZenbeMex.Drawing.ShapeBase m_shape;
    private bool m_allowOverlap;
    private bool m_hr;
    private bool m_hrStd;
    private int m_pptRefX;
    private int m_pptRefY;
    private string m_pptRelationBottom;
    private ProtectionKey[] m_textRectList;
    private CoordinatePair[] m_verticesList;
    private int[] m_segmentsList;
    private CoordinatePair[] m_coordinatesSquares;
    private PathSegment3[] m_pathInfo;
    private FlagHolder[] m_connectorPointList;
    private StyleFlags[] m_connectorCalloutsList;
    /// <summary>
    /// These four flags start as true, and ApplyAttribute only overwrites them, so a shape whose
    /// values never reach it keeps them true; HasCustomProperties treats true as their default.
    /// </summary>
    private bool m_allowInCell = true;
    private bool m_edited = true;
    private bool m_filled = true;
    private bool m_stroked = true;
    /// <summary>
    /// Ten adjust slots filled from property ids 327 through 336; a slot left null becomes an empty
    /// position in the joined list.
    /// </summary>
    private readonly string[] m_adjList = new string[10];

    internal ShapeWriter(ZenbeMex.Drawing.ShapeBase shape, ElementWriter3 hostContext)
    {
        m_hostContext = hostContext;
        m_documentSerializationHelper = new AttributeWriter(hostContext);
        m_shape = shape;

    }
    /// <summary>
    /// Stores a shape property value by its property identifier.
    /// </summary>
    internal void ApplyAttribute(int gescPropertyId, object gescValue)
    {
        // Each value is unboxed with a direct cast, so a value of the wrong runtime type throws
        // InvalidCastException, and an id with no case is silently ignored.
        switch (gescPropertyId)
        {
            case 383:
                m_allowInCell = (bool)gescValue;
                break;
            case 380:
                m_edited = (bool)gescValue;
                break;
            case 378:
                m_filled = (bool)gescValue;
                break;
            case 379:
                m_stroked = (bool)gescValue;
                break;
            case 382:
                m_hr = (bool)gescValue;
                break;
            case 381:
                m_hrStd = (bool)gescValue;
                break;
            case 339:
                m_pptRefX = (int)gescValue;
                break;
            case 340:
                m_pptRefY = (int)gescValue;
                break;
            case 344:
                m_pptRelationBottom = EnumTextMapper2.ToText((OpaqueBucket)gescValue);
                break;
            case 337:
                m_verticesList = (CoordinatePair[])gescValue;
                break;
            case 338:
                m_segmentsList = (int[])gescValue;
                break;
            case 343:
                m_textRectList = (ProtectionKey[])gescValue;
                break;
            case 326:
                m_pathInfo = (PathSegment3[])gescValue;
                break;
            case 325:
                m_coordinatesSquares = (CoordinatePair[])gescValue;
                break;
            case 342:
                m_connectorPointList = (FlagHolder[])gescValue;
                break;
            case 341:
                m_connectorCalloutsList = (StyleFlags[])gescValue;
                break;

            case 327:
            case 328:
            case 329:
            case 330:
            case 331:
            case 332:
            case 333:
            case 334:
            case 335:
            case 336:
                // Maps the id onto a slot by offset from 327, so id 330 stores into slot 3; the
                // ten consecutive cases keep the index within the array's ten entries.
                m_adjList[gescPropertyId - 327] = NumberFormatter3.dxgm((int)gescValue);
                break;

            case 507:
                m_allowOverlap = (bool)gescValue;
                break;
        }
    }

    internal void WriteStyleAttribute()
    {

        // A rounded rectangle gets no adjust attribute at all, even when adjust values were
        // applied.
        if (m_shape.ShapeType == ZenbeMex.Drawing.ShapeType.RoundRectangle)
        {
            return;
        }
        else if (m_shape.ShapeType == ZenbeMex.Drawing.ShapeType.CustomShape)
        {
            // Custom shapes get fixed fallback text in slots 0 and 2 only when those slots were
            // never set.
            if (m_adjList[0] == null)
                m_adjList[0] = StringTable2.Lookup(-2076671167);
            if (m_adjList[2] == null)
                m_adjList[2] = StringTable2.Lookup(-2076671119);
        }

        System.Text.StringBuilder adjListString = new System.Text.StringBuilder();
        // Every slot adds a comma whether or not it holds text, so positions are kept: with only
        // slots 0 and 2 set to a and b the builder holds "a,,b,,,,,,,," and the trim below leaves
        // "a,,b".
        for (int i = 0; i <= 9; i++)
        {
            if (m_adjList[i] != null) adjListString.Append(m_adjList[i]);
            adjListString.Append(',');
        }
        // TrimEnd strips the whole run of trailing commas, so unset slots after the last set one
        // leave no trace, and with no slot set the value is an empty string.
        m_documentSerializationHelper.axph(StringTable2.Lookup(-2076311782), (object)adjListString.ToString().TrimEnd(new char[] { ',' }));
    }


    /// <summary>
    /// Writes the path built from the path segments and their coordinates.
    /// </summary>
    internal void WriteCoordinates()
    {
        // Both the coordinate array and the segment array must be non-empty; otherwise nothing is
        // written.
        if (m_coordinatesSquares == null || m_coordinatesSquares.Length == 0)
            return;

        if (m_pathInfo == null || m_pathInfo.Length == 0)
            return;

        System.Text.StringBuilder pathBuilder = new System.Text.StringBuilder();
        // One cursor runs through the coordinate array across all segments, because each segment
        // takes the next dzco() pairs in order rather than holding its own coordinates.
        int squareIndex = 0;
        for (int i = 0; i < m_pathInfo.Length; i++)
        {
            PathSegment3 macroInstr = m_pathInfo[i];
            // Each segment's text goes straight after the previous segment's last number with no
            // separator between them.
            pathBuilder.Append(EnumTextMapper2.ToText(macroInstr.dzcm()));

            int pointsCount = macroInstr.dzco();
            for (int j = 0; j < pointsCount; j++)
            {
                // More coordinates requested than supplied is an error; extra unused coordinates
                // at the end are simply ignored.
                if (squareIndex >= m_coordinatesSquares.Length)
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2076671122));

                CoordinatePair coordinateSquare = m_coordinatesSquares[squareIndex];
                pathBuilder.Append(FormatCoordinate(coordinateSquare.eqqk()));
                pathBuilder.Append(',');
                pathBuilder.Append(FormatCoordinate(coordinateSquare.eqql()));
                pathBuilder.Append(',');
                squareIndex++;
            }
            //Cut the last coma.
            if (pointsCount > 0) pathBuilder.Remove(pathBuilder.Length - 1, 1);
        }
        m_hostContext.cmvb(StringTable2.Lookup(-2076937315), pathBuilder.ToString());
    }

    private static string FormatCoordinate(BorderLine2 iValue)
    {
        // A flagged value is written as a fixed prefix followed by its raw integer; an unflagged
        // one goes through the number formatter.
        if (iValue.dkyk())
            return StringTable2.Lookup(-2076961153) + iValue.dkyl();
        else
            return NumberFormatter3.dxgq(iValue.dkyl());
    }

    /// <summary>
    /// Writes one element per formula.
    /// </summary>
    internal void WriteFills()
    {
        // A non-null but empty array still emits the outer element with no children, unlike
        // WriteRules, which requires at least one entry.
        if (m_connectorPointList != null)
        {
            m_hostContext.efsg(StringTable2.Lookup(-2076671048));
            for (int i = 0; i < m_connectorPointList.Length; i++)
            {
                FlagHolder connector = m_connectorPointList[i];
                m_hostContext.efsg(StringTable2.Lookup(-2076671057));
                m_hostContext.efsh(StringTable2.Lookup(-2076671067), FormatFormula(connector));
                // The argumentless call follows each string call, giving one per entry plus one
                // for the outer element opened above.
                m_hostContext.efsg();
            }
            m_hostContext.efsg();
        }
    }

    /// <summary>
    /// Writes the element with the non-default shape properties.
    /// </summary>
    internal void WriteShapeAttributes()
    {
        // Nothing at all is written unless at least one value differs from the defaults checked
        // there, so a shape with only default values produces no element.
        if (HasCustomProperties())
        {
            m_hostContext.efsg(StringTable2.Lookup(-2076671021));
            // The third argument of each call is the same default HasCustomProperties compares
            // that field against.
            m_documentSerializationHelper.axph(StringTable2.Lookup(-2076671026), m_allowOverlap, false);
            m_documentSerializationHelper.axph(StringTable2.Lookup(-2076670984), m_allowInCell, true);
            m_documentSerializationHelper.axph(StringTable2.Lookup(-2076670997), m_edited, true);
            m_documentSerializationHelper.axph(StringTable2.Lookup(-2076671004), m_filled, true);
            m_documentSerializationHelper.axph(StringTable2.Lookup(-2076671467), m_stroked, true);
            m_documentSerializationHelper.axph(StringTable2.Lookup(-2076671431), m_hr, false);
            m_documentSerializationHelper.axph(StringTable2.Lookup(-2076671453), m_hrStd, false);

            // Both reference coordinates go into one value using the same pair format string that
            // JoinPair uses for callout pairs.
            if (m_pptRefX != 0 || m_pptRefY != 0)
                m_hostContext.cmvb(StringTable2.Lookup(-2076671406), string.Format(StringTable2.Lookup(-2076712218), m_pptRefX, m_pptRefY));

            // When vertices exist but no relation was applied, a fixed relation value is written;
            // otherwise the stored relation, possibly null, is passed with the same value that
            // HasRelation treats as the default.
            if (m_verticesList != null && m_verticesList.Length != 0 && m_pptRelationBottom == null)
                m_hostContext.cmvb(StringTable2.Lookup(-2076671409), StringTable2.Lookup(-2076997763));
            else
                m_hostContext.cmuy(StringTable2.Lookup(-2076671409), m_pptRelationBottom, StringTable2.Lookup(-2076936680));

            // These three run only inside the element opened above, and each one checks its own
            // field and writes nothing when that field is unset.
            WriteVertices();
            WriteSegments();
            WriteTextRect();
            m_hostContext.efsg();
        }
    }

    /// <summary>
    /// Returns true if any shape property differs from its default.
    /// </summary>
    private bool HasCustomProperties()
    {
        return m_allowOverlap || !m_allowInCell || !m_edited || !m_filled || !m_stroked || m_hr || m_hrStd ||
            m_pptRefX != 0 || m_pptRefY != 0 ||
            HasRelation() || HasVertices() || HasSegments() || HasTextRect();
    }

    private bool HasRelation()
    {
        // A relation equal to the default text does not count as custom, so applying the default
        // alone writes nothing.
        return m_pptRelationBottom != null && m_pptRelationBottom != StringTable2.Lookup(-2076936680);
    }

    private bool HasVertices()
    {
        return m_verticesList != null && m_verticesList.Length != 0;
    }

    private bool HasSegments()
    {
        return m_segmentsList != null && m_segmentsList.Length != 0;
    }

    private bool HasTextRect()
    {
        // Unlike vertices and segments, a non-null but empty text rectangle array still counts as
        // custom and is still written, as an empty value.
        return m_textRectList != null;
    }

    private void WriteVertices()
    {
        if (m_verticesList != null && m_verticesList.Length != 0)
            m_hostContext.cmvb(StringTable2.Lookup(-2076671373), UnitFormatter.FormatPairs(m_verticesList, ',', ';'));
    }

    private void WriteSegments()
    {
        // The non-empty check matters because the trailing comma removal below would fail on an
        // empty builder.
        if (m_segmentsList != null && m_segmentsList.Length != 0)
        {
            System.Text.StringBuilder pointValues = new System.Text.StringBuilder(32);
            // Segment codes [1, 4, 0] produce "1,4,0" once the final comma is removed.
            for (int i = 0; i < m_segmentsList.Length; i++)
            {
                int segmentType = m_segmentsList[i];
                pointValues.Append(UnitFormatter.FormatDecimal(segmentType));
                pointValues.Append(',');
            }
            //Remove last coma ,
            pointValues.Remove(pointValues.Length - 1, 1);
            m_hostContext.cmvb(StringTable2.Lookup(-2076671385), pointValues.ToString());
        }
    }

    private void WriteTextRect()
    {
        if (m_textRectList != null)
        {
            //textboxrect
            string textBoxRect = FormatTextRects(m_textRectList);
            m_hostContext.cmvb(StringTable2.Lookup(-2076671351), textBoxRect);
        }
        else if (m_shape.HasChildNodes
                  && m_shape.ShapeType == ZenbeMex.Drawing.ShapeType.TextBox)
        {
            string defaultTextRect = FormatTextRects(
                    ((ZenbeMex.Drawing.Shape)m_shape).feiv());
            m_hostContext.cmvb(StringTable2.Lookup(-2076671351), defaultTextRect);
        }
    }

    /// <summary>
    /// Two rectangles produce "a,b,c,d;e,f,g,h": four signed lengths per rectangle, with a
    /// semicolon only between rectangles, and an empty array gives an empty string.
    /// </summary>
    static string FormatTextRects(ProtectionKey[] textBoxRectList)
    {
        //Returns four comma separated values per rectangle, rectangles separated by ';'.

        System.Text.StringBuilder returnValueList = new System.Text.StringBuilder();
        for (int i = 0; i < textBoxRectList.Length; i++)
        {
            ProtectionKey textRectEntry = textBoxRectList[i];

            returnValueList.Append(UnitFormatter.FormatLengthWithSign(textRectEntry.akim));
            returnValueList.Append(',');
            returnValueList.Append(UnitFormatter.FormatLengthWithSign(textRectEntry.akin));
            returnValueList.Append(',');
            returnValueList.Append(UnitFormatter.FormatLengthWithSign(textRectEntry.akio));
            returnValueList.Append(',');
            returnValueList.Append(UnitFormatter.FormatLengthWithSign(textRectEntry.akip));

            if (i < textBoxRectList.Length - 1)
                returnValueList.Append(';');
        }
        return returnValueList.ToString();
    }

    internal void WriteRules()
    {
        // Needs at least one entry; each entry becomes one child element holding only the pairs
        // its flags select.
        if (m_connectorCalloutsList != null && m_connectorCalloutsList.Length != 0)
        {
            m_hostContext.efsg(StringTable2.Lookup(-2076671297));
            for (int i = 0; i < m_connectorCalloutsList.Length; i++)
            {
                StyleFlags calloutPoint = m_connectorCalloutsList[i];

                m_hostContext.efsg(StringTable2.Lookup(-2076671313));

                // This pair is written for every entry; both raw values are wrapped as flagged, so
                // FormatCalloutValue maps them through its flagged branch.
                WritePair(StringTable2.Lookup(-2076936298), new BorderLine2(calloutPoint.aplb.cejc(), true), new BorderLine2(calloutPoint.aplc.cejc(), true));
                if (calloutPoint.apky)
                    m_hostContext.efsh(StringTable2.Lookup(-2076665278), string.Empty);

                // IsLastColumn and IsFirstColumn both write the apld and aple pair, under
                // different names, so an entry with both flags writes that pair twice.
                if (calloutPoint.IsLastColumn)
                    WritePair(StringTable2.Lookup(-2076671323), calloutPoint.apld, calloutPoint.aple);

                if (calloutPoint.IsFirstColumn)
                    WritePair(StringTable2.Lookup(-2076259602), calloutPoint.apld, calloutPoint.aple);

                if (calloutPoint.IsCompact)
                    WritePair(StringTable2.Lookup(-2076671279), calloutPoint.aplf, calloutPoint.aplg);

                if (calloutPoint.IsHeaderRow)
                {
                    // The header-row pairs are skipped when both ends equal int.MinValue and
                    // int.MaxValue, so only a narrowed range is written.
                    if (calloutPoint.aplf.dkyl() != int.MinValue || calloutPoint.aplg.dkyl() != int.MaxValue)
                        WritePair(StringTable2.Lookup(-2076671289), calloutPoint.aplf, calloutPoint.aplg);
                    if (calloutPoint.aplh.dkyl() != int.MinValue || calloutPoint.apli.dkyl() != int.MaxValue)
                        WritePair(StringTable2.Lookup(-2076671246), calloutPoint.aplh, calloutPoint.apli);
                }
                m_hostContext.efsg();
            }
            m_hostContext.efsg();
        }
    }

    private void WritePair(string propertyId, BorderLine2 oCoordinates, BorderLine2 TCoordinates)
    {
        m_hostContext.efsh(propertyId, JoinPair(FormatCalloutValue(oCoordinates), FormatCalloutValue(TCoordinates)));
    }

    private static string JoinPair(string x, string y)
    {
        return string.Format(StringTable2.Lookup(-2076712218), x, y);
    }

    private static string FormatCalloutValue(BorderLine2 value)
    {
        // Flagged values 0, 1 and 2 map to fixed texts; 3 to 255 become the first prefix plus the
        // value minus 3, so 5 gives that prefix plus 2; 256 and above become the second prefix
        // plus the value minus 256, so 258 gives that prefix plus 2.
        if (value.dkyk())
        {
            switch (value.dkyl())
            {
                case 0:
                    return StringTable2.Lookup(-2076671251);
                case 1:
                    return StringTable2.Lookup(-2076670689);
                case 2:
                    return StringTable2.Lookup(-2076873741);
                default:
                    if (value.dkyl() < 256)
                    {
                        return StringTable2.Lookup(-2076961153) + (value.dkyl() - 3);
                    }
                    else
                    {
                        return StringTable2.Lookup(-2076957806) + (value.dkyl() - 256);
                    }
            }

        }
        else
            return value.dkyl() + "";
    }

    private static string FormatFormula(FlagHolder value)
    {
        // A Sum whose second and third operands are both zero is shortened to a fixed keyword
        // followed by its first argument only.
        if (value.dssu == ChoiceSetNine.Sum
            && value.Limit == 0 && value.dssy == 0)
        {
            return JoinWithSpaces(new string[] { StringTable2.Lookup(-2076800189), FormatFormulaArgument(value.Position, value.IsFlag32Set()) });
        }

        string tBezier = EnumTextMapper2.ToText(value.dssu);
        // The formula kind decides how many operands follow its name: one for Abs and Sqrt, two
        // for the six listed next, and three for every other kind.
        switch (value.dssu)
        {
            case ChoiceSetNine.Abs:
            case ChoiceSetNine.Sqrt:
                return JoinWithSpaces(new string[] { tBezier,
                    FormatFormulaArgument(value.Position, value.IsFlag32Set()) });

            case ChoiceSetNine.Mid:
            case ChoiceSetNine.Min:
            case ChoiceSetNine.Max:
            case ChoiceSetNine.Atan2:
            case ChoiceSetNine.Sin:
            case ChoiceSetNine.Cos:
                return JoinWithSpaces(new string[] { tBezier,
                    FormatFormulaArgument(value.Position, value.IsFlag32Set()),
                    FormatFormulaArgument(value.Limit, value.IsFlag64Set()) });

            default:
                return JoinWithSpaces(new string[] { tBezier,
                    FormatFormulaArgument(value.Position, value.IsFlag32Set()),
                    FormatFormulaArgument(value.Limit, value.IsFlag64Set()),
                    FormatFormulaArgument(value.dssy, value.IsFlag128Set()) });
        }
    }

    /// <summary>
    /// Joins with single spaces, with no leading or trailing space; the list must hold at least one
    /// element, because the first one is read unconditionally.
    /// </summary>
    private static string JoinWithSpaces(string[] list)
    {
        System.Text.StringBuilder strBuilder = new System.Text.StringBuilder(32);
        strBuilder.Append(list[0]);
        for (int i = 1; i < list.Length; i++)
        {
            strBuilder.Append(' ');
            strBuilder.Append(list[i]);
        }
        return strBuilder.ToString();
    }
    private static string FormatFormulaArgument(int connector, bool extendedCoordintes)
    {
        if (extendedCoordintes)
        {
            // Fixed ids map to fixed names; any other flagged value must be at least 1024 or lie
            // in 327 through 334, or an exception is thrown.
            switch (connector)
            {
                case 320:
                    return StringTable2.Lookup(-2076670707);
                case 321:
                    return StringTable2.Lookup(-2076670657);
                case 322:
                    return StringTable2.Lookup(-2076904362);
                case 323:
                    return StringTable2.Lookup(-2076904322);
                case 339:
                    return StringTable2.Lookup(-2076624503);
                case 340:
                    return StringTable2.Lookup(-2076624507);
                case 508:
                    return StringTable2.Lookup(-2076670679);

                case 1271:
                    return StringTable2.Lookup(-2076670631);
                case 1272:
                    return StringTable2.Lookup(-2076670644);
                case 1273:
                    return StringTable2.Lookup(-2076670605);
                case 1276:
                    return StringTable2.Lookup(-2076670623);
                case 1277:
                    return StringTable2.Lookup(-2076670574);
                case 1278:
                    return StringTable2.Lookup(-2076670590);
                case 1279:
                    return StringTable2.Lookup(-2076670542);

                default:
                    // Values from 1024 up are written as a prefix plus the offset, so 1026 gives
                    // that prefix plus 2.
                    if (connector >= 1024)
                    {
                        return StringTable2.Lookup(-2076961153) + (connector - 1024);
                    }
                    else if (connector >= 327 && connector <= 334)
                    {
                        return StringTable2.Lookup(-2076957806) + (connector - 327);
                    }
                    else
                        throw new System.InvalidOperationException(StringTable2.Lookup(-2076670559));
            }
        }
        else
        {
            return NumberFormatter3.dxgm(connector);
        }
    }
}
