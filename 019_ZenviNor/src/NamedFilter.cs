using System;
using System.Linq;
using System.Text;

sealed class NamedFilter : FormatMatcher
{
    string m_tagName;

    /// <summary>
    /// Initializes a new instance of the <see cref="NamedFilter" /> class.
    /// </summary>
    /// <param name="token">The token.</param>
    /// <exception cref="SvgException">Thrown when the token is not a supported name.</exception>
    public NamedFilter(string token)
        : base(ResourceStrings2.GetString(-923506629))
    {
        if (ResourceStrings2.GetString(-923523329) != token
            && ResourceStrings2.GetString(-923523387) != token
            && ResourceStrings2.GetString(-923524676) != token)
        {
            throw new SvgException(token);
        }

        m_tagName = token;
    }

    /// <summary>
    /// Matches the specified node and style string.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="style">The style string.</param>
    /// <returns><c>true</c> if the node matches.</returns>
    public override bool Matches(IDrawingDocument node, string style)
    {
        string styleTagName = GetTagName(node);
        if (styleTagName.Equals(m_tagName))
        {
            return true;
        }
        // A node with the fallback name also matches a filter built with the first accepted name.
        if (styleTagName.Equals(ResourceStrings2.GetString(-923524676)) && m_tagName.Equals(ResourceStrings2.GetString(-923523329)))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Gets the name of the tag.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns>The tag name.</returns>
    private static string GetTagName(IDrawingDocument node)
    {
        if (node.Contains(ResourceStrings2.GetString(-923301050)))
        {
            string type = node.GetValue(ResourceStrings2.GetString(-923301050));
            // A present value is returned only when it is one of the three supported names;
            // otherwise the parent or fallback name is used.
            if (ResourceStrings2.GetString(-923523329) == type
                || ResourceStrings2.GetString(-923523387) == type
                || ResourceStrings2.GetString(-923524676) == type)
            {
                return type;
            }
        }

        // Without its own value, the name is taken from the nearest parent that is an element; the
        // fallback name is used when no such parent exists.
        if ((node.GetParent() != null) && (node.GetParent().GetStyle() == NodeKind.Element))
        {
            return GetTagName(node.GetParent() as IDrawingDocument);
        }

        return ResourceStrings2.GetString(-923524676);
    }

    /// <summary>
    /// Gets a short string describing this token.
    /// </summary>
    public override string GetPattern()
    {
        return string.Format(ResourceStrings2.GetString(-923506608), ResourceStrings2.GetString(-923506629), m_tagName);
    }
}
