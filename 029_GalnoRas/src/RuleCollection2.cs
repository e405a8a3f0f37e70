/*
 * Treats a DeclarationList as holding a single named rule, found by a case-insensitive match of
 * each node's CSS text against one string from StringTable. Every public method starts with
 * FindRule, which may rewrite the list, so even the query methods can change it. AddRule and
 * TrySetRule append a new CssIdentifier2 when no rule is found.
 */
using System;
using System.Collections.Generic;

internal struct RuleCollection2
{
    private readonly DeclarationList declarations;

    public RuleCollection2(DeclarationList declarations)
    {
        this.declarations = declarations;
    }

    /// <summary>
    /// Takes the first matching node and examines no later matches. A CssIdentifier2 is returned as
    /// it is. Any other matching node is removed and replaced at the same index by a CssIdentifier2
    /// holding its value; if that value is blank, nothing is inserted and the result is null.
    /// </summary>
    private CssIdentifier2 FindRule()
    {
        CssIdentifier2 rule = null;
        for (int i = 0; i < declarations.Count; i++)
        {
            ICssNode node = declarations[i];
            if (node.ToCss().Equals(StringTable.Lookup(678436873), StringComparison.OrdinalIgnoreCase))
            {
                rule = node as CssIdentifier2;
                if (rule != null)
                {
                    break;
                }

                declarations.RemoveAt(i);
                if (TextFlow.IsBlank(node.GetValue()))
                {
                    rule = null;
                    break;
                }

                rule = new CssIdentifier2(node.GetValue());
                declarations.Insert(i, rule);
                break;
            }
        }
        return rule;
    }

    public CssIdentifier2 GetNamedRule()
    {
        return FindRule();
    }

    public string GetRuleValue(bool throwIfMissing)
    {
        CssIdentifier2 rule = FindRule();
        if (rule == null)
        {
            if (throwIfMissing)
            {
                // The message is given the declaration count, not a rule name.
                throw new KeyNotFoundException(string.Format(StringTable.Lookup(678595461), declarations.Count));
            }
            return null;
        }
        return rule.GetValue();
    }

    public bool HasRuleValue(string value)
    {
        CssIdentifier2 rule = FindRule();
        if (rule != null && rule.GetValue().Equals(value))
        {
            return true;
        }
        return false;
    }

    public void AddRule(string value)
    {
        if (TextFlow.IsBlank(value))
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678595519)), StringTable.Lookup(678595336));
        }

        CssIdentifier2 rule = FindRule();
        if (rule != null)
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678595333), declarations.Count, rule.GetValue(), value), StringTable.Lookup(678595305));
        }

        declarations.Add(new CssIdentifier2(value));
    }

    /// <summary>
    /// Returns true when a new rule was appended, and false when an existing rule had its value
    /// replaced.
    /// </summary>
    public bool TrySetRule(string value)
    {
        if (TextFlow.IsBlank(value))
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678595519)), StringTable.Lookup(678595302));
        }

        CssIdentifier2 rule = FindRule();
        bool added;
        if (rule != null)
        {
            rule.SetValue(value);
            added = false;
        }
        else
        {
            declarations.Add(new CssIdentifier2(value));
            added = true;
        }
        return added;
    }

    /// <summary>
    /// FindRule runs first, so a match with a blank value has already been removed and this method
    /// returns false.
    /// </summary>
    public bool RemoveNamedRule()
    {
        if (FindRule() == null)
        {
            return false;
        }
        return declarations.Remove(StringTable.Lookup(678436873));
    }
}
