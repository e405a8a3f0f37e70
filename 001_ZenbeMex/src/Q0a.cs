/*
 * Reads page layout settings from the current XML element into a new page setup and passes the
 * result to the properties object. Attributes are read first, and some are handed to the border,
 * margin and padding holders inside the properties. The border step then turns those holders into
 * page borders and margins, and grid pitch is derived from the stored sizes. Child elements are
 * read last, including columns whose widths are rescaled to the text area. Names the code does not
 * map are reported through reader.na, and mapped but unsupported ones raise formatting-loss
 * warnings through reader.la or reader.ja.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class Q0a
{
    /// <summary>
    /// Cutoff for border padding and margin values, computed once by Ag.x from 31. A padding above
    /// it, or the page-edge mode, makes ApplyPageBorder either swap padding and margin or clamp the
    /// distance to this value.
    /// </summary>
    private static readonly double BorderDistanceThreshold = Ag.x(31d);

    /// <summary>
    /// The steps run in this order because each uses what the earlier ones stored. ApplyPageBorders
    /// needs the border, margin and padding holders that the attribute pass fills. Column scaling
    /// inside ReadChildren divides by X minus Z minus aa of pageSetup.
    /// </summary>
    internal static void b(X0a reader, P0a properties)
    {
        Ibb pageSetup = new Ibb();
        ReadSectionAttributes(reader, properties, pageSetup);
        ApplyPageBorders(pageSetup, properties);
        ApplyGridPitch(properties, reader, pageSetup);
        ReadChildren(reader, pageSetup);
        // pageSetup reaches properties only when Df1RIr returns a positive value; otherwise the
        // values stored on pageSetup are dropped.
        if (pageSetup.Df1RIr() > 0)
        {
            properties.m(pageSetup);
        }
    }

    /// <summary>
    /// The names num and i are swapped by position. num is passed as lastSpacing and ends holding
    /// the last end spacing read, and i is passed as totalWidth and sums the declared widths. Both
    /// then go to ScaleColumnWidths.
    /// </summary>
    internal static void c(X0a reader, Ibb pageSetup)
    {
        // Gets one entry per column in reading order: the value that ReadColumn also adds to the
        // previous column's e(), or 0 when absent.
        nf spacings = new nf();
        int i = 0;
        int num = 0;
        ReadColumnsAttributes(pageSetup, reader.nb());
        ReadColumnElements(reader, pageSetup, spacings, ref num, ref i);
        ScaleColumnWidths(pageSetup, num, i, spacings);
    }

    /// <summary>
    /// Turns declared widths into final widths: each width is divided by the ratio below, then its
    /// spacing values are subtracted. For example, take two 6000-wide columns on a 6000-wide text
    /// area, where the first has end spacing 300 and the second has leading 200 and end 100.
    /// Reading leaves e() at 500 and 100, spacings at 0 and 200, lastSpacing at 100 and the total
    /// at 12000. The last e() drops to 0, the ratio is 2.0, and the widths become 3000-0-300=2700
    /// and 3000-200-0=2800.
    /// </summary>
    private static void ScaleColumnWidths(Ibb pageSetup, int lastSpacing, int totalWidth, nf spacings)
    {
        ddb columns = pageSetup.db();
        int count = columns.e();
        if (count > 0)
        {
            TextColumn textColumn = columns[count - 1];
            // lastSpacing is the end spacing most recently read from any column; taking it off the
            // last column's e() cancels that column's own end spacing when it was the last to
            // carry one.
            textColumn.g(textColumn.e() - lastSpacing);
        }
        // This ratio is the sum of the declared widths over the available width (page width minus
        // both side margins). For example, widths summing to 12000 on a 6000-wide text area give
        // 2.0, and every width is halved. The division is done in floating point, so fractional
        // ratios are kept.
        double num = (double)totalWidth / (pageSetup.X() - pageSetup.Z() - pageSetup.aa());
        // A ratio of zero or less, or one that is not finite (no widths, or no text area), falls
        // back to 1.0. This keeps the widths unscaled.
        num = ((num > 0.0 && !double.IsInfinity(num)) ? num : 1.0);
        // d() still returns the declared width here, because new widths are written only through
        // f() after each is read.
        for (int i = 0; i < count; i++)
        {
            TextColumn textColumn2 = columns[i];
            // The cast truncates toward zero, so 6001 / 2.0 = 3000.5 becomes 3000.
            int num2 = (int)(textColumn2.d() / num);
            int j = 0;
            // For every column but the last, e() is its own end spacing plus the next column's
            // entry in spacings, so subtracting spacings[i + 1] leaves only its own end spacing;
            // the last column keeps j = 0.
            if (i < count - 1)
            {
                j = textColumn2.e() - spacings[i + 1];
            }
            // Final width is the scaled width minus this column's entry in spacings and minus its
            // own end spacing.
            textColumn2.f(num2 - spacings[i] - j);
        }
    }

    /// <summary>
    /// Replaces any existing column list with a new empty ddb, then walks child elements while
    /// xml.d returns true for the same name that ReadChildren matches to call c. Column elements
    /// are read and appended in document order, and their declared widths are added to totalWidth.
    /// Separator elements set G(true) and have their attributes checked; other elements go to
    /// Lua1RIg.
    /// </summary>
    private static void ReadColumnElements(X0a reader, Ibb pageSetup, nf spacings, ref int lastSpacing, ref int totalWidth)
    {
        V0a xml = reader.nb();
        pageSetup.eb(new ddb());
        while (xml.d(iEb.i(-612395674)))
        {
            string text = xml.z();
            if (!(text == iEb.i(-613115575)))
            {
                if (text == iEb.i(-612608171))
                {
                    pageSetup.G(flag: true);
                    ReadColumnSeparator(reader);
                    continue;
                }
            }
            else
            {
                // ReadColumn runs before the new column is appended, so inside it the last entry
                // of db() is still the previous column.
                TextColumn textColumn = ReadColumn(reader, pageSetup, spacings, ref lastSpacing);
                pageSetup.db().d(textColumn);
                totalWidth += textColumn.d();
                continue;
            }
            xml.Lua1RIg();
        }
    }

    /// <summary>
    /// Resets Ea to 0 and J to false before reading, so J ends true only when the Ea attribute was
    /// present. The other recognized attribute goes to Da through xml.G(), and unmatched attributes
    /// are passed over without a report.
    /// </summary>
    private static void ReadColumnsAttributes(Ibb pageSetup, V0a xml)
    {
        pageSetup.Ea(0);
        pageSetup.J(flag: false);
        while (xml.r())
        {
            if (xml.z() == iEb.i(-612608188))
            {
                pageSetup.Da(xml.G());
            }
            else if (xml.z() == iEb.i(-612608343))
            {
                pageSetup.Ea(GYa.a(xml.B()));
                pageSetup.J(flag: true);
            }
        }
    }

    /// <summary>
    /// Reads one column's attributes into a new TextColumn. The width attribute sets f() after
    /// removing a fixed substring and parsing with Tf.R. One spacing attribute is added to the
    /// previous column's e() and recorded in spacings; the other is added to this column's own e()
    /// and copied to lastSpacing. Two names only warn, and any other name is reported through na.
    /// </summary>
    private static TextColumn ReadColumn(X0a reader, Ibb pageSetup, nf spacings, ref int lastSpacing)
    {
        V0a xml = reader.nb();
        TextColumn textColumn = new TextColumn();
        int num = 0;
        while (xml.r())
        {
            string text = xml.B();
            string name = xml.z();
            if (!(name == iEb.i(-612601645)))
            {
                if (name == iEb.i(-612608360))
                {
                    num = GYa.a(text);
                    // The first column has no predecessor, so its leading value is only recorded
                    // in spacings.
                    if (pageSetup.db().e() > 0)
                    {
                        TextColumn textColumn2 = pageSetup.db()[pageSetup.db().e() - 1];
                        textColumn2.g(textColumn2.e() + num);
                    }
                    continue;
                }
                if (name == iEb.i(-612608371))
                {
                    lastSpacing = GYa.a(text);
                    textColumn.g(textColumn.e() + GYa.a(text));
                    continue;
                }
                if (name == iEb.i(-612604952) || name == iEb.i(-612608260))
                {
                    reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608274));
                    continue;
                }
                reader.na(iEb.i(-612608274), xml.z());
            }
            else
            {
                if (text.IndexOf('*') != -1)
                {
                    // The warning does not stop the read; the value is still converted and stored
                    // below.
                    reader.ja(WarningType.MajorFormattingLoss, iEb.i(-612608274), iEb.i(-612608301), iEb.i(-612608455));
                }
                textColumn.f(Tf.R(text.Replace(iEb.i(-612991365), string.Empty)));
            }
        }
        // Appended even when the leading attribute was absent, with num still 0, so spacings gains
        // exactly one entry per column read.
        spacings.i(num);
        return textColumn;
    }

    /// <summary>
    /// Checks a separator's attributes only: five known names raise a non-error formatting-loss
    /// warning and anything else goes to na. No separator setting is stored beyond the G(true) set
    /// by the caller.
    /// </summary>
    private static void ReadColumnSeparator(X0a reader)
    {
        V0a xml = reader.nb();
        while (xml.r())
        {
            string name = xml.z();
            if (name == iEb.i(-612898203) || name == iEb.i(-612939506) || name == iEb.i(-612939402) || name == iEb.i(-612481173) || name == iEb.i(-612939398))
            {
                reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608496));
            }
            else
            {
                reader.na(iEb.i(-612608496), xml.z());
            }
        }
    }

    /// <summary>
    /// Walks child elements while xml.d returns true for the enclosing name. The columns element
    /// goes to c, the background element to ReadBackground, and one name raises an error-level
    /// warning; everything else goes to Lua1RIg.
    /// </summary>
    private static void ReadChildren(X0a reader, Ibb pageSetup)
    {
        V0a xml = reader.nb();
        while (xml.d(iEb.i(-612603141)))
        {
            string text = xml.z();
            if (!(text == iEb.i(-612395674)))
            {
                if (text == iEb.i(-612478428))
                {
                    ReadBackground(reader);
                    continue;
                }
                if (text == iEb.i(-612608391))
                {
                    // isError is true here, unlike the attribute warnings in this file.
                    reader.la(WarningType.MajorFormattingLoss, isError: true, iEb.i(-612608406));
                    continue;
                }
            }
            else
            {
                c(reader, pageSetup);
                continue;
            }
            xml.Lua1RIg();
        }
    }

    /// <summary>
    /// Builds an image shape tied to reader.lb(), fills it through HZa.b from the background
    /// element, then walks that element's children. The shape is attached to lb() and background
    /// display is turned on only when ImageData.g() returns true; otherwise the shape is discarded.
    /// </summary>
    private static void ReadBackground(X0a reader)
    {
        Shape shape = new Shape(reader.lb(), ShapeType.Image);
        HZa.b(reader, shape, iEb.i(-612478428));
        ReadBackgroundChildren(reader);
        if (shape.ImageData.g())
        {
            reader.lb().fa(shape);
            reader.lb().ViewOptions.DisplayBackgroundShape = true;
        }
    }

    /// <summary>
    /// One child name raises an error-level data-loss warning, and every other child goes to
    /// Lua1RIg; nothing from the children is stored.
    /// </summary>
    private static void ReadBackgroundChildren(X0a reader)
    {
        V0a xml = reader.nb();
        while (xml.d(iEb.i(-612478428)))
        {
            if (reader.nb().z() == iEb.i(-612396275))
            {
                reader.la(WarningType.DataLoss, isError: true, iEb.i(-612608433));
            }
            else
            {
                xml.Lua1RIg();
            }
        }
    }

    /// <summary>
    /// Each attribute is first offered in turn to X0a.pa, X0a.Ea and X0a.qa with the border, margin
    /// and padding holders; the first true result consumes it and skips the name switch. The switch
    /// narrows by name length, then for some lengths by one character, before the full string
    /// compare. Every match continues the loop, and every fall-through ends at na.
    /// </summary>
    private static void ReadSectionAttributes(X0a reader, P0a properties, Ibb pageSetup)
    {
        V0a xml = reader.nb();
        while (xml.r())
        {
            string text = xml.z();
            if (!X0a.pa(xml, properties.o()) && !X0a.Ea(xml, properties.n()) && !X0a.qa(xml, properties.p()))
            {
                string value = xml.B();
                if (text != null)
                {
                    switch (text.Length)
                    {
                        case 6:
                            if (text == iEb.i(-613182200))
                            {
                                // Stored on properties rather than pageSetup, so it is kept even
                                // when b drops pageSetup.
                                properties.w(TYa.q(value));
                                continue;
                            }
                            break;
                        case 24:
                            if (text == iEb.i(-612599554))
                            {
                                reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                continue;
                            }
                            break;
                        case 11:
                            if (text == iEb.i(-612608611))
                            {
                                pageSetup.b01RId(2270, GYa.a(value));
                                continue;
                            }
                            break;
                        case 12:
                            if (text == iEb.i(-612476192))
                            {
                                ApplyTextFlow(reader, pageSetup, value);
                                continue;
                            }
                            break;
                        case 21:
                            if (text == iEb.i(-612604141))
                            {
                                reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                continue;
                            }
                            break;
                        case 16:
                            switch (text[0])
                            {
                                case 'p':
                                    if (text == iEb.i(-612608644))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                                case 'b':
                                    if (text == iEb.i(-612903456))
                                    {
                                        // Written to the object from reader.lb() rather than to
                                        // pageSetup, so it applies even when b drops pageSetup.
                                        reader.lb().PageColor = TYa.oa(value).Ob();
                                        continue;
                                    }
                                    break;
                                case 'l':
                                    if (text == iEb.i(-612608745))
                                    {
                                        pageSetup.b01RId(2430, JYa.db(value));
                                        continue;
                                    }
                                    break;
                            }
                            break;
                        case 10:
                            switch (text[4])
                            {
                                case 'f':
                                    if (text == iEb.i(-612398995))
                                    {
                                        // One fixed value is passed over, leaving n() unset; any
                                        // other value is converted by C1a.d.
                                        if (value != iEb.i(-612976472))
                                        {
                                            pageSetup.n(C1a.d(value));
                                        }
                                        continue;
                                    }
                                    break;
                                case '-':
                                    if (text == iEb.i(-612608598))
                                    {
                                        pageSetup.b01RId(2260, GYa.a(value));
                                        continue;
                                    }
                                    break;
                                case 'p':
                                    if (text == iEb.i(-612605701))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                                case 's':
                                    if (text == iEb.i(-612605816))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                            }
                            break;
                        case 15:
                            switch (text[0])
                            {
                                case 'p':
                                    if (text == iEb.i(-612608903))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                                case 't':
                                    if (text == iEb.i(-612608913))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                                case 'n':
                                    if (text == iEb.i(-612399012))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                            }
                            break;
                        case 23:
                            switch (text[12])
                            {
                                case 'w':
                                    if (text == iEb.i(-612598354))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                                case 'b':
                                    if (text == iEb.i(-612608699))
                                    {
                                        properties.C(GYa.a(value));
                                        continue;
                                    }
                                    break;
                                case 'r':
                                    if (text == iEb.i(-612608861))
                                    {
                                        properties.D(GYa.a(value));
                                        continue;
                                    }
                                    break;
                            }
                            break;
                        case 17:
                            switch (text[12])
                            {
                                case 'p':
                                    if (text == iEb.i(-612608721))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                                case 'u':
                                    if (text == iEb.i(-612608545))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                                case 'a':
                                    if (text == iEb.i(-612608625))
                                    {
                                        pageSetup.b01RId(2210, JYa.cb(value));
                                        continue;
                                    }
                                    break;
                                case 'c':
                                    if (text == iEb.i(-612608569))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                                case 'l':
                                    if (text == iEb.i(-612608521))
                                    {
                                        // Read through xml.G() rather than from value, like the Da
                                        // attribute in ReadColumnsAttributes.
                                        properties.B(xml.G());
                                        continue;
                                    }
                                    break;
                                case 'w':
                                    if (text == iEb.i(-612598719))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                            }
                            break;
                        case 8:
                            if (text == iEb.i(-612609111))
                            {
                                reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                continue;
                            }
                            break;
                        case 29:
                            if (text == iEb.i(-612608939))
                            {
                                reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                continue;
                            }
                            break;
                        case 5:
                            if (text == iEb.i(-612898813))
                            {
                                reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                continue;
                            }
                            break;
                        case 14:
                            if (text == iEb.i(-612609114))
                            {
                                reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                continue;
                            }
                            break;
                        case 25:
                            if (text == iEb.i(-612608667))
                            {
                                // Uses xml.Lua1RIu() instead of the string value read above.
                                properties.x(xml.Lua1RIu());
                                continue;
                            }
                            break;
                        case 22:
                            switch (text[12])
                            {
                                case 'b':
                                    if (text == iEb.i(-612608895))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                                case 'r':
                                    if (text == iEb.i(-612608788))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                                case 'w':
                                    if (text == iEb.i(-612604018))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                            }
                            break;
                        case 19:
                            switch (text[12])
                            {
                                case '-':
                                    if (text == iEb.i(-612608821))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                                case 'd':
                                    if (text == iEb.i(-612608971))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                                case 's':
                                    if (text == iEb.i(-612608993))
                                    {
                                        reader.la(WarningType.MajorFormattingLoss, isError: false, iEb.i(-612608406));
                                        continue;
                                    }
                                    break;
                            }
                            break;
                    }
                }
                // Reached when the name is null, has no case, or matches a length or character
                // case but not the full name.
                reader.na(iEb.i(-612608406), text);
            }
        }
        // Runs once after all attributes, taking its data from reader.kc() rather than from an
        // attribute.
        ReadLineNumbering(reader, pageSetup);
    }

    /// <summary>
    /// Acts only when kc() is non-null and its e() equals a fixed string. Key 2120 is set to 1
    /// first and then overwritten from f() when VO.d accepts it, and key 2400 is set from g() the
    /// same way. When h() equals that same string, RestartPage is stored; otherwise key 2110 is
    /// left untouched.
    /// </summary>
    private static void ReadLineNumbering(X0a reader, Ibb pageSetup)
    {
        DYa kc = reader.kc();
        if (kc != null && kc.e() == iEb.i(-612978440))
        {
            ((qY)pageSetup).h(2120, 1);
            if (VO.d(kc.f()))
            {
                ((qY)pageSetup).h(2120, Tf.R(kc.f()));
            }
            if (VO.d(kc.g()))
            {
                ((qY)pageSetup).h(2400, GYa.a(kc.g()));
            }
            if (kc.h() == iEb.i(-612978440))
            {
                ((qY)pageSetup).h(2110, LineNumberRestartMode.RestartPage);
            }
        }
    }

    /// <summary>
    /// Does nothing when fb() is 0. Otherwise it starts from properties.z() and adds A() unless the
    /// object from reader.pb().u() is a P0a whose v() is true. When that sum is 0 and y() is not,
    /// an extent is divided by y() with integer division, so 9000 / 30 = 300. The extent is X - Z -
    /// aa by default, and Y - ba - ca for the two horizontal cases. A zero result leaves qa unset.
    /// </summary>
    private static void ApplyGridPitch(P0a properties, X0a reader, Ibb pageSetup)
    {
        if (pageSetup.fb() == 0)
        {
            return;
        }
        P0a p0a = reader.pb().u() as P0a;
        bool flag = p0a != null && p0a.v();
        int num = flag ? properties.z() : (properties.z() + properties.A());
        // The y() != 0 check keeps the divisions below from dividing by zero.
        if (num == 0 && properties.y() != 0)
        {
            switch (pageSetup.hb())
            {
                default:
                    {
                        int num2 = pageSetup.X() - pageSetup.Z() - pageSetup.aa();
                        num = num2 / properties.y();
                        break;
                    }
                case edb.Horizontal:
                case edb.HorizontalRotatedFarEast:
                    {
                        int num2 = pageSetup.Y() - pageSetup.ba() - pageSetup.ca();
                        num = num2 / properties.y();
                        break;
                    }
            }
        }
        if (num != 0)
        {
            pageSetup.qa(num);
        }
    }

    /// <summary>
    /// Maps the value to keys 2440 and 2450 on target. Three values set Vertical; two set
    /// Horizontal and 2450 true; two others set only 2450 false. One value warns through ja and
    /// stores nothing, and any other value is passed over silently.
    /// </summary>
    private static void ApplyTextFlow(X0a reader, b0 target, string value)
    {
        if (value == iEb.i(-613115623))
        {
            reader.ja(WarningType.MajorFormattingLoss, iEb.i(-612608406), iEb.i(-612609139), iEb.i(-613115623));
        }
        else if (value == iEb.i(-613387850) || value == iEb.i(-613387651) || value == iEb.i(-612482193))
        {
            target.b01RId(2440, edb.Vertical);
        }
        else if (value == iEb.i(-612479433) || value == iEb.i(-613387660))
        {
            target.b01RId(2440, edb.Horizontal);
            target.b01RId(2450, true);
        }
        else if (value == iEb.i(-613387846) || value == iEb.i(-613387774))
        {
            target.b01RId(2450, false);
        }
    }

    /// <summary>
    /// PageEdge is set before any side is handled when any side qualifies, because ApplyPageBorder
    /// treats every side differently once Xa() is PageEdge; otherwise sides handled before the
    /// qualifying one would miss it. Each of the four calls pairs a border key with a margin key
    /// and takes its padding, margin and presence flag from the same side of the holders.
    /// </summary>
    private static void ApplyPageBorders(Ibb pageSetup, P0a properties)
    {
        JZa borders = properties.o();
        O0a paddings = properties.p();
        F0a margins = properties.n();
        if (HasBorderFromPageEdge(paddings, margins))
        {
            pageSetup.Ya(PageBorderDistanceFrom.PageEdge);
        }
        ApplyPageBorder(pageSetup, properties, 2130, 2300, borders.e(), paddings.e(), margins.d().c(), margins.d().g());
        ApplyPageBorder(pageSetup, properties, 2150, 2310, borders.f(), paddings.f(), margins.d().d(), margins.d().h());
        ApplyPageBorder(pageSetup, properties, 2140, 2280, borders.g(), paddings.g(), margins.c().c(), margins.c().g());
        ApplyPageBorder(pageSetup, properties, 2160, 2290, borders.h(), paddings.h(), margins.c().d(), margins.c().h());
    }

    /// <summary>
    /// Builds one side's border and, when hasMargin is true, its margin. If padding exceeds
    /// threshold T or the mode is PageEdge, a present margin at or below T swaps with the padding;
    /// otherwise the distance becomes T. Padding T+10 with margin 5 gives distance 5 and a margin
    /// from (T+10)+5. Padding T+10 with margin T+20 gives distance T and a margin from (T+20)+T.
    /// </summary>
    private static void ApplyPageBorder(Ibb pageSetup, P0a properties, int borderKey, int marginKey, IZa lineStyle, double padding, double margin, bool hasMargin)
    {
        double num = padding;
        double num2 = margin;
        Border border = new Border();
        // Without a line style the border keeps its defaults and adds no line width to the margin
        // below.
        if (lineStyle != null)
        {
            border.r(lineStyle.i());
            border.F(lineStyle.k());
            border.W(TYa.ca(border, lineStyle.g()));
        }
        if (padding > BorderDistanceThreshold || pageSetup.Xa() == PageBorderDistanceFrom.PageEdge)
        {
            if (num2 <= BorderDistanceThreshold && hasMargin)
            {
                num = num2;
                num2 = padding;
                pageSetup.Ya(PageBorderDistanceFrom.PageEdge);
            }
            else
            {
                num = BorderDistanceThreshold;
            }
        }
        border.DistanceFromText = Fs.p(Ag.k(num));
        border.Shadow = properties.u();
        // Compared after distance and shadow are set, so a border that differs from Border.o only
        // in those does not match.
        if (border.Equals(Border.o))
        {
            border.H(flag: true);
        }
        ((qY)pageSetup).h(borderKey, border);
        if (hasMargin)
        {
            // The stored margin is the margin slot plus the distance, converted by Ag.L, plus
            // Ag.ra of border.O() when a line style exists; in the swap case that sum equals the
            // original padding plus margin.
            int num3 = Ag.L(num2 + num) + ((lineStyle == null) ? 0 : Ag.ra(border.O()));
            pageSetup.b01RId(marginKey, num3);
        }
    }

    /// <summary>
    /// True when any of the four sides passes IsBorderFromPageEdge, checked in the same side order
    /// as the ApplyPageBorder calls and stopping at the first true side.
    /// </summary>
    private static bool HasBorderFromPageEdge(O0a paddings, F0a margins)
    {
        if (!IsBorderFromPageEdge(paddings.e(), margins.d().c(), margins.d().g()) && !IsBorderFromPageEdge(paddings.f(), margins.d().d(), margins.d().h()) && !IsBorderFromPageEdge(paddings.g(), margins.c().c(), margins.c().g()))
        {
            return IsBorderFromPageEdge(paddings.h(), margins.c().d(), margins.c().h());
        }
        return true;
    }

    /// <summary>
    /// A side qualifies only with padding above the threshold, a margin at or below it, and
    /// hasMargin true, which matches the swap condition in ApplyPageBorder. With T the threshold,
    /// padding T+1 and margin T give true, while margin T+1 gives false.
    /// </summary>
    private static bool IsBorderFromPageEdge(double padding, double margin, bool hasMargin)
    {
        if (padding > BorderDistanceThreshold)
        {
            return (margin <= BorderDistanceThreshold) & hasMargin;
        }
        return false;
    }
}
