/*
 * Stores a content string and an array of child SExpression nodes, and splits text into pieces by
 * balancing parentheses. FindGroupEnd measures one group; SplitGroups uses it to return only the
 * top-level groups, while Tokenize returns bare atoms, double-quoted strings and whole groups in
 * the order they appear. NodeConverters turns a node into text through ToString and text back into
 * a node through the string constructor.
 */
using System;
using System.Collections.Generic;

internal sealed partial class SExpression
{
    [Serialized]
    private string content = null;

    [Serialized]
    private SExpression[] children = null;

    [DefaultConstructor]
    private protected SExpression()
    {
    }

    public SExpression(string value)
    {
        this.bvjk(value);
    }

    public string GetContent()
    {
        return this.content;
    }

    private void SetContent(string value)
    {
        if (this.GetContent() != value)
        {
            this.content = value;
        }
    }

    public SExpression[] GetChildren()
    {
        return this.children;
    }

    /// <summary>
    /// Array != compares references, so a different array holding the same nodes still replaces the
    /// field.
    /// </summary>
    private void SetChildren(SExpression[] value)
    {
        if (this.GetChildren() != value)
        {
            this.children = value;
        }
    }

    /// <summary>
    /// Returns each top-level group with its parentheses, e.g. "x (a) y (b (c))" gives "(a)" and
    /// "(b (c))"; text between groups is dropped.
    /// </summary>
    public static string[] SplitGroups(string s)
    {
        List<string> list = new List<string>();
        int num = s.IndexOf('(');
        int num2;
        for (; num != -1; num = s.IndexOf('(', num))
        {
            num2 = SExpression.FindGroupEnd(s, num);
            if (num2 != -1)
            {
                list.Add(s.Substring(num, num2 - num));
                num = num2;
            }
            else
            {
                // An unclosed group stops the scan, so it and anything after it are left out.
                break;
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Raises the depth on '(' and lowers it on ')', and returns the index just past the character
    /// where the depth is back at 0, or -1 if that never happens; e.g. "(a(b))" from 0 returns 6.
    /// The test runs after every character, so a start character that is neither '(' nor ')'
    /// returns startIndex + 1.
    /// </summary>
    private static int FindGroupEnd(string s, int startIndex)
    {
        int num = 0;
        for (int i = startIndex; i < s.Length; i++)
        {
            if (s[i] == '(')
            {
                num++;
            }
            else if (s[i] == ')')
            {
                num--;
            }
            if (num == 0)
            {
                return i + 1;
            }
        }

        return -1;
    }

    /// <summary>
    /// Splits at whitespace into atoms, and keeps a double-quoted run or a parenthesised group as
    /// one token each; e.g. foo "a b" (x y) yields foo, "a b" with its quotes, and (x y).
    /// </summary>
    private string[] Tokenize(string value)
    {
        value = value.Trim();
        if (value.StartsWith(StringTable.GetString(1522931819)))
        {
            // When the trimmed text starts with the table string, its first and last characters
            // are removed before scanning.
            value = value.Substring(1, value.Length - 2);
        }
        List<string> list = new List<string>();
        int num = -1;
        bool flag = false;
        for (int i = 0; i < value.Length; i++)
        {
            if (char.IsWhiteSpace(value[i]) || i == value.Length - 1)
            {
                // At the last character, a token that has not started yet begins here, so a lone
                // trailing character still becomes a token.
                if (num == -1 && !flag && !char.IsWhiteSpace(value[i]))
                {
                    num = i;
                }
                if (flag && value[i] == '"')
                {
                    list.Add(value.Substring(num, i - num + 1));
                }
                else if (num != -1 && !flag)
                {
                    list.Add(value.Substring(num, (char.IsWhiteSpace(value[i]) ? i : i + 1) - num));
                    num = -1;
                }
            }
            else if (value[i] == '"')
            {
                if (flag)
                {
                    list.Add(value.Substring(num, i - num + 1));
                    flag = false;
                    num = -1;
                }
                else
                {
                    num = i;
                    flag = true;
                }
            }
            else if (value[i] == '(')
            {
                // An unclosed group takes the rest of the text as one token.
                int num2 = SExpression.FindGroupEnd(value, i);
                if (num2 == -1)
                {
                    num2 = value.Length;
                }
                // Jumping to just before the group end lets the loop's increment land on the
                // character that follows the group.
                list.Add(value.Substring(i, num2 - i));
                i = num2 - 1;
            }
            else if (num == -1)
            {
                num = i;
            }
        }
        return list.ToArray();
    }

    [Serializable]
    private sealed class NodeConverters
    {
        public static Selector<SExpression, string> ToTextConverter;
        public static Selector<string, SExpression> FromTextConverter;

        public static readonly SExpression.NodeConverters Instance = new SExpression.NodeConverters();

        public NodeConverters()
        {
        }

        internal string NodeToText(SExpression node)
        {
            return node.ToString();
        }

        internal SExpression TextToNode(string text)
        {
            return new SExpression(text);
        }
    }
}
