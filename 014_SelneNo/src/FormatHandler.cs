/*
 * Turns a node name, optionally paired with a value code, into one of many concrete FormatHandler
 * subclasses, and gives every node an identifier built from that name and code. The two Create
 * overloads compare a lowercased copy of the name against fixed table strings and return null when
 * nothing matches, so callers must check the result. The one-argument overload knows only four
 * names and builds nodes without a value code. The two-argument overload first narrows by name
 * length and one character before the full comparison. GetId later reads the name and code that
 * the constructors stored.
 */
using System.Text;

internal abstract class FormatHandler : ChainableNodeBase
{
    /// <summary>
    /// Holds the name exactly as passed in, not lowercased; GetId writes it between the
    /// parentheses.
    /// </summary>
    private string nodeName;
    /// <summary>
    /// Stays null when the name-only constructor is used, which is why GetId tests it before
    /// serializing.
    /// </summary>
    private ValueCodeBase valueCode;

    protected FormatHandler(string name)
    {
        nodeName = name;
    }

    /// <summary>
    /// Chains to the name-only constructor so nodeName is set before the code is stored.
    /// </summary>
    protected FormatHandler(string name, ValueCodeBase code) : this(name)
    {
        valueCode = code;
    }

    /// <exclude/>
    /// <summary>Return a node for given string</summary>
    /// <param name="nodeStr">string to convert to node</param>
    /// <returns>resulted node or null if conversion is failed</returns>
    public static FormatHandler Create(string nodeStr)
    {
        // Only the lowercased copy is compared; each created node receives the unlowered nodeStr,
        // so its original casing is kept.
        string temp = nodeStr.ToLower();
        // The four names accepted here also appear in the two-argument overload, where the same
        // node types are built with a value code; any other name returns null.
        if (temp == StringTable.GetString(1522937477))
            return new ThresholdFilter(nodeStr);
        if (temp == StringTable.GetString(1522948657))
            return new ChildCountFilter(nodeStr);
        if (temp == StringTable.GetString(1522948643))
            return new SizeFilterRule(nodeStr);
        if (temp == StringTable.GetString(1522926161))
            return new GridFeature(nodeStr);
        return null;
    }

    /// <exclude/>
    /// <summary>Return a node for given string</summary>
    /// <param name="nodeStr">string to convert to node</param>
    /// <param name="nodeType">value of the node</param>
    /// <returns>resulted node or null if conversion is failed</returns>
    public static FormatHandler Create(string nodeStr, ValueCodeBase nodeType)
    {
        string temp = nodeStr.ToLower();
        // The length and then a single character pick a small bucket of candidates, but the full
        // string equality decides the match. For example, a 9-character name whose second
        // character is 'a' is compared with two table strings and yields a MaxWidthFeature or a
        // MaximumConstraint; if neither equals it, it falls through to null.
        switch (temp.Length)
        {
            case 5:
                // Lengths 5, 11, 12 and 4 branch on the first character, while lengths 9, 10, 14,
                // 16 and 17 branch on the second. The length is already known at this point, so
                // indexing temp[0] or temp[1] cannot go out of range.
                switch (temp[0])
                {
                    case 'c':
                        if (temp == StringTable.GetString(1522937477))
                            return new ThresholdFilter(nodeStr, nodeType);
                        break;
                    case 'w':
                        if (temp == StringTable.GetString(1522934845))
                            return new WidthMatchFilter(nodeStr, nodeType);
                        break;
                }
                break;
            case 9:
                // Indexing the second character is safe here because the name is exactly 9
                // characters long.
                switch (temp[1])
                {
                    case 'a':
                        if (temp == StringTable.GetString(1522936660))
                            return new MaxWidthFeature(nodeStr, nodeType);
                        if (temp == StringTable.GetString(1522948610))
                            return new MaximumConstraint(nodeStr, nodeType);
                        break;
                    case 'i':
                        if (temp == StringTable.GetString(1522936631))
                            return new RuleWidthFit(nodeStr, nodeType);
                        if (temp == StringTable.GetString(1522948626))
                            return new MinimumSizeFilter(nodeStr, nodeType);
                        break;
                }
                break;
            case 10:
                switch (temp[1])
                {
                    case 'a':
                        if (temp == StringTable.GetString(1522939964))
                            return new WidthFitFilter(nodeStr, nodeType);
                        break;
                    case 'e':
                        if (temp == StringTable.GetString(1522948850))
                            return new FloatMatchFilter(nodeStr, nodeType);
                        break;
                    case 'i':
                        if (temp == StringTable.GetString(1522936644))
                            return new MinWidthConstraint(nodeStr, nodeType);
                        break;
                    case 'o':
                        if (temp == StringTable.GetString(1522948643))
                            return new SizeFilterRule(nodeStr, nodeType);
                        break;
                }
                break;
            case 12:
                switch (temp[0])
                {
                    case 'a':
                        if (temp == StringTable.GetString(1522948830))
                            return new AspectRatioFilter(nodeStr, nodeType);
                        break;
                    case 'd':
                        if (temp == StringTable.GetString(1522948845))
                            return new FilterByWidth(nodeStr, nodeType);
                        break;
                }
                break;
            case 16:
                switch (temp[1])
                {
                    case 'a':
                        if (temp == StringTable.GetString(1522948768))
                            return new WidthFitCheck(nodeStr, nodeType);
                        break;
                    case 'i':
                        if (temp == StringTable.GetString(1522948811))
                            return new MinWidthFeature(nodeStr, nodeType);
                        break;
                }
                break;
            case 17:
                switch (temp[1])
                {
                    case 'a':
                        if (temp == StringTable.GetString(1522947437))
                            return new MinimumWidthCondition(nodeStr, nodeType);
                        break;
                    case 'i':
                        if (temp == StringTable.GetString(1522947445))
                            return new WidthLimitFilter(nodeStr, nodeType);
                        break;
                }
                break;
            case 11:
                switch (temp[0])
                {
                    case 'c':
                        if (temp == StringTable.GetString(1522948657))
                            return new ChildCountFilter(nodeStr, nodeType);
                        break;
                    case 'o':
                        if (temp == StringTable.GetString(1522947397))
                            return new PageOrientationFilter(nodeStr, nodeType);
                        break;
                }
                break;
            case 14:
                switch (temp[1])
                {
                    case 'a':
                        if (temp == StringTable.GetString(1522947332))
                            return new MaxResolutionFeature(nodeStr, nodeType);
                        break;
                    case 'i':
                        if (temp == StringTable.GetString(1522947369))
                            return new MinimumSizeRule(nodeStr, nodeType);
                        break;
                }
                break;
            case 4:
                switch (temp[0])
                {
                    case 'g':
                        if (temp == StringTable.GetString(1522926161))
                            return new GridFeature(nodeStr, nodeType);
                        break;
                    case 's':
                        if (temp == StringTable.GetString(1522947571))
                            return new ScanMatcher(nodeStr, nodeType);
                        break;
                }
                break;
            case 6:
                // Lengths 6, 13 and 19 have only one candidate each, so they skip the character
                // test and compare directly.
                if (temp == StringTable.GetString(1522935915))
                    return new WidthMatchRule(nodeStr, nodeType);
                break;
            case 13:
                if (temp == StringTable.GetString(1522948761))
                    return new SameWidthRule(nodeStr, nodeType);
                break;
            case 19:
                if (temp == StringTable.GetString(1522947383))
                    return new AspectRatioRule(nodeStr, nodeType);
                break;
            // Any length not listed, and any bucket whose comparisons all fail, ends at the null
            // return below.
            default:
                break;
        }
        return null;
    }

    /// <summary>
    /// Builds "(" + name + optional value code + ")". Without a code, a node named x gives "(x)".
    /// With a code, the serialized code is formatted through a table format string and inserted
    /// between the name and the closing parenthesis.
    /// </summary>
    public override string GetId()
    {
        StringBuilder message = new StringBuilder();
        message.Append('(');
        message.Append(nodeName);
        if (valueCode != null)
        {
            message.AppendFormat(StringTable.GetString(1522947556), valueCode.Serialize());
        }
        message.Append(')');
        return message.ToString();
    }
}
