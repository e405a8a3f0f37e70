/// <summary>
/// Maps document values to output strings through lookups on YFP.O. There is a four-part summary of
/// a ue, names for paragraph and table alignment, a length with its unit, and a string per list
/// numbering style. Two further methods test a URL through MN.B3. All methods are stateless, and
/// each one falls back to a fixed string, or to an empty string for list styles, for values it does
/// not map.
/// </summary>
internal static class lCa
{
    internal static string d(ue info)
    {
        return string.Format(YFP.O(-746188265), info.oK(), info.JK(), info.GK(), info.ZK());
    }
    /// <summary>
    /// Justify and Distributed share one string, and any other value falls back to the string for
    /// Left.
    /// </summary>
    internal static string v(ZenbeMex.ParagraphAlignment alignment)
    {
        switch (alignment)
        {
            case ZenbeMex.ParagraphAlignment.Left:
                return YFP.O(-745640171);
            case ZenbeMex.ParagraphAlignment.Right:
                return YFP.O(-745640159);
            case ZenbeMex.ParagraphAlignment.Center:
                return YFP.O(-745952361);
            case ZenbeMex.ParagraphAlignment.Justify:
            case ZenbeMex.ParagraphAlignment.Distributed:
                return YFP.O(-745640787);
            default:
                return YFP.O(-745640171);
        }
    }
    /// <summary>
    /// Uses the same strings as v for Left, Right and Center, so paragraph and table alignment
    /// produce matching output; other values fall back to the Left string.
    /// </summary>
    internal static string c(ZenbeMex.Tables.TableAlignment alignment)
    {
        switch (alignment)
        {
            case ZenbeMex.Tables.TableAlignment.Left:
                return YFP.O(-745640171);
            case ZenbeMex.Tables.TableAlignment.Right:
                return YFP.O(-745640159);
            case ZenbeMex.Tables.TableAlignment.Center:
                return YFP.O(-745952361);
            default:
                return YFP.O(-745640171);
        }
    }
    internal static string t(double value, string unit)
    {
        // Values that are not positive are clamped to zero before bu.Q3 formats them: -2.5 becomes
        // 0, and NaN also becomes 0 because NaN > 0 is false.
        return string.Format(YFP.O(-745843447), bu.Q3(value > 0 ? value : 0), unit);
    }
    /// <summary>
    /// The three Arabic styles share one string. Bullets are chosen by comparing NumberFormat
    /// against three known strings, and an unknown bullet format falls back to the first bullet
    /// string. Styles not listed return string.Empty.
    /// </summary>
    internal static string n(ZenbeMex.Lists.ListLevel level)
    {
        switch (level.NumberStyle)
        {
            case ZenbeMex.NumberStyle.Arabic:
            case ZenbeMex.NumberStyle.Arabic1:
            case ZenbeMex.NumberStyle.Arabic2:
                return YFP.O(-746187785);
            case ZenbeMex.NumberStyle.None:
                return YFP.O(-745915127);
            case ZenbeMex.NumberStyle.Bullet:
                string format = level.NumberFormat;
                if (format == YFP.O(-745686031))
                {
                    return YFP.O(-746187803);
                }
                if (format == YFP.O(-745837266))
                {
                    return YFP.O(-746187800);
                }
                if (format == YFP.O(-745686490))
                {
                    return YFP.O(-745951509);
                }
                return YFP.O(-746187803);
            case ZenbeMex.NumberStyle.LowercaseRoman:
                return YFP.O(-746187811);
            case ZenbeMex.NumberStyle.UppercaseRoman:
                return YFP.O(-746187826);
            case ZenbeMex.NumberStyle.LowercaseLetter:
                return YFP.O(-746187841);
            case ZenbeMex.NumberStyle.UppercaseLetter:
                return YFP.O(-746187864);
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// Tests the URL against a single pattern through MN.B3.
    /// </summary>
    internal static bool B(string url)
    {
        return MN.B3(url, YFP.O(-745881816));
    }
    internal static bool b(string url)
    {
        // True when any of the three patterns matches; || stops at the first match.
        return MN.B3(url, YFP.O(-746486475)) || MN.B3(url, YFP.O(-746003473)) || MN.B3(url, YFP.O(-745953990));
    }
}
