/// <summary>
/// Parses a text into a ShapeGroup by running a chain of resolvers over a TextScanner. GetSegment
/// starts with an EntityFactory7 as the current tool and calls Resolve until the current tool
/// reports that it is resolved. The loop reads GetCurrentTool again on every pass, so a resolver
/// may swap in another tool. Each Resolve call receives this parser and can use GetLabel and
/// GetValues to consume text. The scanner and the group are passed by reference, so progress
/// carries from one call to the next.
/// </summary>
internal sealed class PointTextParser : IToolCursor
{
    private global::IPathResolver currentTool;

    private global::ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint position;

    [global::System.Runtime.CompilerServices.SpecialName]
    public global::IPathResolver GetCurrentTool()
    {
        return currentTool;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetCurrentTool(global::IPathResolver value)
    {
        currentTool = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public global::ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint GetPosition()
    {
        return position;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetPosition(global::ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint value)
    {
        position = value;
    }

    public ShapeGroup GetSegment(global::TextSetter source)
    {
        ShapeGroup group = new ShapeGroup();
        SetCurrentTool(new EntityFactory7());
        TextScanner dval = new TextScanner(source.GetText());
        try
        {
            while (!GetCurrentTool().IsResolved())
            {
                GetCurrentTool().Resolve(this, ref dval, ref group);
            }
        }
        catch (global::System.Exception)
        {
            throw;
        }

        return group;
    }

    public string GetLabel(ref TextScanner scanner)
    {
        // At the end of the text, the label is an empty string.
        if (TextScanner.IsEndOf(scanner))
        {
            return string.Empty;
        }

        SkipSpaces(ref scanner);
        // After skipping spaces, the label is a single character; for example, "  M 1,2" yields
        // "M".
        return scanner.Read(1);
    }

    public double[] GetValues(ref TextScanner scanner, int count)
    {
        global::System.Collections.Generic.List<double> list = new global::System.Collections.Generic.List<double>();
        if (TextScanner.IsEndOf(scanner))
        {
            return list.ToArray();
        }

        // Exactly count reads are attempted. Values that fail to parse are dropped, so the result
        // may be shorter than count.
        for (int i = 0; i < count; i++)
        {
            double num = ReadNumber(ref scanner);
            if (!double.IsNaN(num))
            {
                list.Add(num);
            }
        }

        return list.ToArray();
    }

    private void SkipSpaces(ref TextScanner scanner)
    {
        scanner.SkipChars(new char[1] { ' ' });
    }

    private void SkipSeparators(ref TextScanner scanner)
    {
        scanner.SkipChars(new char[2] { ' ', ',' });
    }

    private double ReadNumber(ref TextScanner scanner)
    {
        if (TextScanner.IsEndOf(scanner))
        {
            // NaN means no number was read, and GetValues filters it out.
            return double.NaN;
        }

        SkipSeparators(ref scanner);
        global::System.Text.RegularExpressions.Regex regex = new global::System.Text.RegularExpressions.Regex(global::ResourceStrings2.GetString(-923394326));
        if (scanner.TryMatch(regex, out global::System.Text.RegularExpressions.Match match))
        {
            string value = match.Value;
            // Parsing uses the invariant culture, so '.' is the decimal separator. The scanner
            // advances past the match only when parsing succeeds; for example, "1.5,2" returns 1.5
            // and skips 3 characters.
            if (double.TryParse(value, global::System.Globalization.NumberStyles.Any, (global::System.IFormatProvider)global::System.Globalization.CultureInfo.InvariantCulture, out double result))
            {
                scanner.Skip(value.Length);
                return result;
            }
        }

        return double.NaN;
    }
}
