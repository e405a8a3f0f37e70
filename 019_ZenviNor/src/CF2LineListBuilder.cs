/*
 * Produces one text line for each distinct line type found among the linear elements of a CF2
 * image's main part and all its subs, pairing a colour name with a label for that type. Elements
 * are gathered first, LineTypeCollector reduces them to a set of types, and only types with an
 * entry in the image's LineColors yield a line; the rest are dropped without notice. FindColorName
 * turns the stored red, green and blue into a named colour when one matches.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZenviNor.FileFormats.CF2;

internal sealed class CF2LineListBuilder : TextLayoutBase
{
    public override List<string> SplitLines(CF2Image image)
    {
        List<CF2DrawnElement> drawnElements = new List<CF2DrawnElement>();
        List<CF2DrawnElement> drawnElements2 = drawnElements;
        // Only CF2LinearElement instances are kept, which RecordLineType relies on when it casts
        // each element.
        drawnElements2.AddRange(image.Main.Elements.FindAll((CF2DrawnElement element) => element is CF2LinearElement));
        foreach (CF2Sub cf2Sub in image.Subs.Values)
        {
            drawnElements.AddRange(cf2Sub.Elements.FindAll((CF2DrawnElement element) => element is CF2LinearElement));
        }
        CF2LineListBuilder.LineTypeCollector collector = new CF2LineListBuilder.LineTypeCollector();
        collector.seenLineTypes = new Dictionary<CF2LineTypes, bool>();
        // Repeated line types are recorded once, so an image with forty cutting lines still yields
        // one entry for cutting.
        drawnElements.ForEach(new Action<CF2DrawnElement>(collector.RecordLineType));
        List<string> list = new List<string>();
        foreach (CF2LineTypes cf2LineTypes in collector.seenLineTypes.Keys)
        {
            ArgbColor3 color;
            bool flag = image.LineColors.TryGetValue(cf2LineTypes, out color);
            // A line type with no colour in LineColors is skipped, so the result can hold fewer
            // lines than there are types.
            if (flag)
            {
                string item = string.Empty;
                string arg = FindColorName(color.Red2(), color.Green2(), color.Blue2());
                switch (cf2LineTypes)
                {
                    case CF2LineTypes.AlignmentMark:
                        item = ResourceStrings2.GetString(-923314931);
                        break;
                    case CF2LineTypes.Cutting:
                        item = ResourceStrings2.GetString(-923314462);
                        break;
                    case CF2LineTypes.Scoring:
                        item = ResourceStrings2.GetString(-923314433);
                        break;
                    case CF2LineTypes.PunchingRuler:
                        item = ResourceStrings2.GetString(-923314484);
                        break;
                    case CF2LineTypes.CombinedCuttingStrip:
                        item = ResourceStrings2.GetString(-923314521);
                        break;
                    case CF2LineTypes.InstructionsUseCSElements:
                        item = ResourceStrings2.GetString(-923314502);
                        break;
                    case CF2LineTypes.CornerPunchingKnife:
                        item = ResourceStrings2.GetString(-923314574);
                        break;
                    case CF2LineTypes.PunchingKnife:
                        item = ResourceStrings2.GetString(-923314602);
                        break;
                    case CF2LineTypes.AppliedButNotBurned:
                        item = ResourceStrings2.GetString(-923314655);
                        break;
                    case CF2LineTypes.BurnedButNotCarryRulers:
                        item = ResourceStrings2.GetString(-923314660);
                        break;
                    case CF2LineTypes.WavyKnifeWithSymmetricWave:
                        item = ResourceStrings2.GetString(-923314211);
                        break;
                    case CF2LineTypes.Dimensions:
                        item = ResourceStrings2.GetString(-923314248);
                        break;
                    case CF2LineTypes.Perforator:
                        item = ResourceStrings2.GetString(-923314286);
                        break;
                    // Every type not listed above gets the same fallback label rather than being
                    // skipped.
                    default:
                        item = ResourceStrings2.GetString(-923314320);
                        break;
                }
                // The format string receives the colour name as its first argument and the type
                // label as its second.
                list.Add(string.Format(ResourceStrings2.GetString(-923314346), arg, item));
            }
        }
        return list;
    }

    /// <summary>
    /// Scans the public static properties of Color2 and returns the name of the first known colour
    /// whose red, green and blue equal the inputs; alpha plays no part. If none matches, the name
    /// comes from a colour built with Color2.FromRgb from the same three values.
    /// </summary>
    private static string FindColorName(int red, int green, int blue)
    {
        foreach (PropertyInfo propertyInfo in typeof(Color2).GetProperties(BindingFlags.Static | BindingFlags.Public))
        {
            object value = propertyInfo.GetValue(null, null);
            // Properties of other types are skipped, so only Color2 values take part in the match.
            bool flag = value is Color2;
            if (flag)
            {
                Color2 color = (Color2)value;
                bool flag2 = color.IsKnownColor() && color.GetR() == red && color.GetG() == green && color.GetB() == blue;
                if (flag2)
                {
                    return color.GetName();
                }
            }
        }
        return Color2.FromRgb(red, green, blue).GetName();
    }

    /// <summary>
    /// Gathers distinct line types; the dictionary serves as a set, and the stored true value is
    /// never read.
    /// </summary>
    private sealed class LineTypeCollector
    {
        public Dictionary<CF2LineTypes, bool> seenLineTypes;

        internal void RecordLineType(CF2DrawnElement element)
        {
            CF2LineTypes lineType = ((CF2LinearElement)element).LineType;
            bool flag = !this.seenLineTypes.ContainsKey(lineType);
            if (flag)
            {
                this.seenLineTypes.Add(lineType, true);
            }
        }
    }
}
