/*
 * Imports a list definition from a token stream. ImportList creates the list, reads its own
 * attributes, then its level elements, then merges paragraph formatting from each level's style,
 * and finally registers the list with the context. Each level element is sent by name to a
 * numbered, bullet or picture-bullet reader. The numbered reader turns its prefix, suffix and
 * level count into a number format whose inserted characters have level indices as codes. All
 * readers share the single reader from context.czja(), so each one continues where the previous
 * one stopped.
 */
using System;
using System.Windows;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
namespace ZenbeMex
{
    internal static class ListNumberingImporter
    {
        #region Word 95
        /// <summary>
        /// Reads a list definition with all its levels and registers it.
        /// </summary>
        /// <param name="context">Import context to read the list from.</param>
        /// <param name="elementName">List name.</param>
        /// <param name="flag">Flag passed on when the list is registered.</param>
        /// <returns>A new list object.</returns>
        internal static rzv ImportList(ImportContext context, string elementName, bool flag)
        {
            ListInfo list = new ListInfo();

            // The new list gets the definition returned for the multi-level kind; ReadLevels may
            // later switch it to single-level.
            list.dvth(context.cziy().Lists.fgkh(ngj.MultiLevel));

            ListNumberingImporter.ReadListProperties(context, elementName, list);
            ListNumberingImporter.ReadLevels(context, elementName, list);
            // Level styles come last because they are looked up by the per-level names that the
            // level readers store in list.dvti().
            ListNumberingImporter.ApplyLevelStyles(context, list);

            context.czjb().eyog(list, context.cziw(), flag);

            return list;
        }

        /// <summary>
        /// Merges the paragraph properties of the level styles into the specified list.
        /// </summary>
        private static void ApplyLevelStyles(ImportContext context, ListInfo list)
        {
            // All nine levels are walked, however many level elements were read. A level is left
            // unchanged when it has no matching style, when the style has no format, or when the
            // format's bedi() is zero.
            for (int i = 0; i < 9; i++)
            {
                StyleReference style = context.czjb().eyog(list.dvti()[i], (string)null, context.cziw()) as StyleReference;
                if (style != null)
                {
                    RunFormat format = style.bmnk();
                    if (format != null && format.bedi() > 0)
                    {
                        format.eeky((AttributeContainer)list.dvth().ListLevels[i].fgnw());
                    }
                }
            }
        }

        private static void ReadListProperties(ImportContext context, string elementName, ListInfo list)
        {
            TokenReader3 reader = context.czja();
            reader.aava();
            // Each attribute is first offered to ImportContext.czir. Only an attribute it does not
            // take that also has one particular name raises a major-formatting-loss warning naming
            // the element; other unhandled attributes are dropped.
            while (reader.aavb())
            {
                if (!ImportContext.czir(reader, list) && reader.aavj() == StringTable.cgza(1247344941))
                {
                    context.czir(WarningType.MajorFormattingLoss, false, string.Format(StringTable.cgza(1247745967), elementName));
                }
            }

            // A list read from one particular element name that still has no dvuv() value after
            // the attributes gets a fixed default.
            if (!TextUtilities.HasContent(list.dvuv()) && elementName == StringTable.cgza(1247344905))
            {
                list.dvuv(StringTable.cgza(1246831925));
            }
        }

        private static void ReadLevels(ImportContext context, string elementName, ListInfo list)
        {
            TokenReader3 reader = context.czja();
            reader.aava();
            int loc = 0;

            // Level 0 is set to start at 1 up front, so it still counts from 1 when its element
            // never sets a start, as with a bullet level.
            list.dvth().ListLevels[0].StartAt = 1;

            // Only the four level element names are read as levels and counted; every other child
            // is skipped with aauy().
            while (reader.aaux(elementName))
            {
                if (IsLevelElement(reader.aavj()))
                {
                    ReadLevel(context, list);
                    ++loc;
                }
                else
                {
                    reader.aauy();
                }
            }

            // Exactly one level element switches the definition to single-level; zero or several
            // keep it multi-level.
            if (loc == 1)
            {
                list.dvth().fgjt().euww(ngj.SingleLevel);
            }
        }

        private static bool IsLevelElement(string name)
        {
            return (name == StringTable.cgza(1247344893) || name == StringTable.cgza(1247344859) || name == StringTable.cgza(1247344837) || name == StringTable.cgza(1247344807));
        }

        private static void ReadLevel(ImportContext context, ListInfo list)
        {
            TokenReader3 reader = context.czja();

            // The level attribute is converted by DateFormatter2.dwod and made zero-based, so a
            // value of 1 addresses ListLevels[0]. An index that ListLevel.fgns rejects leaves the
            // list untouched.
            int level = DateFormatter2.dwod(reader.aaux(StringTable.cgza(1247571712), StringTable.cgza(1247029289))) - 1;
            reader.aava();

            if (ListLevel.fgns(level))
            {
                ListLevel listLevel = list.dvth().ListLevels[level];

                string name = reader.aavj();
                if (name == StringTable.cgza(1247344893))
                {
                    ReadNumberedLevel(context, list, listLevel, StringTable.cgza(1247344893));
                    ReadLevelChildren(context, list, listLevel, StringTable.cgza(1247344893));
                }
                else if (name == StringTable.cgza(1247344859))
                {
                    ReadNumberedLevel(context, list, listLevel, StringTable.cgza(1247344859));
                    ReadLevelChildren(context, list, listLevel, StringTable.cgza(1247344859));
                }
                else if (name == StringTable.cgza(1247344837))
                {
                    ReadBulletLevel(context, list, listLevel);
                    ReadLevelChildren(context, list, listLevel, StringTable.cgza(1247344837));
                }
                else if (name == StringTable.cgza(1247344807))
                {
                    ReadPictureBulletLevel(context, listLevel, list);
                }
                else
                {
                    throw new InvalidOperationException(string.Format(StringTable.cgza(1247344770), reader.aavj()));
                }

                // The list's own run format, when there is one, is merged into the level after the
                // level's own content has been read.
                if (list.bmnk() != null)
                {
                    list.bmnk().eeky((AttributeContainer)listLevel.fgnw());
                }
            }
        }

        private static void ReadLevelChildren(ImportContext context, ListInfo list, ListLevel listLevel, string elementName)
        {
            TokenReader3 reader = context.czja();

            // One child name is handed to krt.cksd. Another yields a run format that is merged
            // into the level only when its bedi() is positive. Anything else is skipped.
            while (reader.aaux(elementName))
            {
                string name = reader.aavj();
                if (name == StringTable.cgza(1247345258))
                {
                    krt.cksd(context, listLevel, list);
                }
                else if (name == StringTable.cgza(1247746120))
                {
                    RunFormat format = iig.byxd(context, list);
                    if (format.bedi() > 0)
                    {
                        format.eeky((AttributeContainer)listLevel.fgnw());
                    }
                }
                else
                {
                    reader.aauy();
                }
            }
        }

        private static void ReadNumberedLevel(ImportContext context, ListInfo list, ListLevel listLevel, string elementName)
        {
            string name;
            TokenReader3 reader = context.czja();

            // NumberStyle is reset first, so a level without a style attribute stays at None.
            listLevel.NumberStyle = NumberStyle.None;

            string value;
            string prev = string.Empty;
            string next = string.Empty;
            // Defaults for missing attributes: one level code, a start of 1, and empty prefix and
            // suffix texts.
            int kind = 1;
            int startAt = 1;
            while (reader.aavb())
            {
                value = reader.aavm();
                name = reader.aavj();
                if (name == StringTable.cgza(1247571712))
                {
                    // The attribute that ReadLevel already read as the level number is skipped
                    // here.
                    continue;
                }

                if (name == StringTable.cgza(1247744135))
                {
                    listLevel.NumberStyle = nzq.dazt(value);
                }
                else if (name == StringTable.cgza(1247344698))
                {
                    kind = reader.aavn();
                }
                else if (name == StringTable.cgza(1247753090))
                {
                    // The per-level name is stored at this level's index in list.dvti(), where
                    // ApplyLevelStyles looks it up.
                    list.dvti()[listLevel.fgnm()] = FieldHelper.agsw(value);
                }
                else if (name == StringTable.cgza(1247345023))
                {
                    startAt = reader.aavn();
                }
                else if (name == StringTable.cgza(1247344740))
                {
                    prev = value;
                }
                else if (name == StringTable.cgza(1247344715))
                {
                    next = value;
                }
                else if (name == StringTable.cgza(1247744118))
                {
                    // This attribute is not imported and only raises a warning. Unrecognised
                    // attributes are reported through context.czir with the element and attribute
                    // names.
                    context.czir(WarningType.MajorFormattingLoss, false, elementName);
                }
                else
                {
                    context.czir(elementName, reader.aavj());
                }
            }

            listLevel.StartAt = startAt;
            // The text kept in next becomes the prefix and the text kept in prev becomes the
            // suffix of the built format.
            listLevel.NumberFormat = ListNumberingImporter.BuildNumberFormat(
                next,
                prev,
                listLevel.fgnm(),
                kind,
                context);
        }

        private static void ReadBulletLevel(ImportContext context, ListInfo list, ListLevel listLevel)
        {
            TokenReader3 reader = context.czja();
            // A bullet level keeps only one text attribute as its number format, and that format
            // is empty when the attribute is absent.
            listLevel.NumberStyle = NumberStyle.Bullet;
            string prev = string.Empty;
            while (reader.aavb())
            {
                string name = reader.aavj();
                if (name == StringTable.cgza(1247571712))
                {
                    continue;
                }

                if (name == StringTable.cgza(1247753090))
                {
                    list.dvti()[listLevel.fgnm()] = FieldHelper.agsw(reader.aavm());
                }
                else if (name == StringTable.cgza(1247344685))
                {
                    prev = reader.aavm();
                }
                else if (name == StringTable.cgza(1247344715) || name == StringTable.cgza(1247344740) || name == StringTable.cgza(1247344659))
                {
                    context.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247346680));
                }
                else
                {
                    context.czir(StringTable.cgza(1247344837), reader.aavj());
                }
            }

            listLevel.NumberFormat = prev;
        }

        private static void ReadPictureBulletLevel(ImportContext context, ListLevel listLevel, ListInfo list)
        {
            var reader = context.czja();

            listLevel.NumberStyle = NumberStyle.Bullet;

            // The picture is read into a new inline image shape. The shape is registered with the
            // document's lists and the result is stored through listLevel.fgnm. The level's text
            // format is fixed to one character.
            var shape = new Shape(context.cziy(), ShapeType.Image);
            shape.feri(4097, WrapType.Inline);

            qbs.dnxo(context, shape, StringTable.cgza(1247344807));

            listLevel.NumberFormat = new string('\uF0B7', 1);
            listLevel.fgnm(context.cziy().Lists.fgkh(shape));

            // Inside the picture-bullet element, one child goes to krt.cksd, another only raises a
            // major-formatting-loss warning, and the rest are skipped.
            while (reader.aaux(StringTable.cgza(1247344807)))
            {
                string name = reader.aavj();
                if (name == StringTable.cgza(1247345258))
                {
                    krt.cksd(context, listLevel, list);
                }
                else if (name == StringTable.cgza(1247750984))
                {
                    context.czir(WarningType.MajorFormattingLoss, true, StringTable.cgza(1247346653));
                }
                else
                {
                    reader.aauy();
                }
            }
        }

        /// <summary>
        /// Writes the prefix, then the characters with codes level+1-count (at least 0) to level
        /// with a separator between them, then the suffix. Level 2 with count 2 gives the prefix,
        /// U+0001, the separator, U+0002 and the suffix.
        /// </summary>
        private static string BuildNumberFormat(string prefix, string suffix, int level, int count, ImportContext context)
        {
            string result = string.Empty;
            result += prefix;
            // The first code is clamped at 0, so level 1 with count 5 writes only codes 0 and 1. A
            // count of 0 or less writes no codes and leaves just the prefix and suffix.
            for (int code = System.Math.Max(0, level + 1 - count); code <= level; code++)
            {
                result += ((char)code).ToString();
                if (code != level)
                {
                    result += StringTable.cgza(1247084107);
                }
            }

            result += suffix;

            // Results longer than 31 characters are cut to their first 31 with a
            // minor-formatting-loss warning. A 35-character result loses its last 4 characters,
            // which can include part of the suffix.
            if (result.Length > 31)
            {
                context.czir(WarningType.MinorFormattingLoss, StringTable.cgza(1247346611));
                result = result.Remove(31);
            }

            return result;
        }
        #endregion
    }
}
