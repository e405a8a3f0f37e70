/*
 * Tests a named field against an optional argument with a comparison operator. It prints as an
 * optional operator word, the name and the argument, separated by single spaces.
 */
using System;
using System.Text;

internal sealed class FieldFilter : FieldCondition
{
    private readonly ComparisonOperator comparison;
    private readonly string name;
    private readonly FieldArgument argument;

    internal FieldFilter(ComparisonOperator comparison, string name, FieldArgument argument)
    {
        this.comparison = comparison;
        this.name = name;
        this.argument = argument;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        string prefix;
        switch (comparison)
        {
            case ComparisonOperator.Not:
                prefix = StringTable.GetString(1247160183);
                break;
            case ComparisonOperator.Contains:
                prefix = StringTable.GetString(1247158443);
                break;
            case ComparisonOperator.StartsWith:
                prefix = StringTable.GetString(1247134168);
                break;
            case ComparisonOperator.EndsWith:
                prefix = StringTable.GetString(1247158433);
                break;
            default:
                prefix = string.Empty;
                break;
        }

        builder.Append(prefix);
        // The space follows only a non-empty prefix, so an operator without a word prints as "name
        // argument" with no leading space.
        if (prefix.Length > 0)
        {
            builder.Append(' ');
        }

        builder.Append(name);
        if (argument != null)
        {
            builder.Append(' ');
            builder.Append(argument);
        }

        return builder.ToString();
    }

    /// <summary>
    /// Fails when the field is missing or is an alias found under a different name (ordinal). With
    /// no argument, any present field matches; otherwise a null value fails and the operator
    /// comparison decides.
    /// </summary>
    internal override bool Matches(StyleSet3 styles)
    {
        FieldValue field = styles.Find(name);
        if (field == null)
        {
            return false;
        }

        if (field.IsAlias() && !string.Equals(name, field.GetName(), StringComparison.Ordinal))
        {
            return false;
        }

        if (argument == null)
        {
            return true;
        }

        if (field.GetValue() == null)
        {
            return false;
        }

        return field.GetValue().Compare(argument, comparison);
    }

    /// <summary>
    /// Only a plain name test, with operator None and no argument, returns the found field; every
    /// other filter gives null.
    /// </summary>
    internal override FieldValue GetValue(StyleSet3 styles)
    {
        if (comparison == ComparisonOperator.None && argument == null)
        {
            return styles.Find(name);
        }

        return null;
    }

    protected override bool IsNegated()
    {
        return false;
    }
}
