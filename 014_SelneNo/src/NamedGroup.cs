/*
 * Collects formatter items under a required condition string and renders them as one line of text.
 * The output is the condition in parentheses after CONDITION, then each item followed by a
 * semicolon, then a closing brace. Items can only be added, and null items are rejected.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class NamedGroup : ValueFormatter
{
    private readonly string closedNameConditionInfo;
    private readonly List<ValueFormatter> expressionItems;

    /// <summary>
    /// Initializes a new instance of the <see cref="NamedGroup" /> class.
    /// </summary>
    /// <param name="closedNameConditionInfo">The closed name condition info.</param>
    public NamedGroup(string closedNameConditionInfo)
    {
        // An empty string is rejected as well as null.
        if (string.IsNullOrEmpty(closedNameConditionInfo))
        {
            throw new ArgumentException("Closed name condition can\'t be null.");
        }

        this.closedNameConditionInfo = closedNameConditionInfo;
        this.expressionItems = new List<ValueFormatter>();
    }

    /// <summary>
    /// Adds the expression item.
    /// </summary>
    /// <param name="item">Expression item.</param>
    public void AddMember(ValueFormatter item)
    {
        if (item == null)
        {
            throw new System.ArgumentNullException("Expression item can\'t be null.");
        }

        // Items keep insertion order, which is the order ToString writes them in.
        this.expressionItems.Add(item);
    }

    /// <summary>
    /// <see cref="M:System.Object.ToString" />.
    /// </summary>
    public override string ToString()
    {
        ValueFormatter item = null;
        var stringBuilder = new StringBuilder();
        // With condition "a" and two items rendering as x and y, the result is "CONDITION (a)
        // x;y;}"; with no items it is "CONDITION (a) }".
        stringBuilder.Append(string.Format("CONDITION ({0}) ", this.closedNameConditionInfo));
        foreach (var strItem in this.expressionItems)
        {
            item = strItem;
            stringBuilder.Append(item).Append(';');
        }

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }
}
