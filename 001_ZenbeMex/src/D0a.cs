/*
 * Reads one list definition from XML into a new C0a in a fixed sequence: attributes, level
 * children, per-level styles, then registration through reader.pb().h. Each level child is read as
 * a number, bullet or picture-bullet level. Every helper reads from the same V0a cursor returned
 * by reader.nb(), so the order of calls in a is the order in which the XML is consumed.
 */
using ZenbeMex;
using ZenbeMex.Lists;
using System;

internal static class D0a
{
    internal static KYa a(X0a reader, string elementName, bool flag)
    {
        C0a list = new C0a();
        list.e(reader.lb().Lists.m((zenrator)1));
        D0a.ReadAttributes(reader, elementName, list);
        D0a.ReadLevels(reader, elementName, list);
        D0a.ApplyLevelStyles(reader, list);
        reader.pb().h(list, reader.W(), flag);
        return list;
    }

    private static void ApplyLevelStyles(X0a reader, C0a list)
    {
        // Walks all nine levels, 0 to 8, and resolves each level's style key from list.f(). Only
        // an RZa result whose properties report Df1RIr() above zero is copied onto that level's
        // oa().
        for (int level = 0; level < 9; level++)
        {
            KYa style = reader.pb().j(list.f()[level], null, reader.W());
            if (style is RZa)
            {
                jbb properties = (style as RZa).g();
                if (properties != null && properties.Df1RIr() > 0)
                {
                    properties.w(list.d().ListLevels[level].oa());
                }
            }
        }
    }

    private static void ReadAttributes(X0a reader, string elementName, C0a list)
    {
        V0a xml = reader.nb();
        xml.q();
        while (xml.r())
        {
            // X0a.Ca handles the attributes it recognises. Among the rest, only one specific name
            // raises a major formatting-loss warning, and any others pass without notice.
            if (!X0a.Ca(xml, list) && xml.z() == iEb.i(-612605487))
            {
                reader.la(WarningType.MajorFormattingLoss, false, string.Format(iEb.i(-612600043), elementName));
            }
        }
        if (!VO.d(list.c()) && elementName == iEb.i(-612605635))
        {
            list.e(iEb.i(-613218864));
        }
    }

    private static void ReadLevels(X0a reader, string elementName, C0a list)
    {
        V0a xml = reader.nb();
        xml.q();
        int levelCount = 0;
        // Level 0 starts at 1 before any child is read. A number level later writes its own start
        // value, which is 1 by default.
        list.d().ListLevels[0].StartAt = 1;
        while (xml.d(elementName))
        {
            if (D0a.IsLevelElement(xml.z()))
            {
                D0a.ReadLevel(reader, list);
                levelCount++;
            }
            else
            {
                xml.Lua1RIg();
            }
        }
        // levelCount also counts level elements whose index ReadLevel rejected, so a single such
        // child still triggers o().t(0).
        if (levelCount == 1)
        {
            list.d().o().t(0);
        }
    }

    private static bool IsLevelElement(string name)
    {
        return name == iEb.i(-612605663) || name == iEb.i(-612605685) || name == iEb.i(-612605591) || name == iEb.i(-612605609);
    }

    private static void ReadLevel(X0a reader, C0a list)
    {
        V0a xml = reader.nb();
        // The level attribute is one-based, so a value of 3 selects ListLevels[2]. If ListLevel.X
        // rejects the index, this method reads nothing more of the element.
        int levelIndex = Tf.R(xml.i(iEb.i(-612396156), iEb.i(-612976472))) - 1;
        xml.q();
        if (ListLevel.X(levelIndex))
        {
            ListLevel level = list.d().ListLevels[levelIndex];
            string name = xml.z();
            if (name == iEb.i(-612605663))
            {
                // The first two level kinds share the number reader. The element name is passed on
                // for warnings and for ReadLevelContent's child loop.
                D0a.ReadNumberLevel(reader, list, level, iEb.i(-612605663));
                D0a.ReadLevelContent(reader, list, level, iEb.i(-612605663));
            }
            else if (name == iEb.i(-612605685))
            {
                D0a.ReadNumberLevel(reader, list, level, iEb.i(-612605685));
                D0a.ReadLevelContent(reader, list, level, iEb.i(-612605685));
            }
            else if (name == iEb.i(-612605591))
            {
                D0a.ReadBulletLevel(reader, list, level);
                D0a.ReadLevelContent(reader, list, level, iEb.i(-612605591));
            }
            else if (name == iEb.i(-612605609))
            {
                // Picture bullets walk their own children, so ReadLevelContent is not called for
                // them.
                D0a.ReadPictureBulletLevel(reader, level);
            }
            else
            {
                throw new InvalidOperationException(string.Format(iEb.i(-612605774), xml.z()));
            }
            // The list's own RZa properties, when present, are copied onto the level after any
            // properties read in ReadLevelContent.
            if ((list as RZa).g() != null)
            {
                (list as RZa).g().w(level.oa());
            }
        }
    }

    private static void ReadLevelContent(X0a reader, C0a list, ListLevel level, string elementName)
    {
        V0a xml = reader.nb();
        while (xml.d(elementName))
        {
            string name = xml.z();
            if (name == iEb.i(-612605286))
            {
                A0a.a(reader, level);
            }
            else if (name == iEb.i(-612397209))
            {
                jbb properties = y1a.b(reader, list);
                // Properties are copied onto the level only when Df1RIr() is above zero; otherwise
                // they are dropped.
                if (properties.Df1RIr() > 0)
                {
                    properties.w(level.oa());
                }
            }
            else
            {
                xml.Lua1RIg();
            }
        }
    }

    private static void ReadNumberLevel(X0a reader, C0a list, ListLevel level, string elementName)
    {
        V0a xml = reader.nb();
        // NumberStyle is reset to None and changes only if the attribute converted by C1a.d
        // appears.
        level.NumberStyle = NumberStyle.None;
        string value;
        string suffix = string.Empty;
        string prefix = string.Empty;
        int placeholderCount = 1;
        int startAt = 1;
        while (xml.r())
        {
            value = xml.B();
            string name = xml.z();
            // ReadLevel has already read the index attribute, so it is skipped here.
            if (name == iEb.i(-612396156))
            {
                continue;
            }
            if (name == iEb.i(-612398995))
            {
                level.NumberStyle = C1a.d(value);
            }
            else if (name == iEb.i(-612605718))
            {
                placeholderCount = xml.G();
            }
            else if (name == iEb.i(-612389927))
            {
                // Stores the level's style key in list.f() so that ApplyLevelStyles can resolve it
                // later.
                list.f()[level.D()] = TYa.T(value);
            }
            else if (name == iEb.i(-612605521))
            {
                startAt = xml.G();
            }
            else if (name == iEb.i(-612605816))
            {
                suffix = value;
            }
            else if (name == iEb.i(-612605701))
            {
                prefix = value;
            }
            else if (name == iEb.i(-612399012))
            {
                reader.la(WarningType.MajorFormattingLoss, false, elementName);
            }
            else
            {
                // Attributes that match none of the names above are reported through reader.na
                // together with the element name.
                reader.na(elementName, xml.z());
            }
        }
        level.StartAt = startAt;
        level.NumberFormat = D0a.BuildNumberFormat(prefix, suffix, level.D(), placeholderCount, reader);
    }

    private static void ReadBulletLevel(X0a reader, C0a list, ListLevel level)
    {
        V0a xml = reader.nb();
        level.NumberStyle = NumberStyle.Bullet;
        string bulletText = string.Empty;
        while (xml.r())
        {
            string name = xml.z();
            if (name == iEb.i(-612396156))
            {
                continue;
            }
            if (name == iEb.i(-612389927))
            {
                list.f()[level.D()] = TYa.T(xml.B());
            }
            else if (name == iEb.i(-612605743))
            {
                bulletText = xml.B();
            }
            else if (name == iEb.i(-612605701) || name == iEb.i(-612605816) || name == iEb.i(-612605757))
            {
                // These three attributes are not applied to bullet levels and only raise a major
                // formatting-loss warning.
                reader.la(WarningType.MajorFormattingLoss, false, iEb.i(-612605908));
            }
            else
            {
                reader.na(iEb.i(-612605591), xml.z());
            }
        }
        level.NumberFormat = bulletText;
    }

    private static void ReadPictureBulletLevel(X0a reader, ListLevel level)
    {
        V0a xml = reader.nb();
        level.NumberStyle = NumberStyle.Bullet;
        ZenbeMex.Drawing.Shape picture = new ZenbeMex.Drawing.Shape(reader.lb(), ShapeType.Image);
        picture.SetShapeAttr(4097, WrapType.Inline);
        HZa.b(reader, picture, iEb.i(-612605609));
        // The format is a single fixed character, and J attaches the picture to the level once it
        // is registered in the document's Lists.
        level.NumberFormat = new string('\uf0b7', 1);
        level.J(reader.lb().Lists.Q(picture));
        while (xml.d(iEb.i(-612605609)))
        {
            string name = xml.z();
            if (name == iEb.i(-612605286))
            {
                A0a.a(reader, level);
            }
            else if (name == iEb.i(-612396275))
            {
                // This child is not read; it only raises a major formatting-loss warning with the
                // flag set to true.
                reader.la(WarningType.MajorFormattingLoss, true, iEb.i(-612605951));
            }
            else
            {
                xml.Lua1RIg();
            }
        }
    }

    private static string BuildNumberFormat(string prefix, string suffix, int levelIndex, int placeholderCount, X0a reader)
    {
        string format = string.Empty;
        format += prefix;
        // Placeholders are the characters with codes from max(0, levelIndex + 1 -
        // placeholderCount) up to levelIndex, joined by a fixed separator. For levelIndex 2 and
        // count 2 the format is prefix, char 1, separator, char 2, suffix. A count of 5 starts at
        // char 0, and a count of 0 or less adds no placeholders.
        for (int placeholder = Math.Max(0, levelIndex + 1 - placeholderCount); placeholder <= levelIndex; placeholder++)
        {
            format += ((char)placeholder).ToString();
            if (placeholder != levelIndex)
            {
                format += iEb.i(-612993994);
            }
        }
        format += suffix;
        // Formats longer than 31 characters are cut to 31 with a minor formatting-loss warning,
        // which can drop the suffix.
        if (format.Length > 31)
        {
            reader.ma(WarningType.MinorFormattingLoss, iEb.i(-612605853));
            format = format.Remove(31);
        }
        return format;
    }
}
