using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Base for token filters. Derived classes implement ExpandTokens; the helpers here return null on
/// failure unless error flags demand an exception.
/// </summary>
internal abstract class FilterBase
{
    /// <summary>
    /// When overridden in a derived class, expands the given tokens.
    /// </summary>
    /// <param name="t">The initial token.</param>
    /// <param name="c">The child tokens.</param>
    /// <param name="settings">The flags that control errors.</param>
    /// <returns>A collection of tokens.</returns>
    public abstract IEnumerable<Node> ExpandTokens(Node t, IEnumerable<Node> c, FlagHolder2 settings);

    /// <summary>
    /// Returns the token represented by the specified index.
    /// </summary>
    /// <param name="t">The parent token being used in the operation.</param>
    /// <param name="settings">The flags that control errors.</param>
    /// <param name="index">The index of the token to return.</param>
    /// <returns>The token that represents the specified index or <c>null</c>.</returns>
    protected static Node GetTokenAt(Node t, FlagHolder2 settings, int index)
    {
        // Applies to jmj and ConstructorNode alike. When index is at or past Count, or t is
        // neither of these types, this throws JsonException only if settings is non-null and
        // GetEnabled is true; otherwise it returns null. Null settings therefore means lenient.
        // Only the upper bound of index is checked.
        if (t is jmj a)
        {
            if (a.Count <= index)
            {
                if (settings?.GetEnabled() == true)
                {
                    throw new Newtonsoft.Json.JsonException(StringHelper.Format(StringTable.GetString(1523569284), CultureInfo.InvariantCulture, index));
                }

                return null;
            }

            return a[index];
        }
        if (t is ConstructorNode b)
        {
            if (b.Count <= index)
            {
                if (settings?.GetEnabled() == true)
                {
                    throw new Newtonsoft.Json.JsonException(StringHelper.Format(StringTable.GetString(1523567978), CultureInfo.InvariantCulture, index));
                }

                return null;
            }

            return b[index];
        }

        if (settings?.GetEnabled() == true)
        {
            throw new Newtonsoft.Json.JsonException(StringHelper.Format(StringTable.GetString(1523567910), CultureInfo.InvariantCulture, index, t.GetType().Name));
        }

        return null;
    }

    /// <summary>
    /// Gets the next token after the current one.
    /// </summary>
    /// <param name="t">The initial token.</param>
    /// <param name="root">The root token.</param>
    /// <param name="current">The current token.</param>
    /// <returns>The next token.</returns>
    protected static Node FindNextSibling(Node t, Node root, Node current)
    {
        // A root for which athz holds short-circuits the walk and yields root.dqdt.
        if (root != null && root.athz())
        {
            return root.dqdt;
        }

        // This climbs through dqdp while current is its parent's dqdu, and stops at t. dqdp is
        // dereferenced on every pass, so each node climbed through before reaching t must have a
        // parent. Ending at t or null means there is no next token.
        while (current != null && current != t && current == current.dqdp.dqdu)
        {
            current = current.dqdp;
        }

        if (current == null || current == t)
        {
            return null;
        }

        return current.dqdq;
    }
}
