/*
 * Keeps an ordered list of CSS class names for a class attribute, unique without regard to case,
 * and prints it as class = "a b" with a chosen quote. Add, Remove and Contains all pass their
 * input through NormalizeClassName, so leading dots and outer whitespace are dropped and invalid
 * names throw before the list is touched. RemoveNames does the same trimming without validation,
 * and equality compares contents while ignoring order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

internal sealed class CssClassList2 : IEnumerable<string>, IEnumerable, IEquatable<CssClassList2>, IPrintable, IEquatable<IPrintable>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<string> classNames;

    internal CssClassList2()
    {
        this.classNames = new List<string>();
    }

    public string ToText()
    {
        return "class";
    }

    public string Value
    {
        get
        {
            // Joins the names with single spaces, so ["a", "b", "c"] gives "a b c". Zero or one
            // name returns without using the builder pool.
            if (this.classNames.Count == 0)
            {
                return "";
            }
            if (this.classNames.Count == 1)
            {
                return this.classNames[0];
            }
            StringBuilder stringBuilder = StringBuilderPool2.Rent();
            stringBuilder.Append(this.classNames[0]);
            for (int i = 1; i < this.classNames.Count; i++)
            {
                stringBuilder.Append(' ');
                stringBuilder.Append(this.classNames[i]);
            }
            return StringBuilderPool2.Return(stringBuilder);
        }
    }

    public int Count()
    {
        return this.classNames.Count;
    }

    public bool Add(string className)
    {
        string name = NormalizeClassName(className);
        // A name already present in any casing is not added again and the stored spelling is kept,
        // so Add("FOO") after Add("foo") returns false.
        if (this.classNames.FindIndex(n => string.Equals(name, n, StringComparison.OrdinalIgnoreCase)) == -1)
        {
            this.classNames.Add(name);
            return true;
        }
        return false;
    }

    public bool Remove(string className)
    {
        string name = NormalizeClassName(className);
        int num = this.classNames.FindIndex(n => string.Equals(name, n, StringComparison.OrdinalIgnoreCase));
        if (num == -1)
        {
            return false;
        }
        this.classNames.RemoveAt(num);
        return true;
    }

    public bool Contains(string className)
    {
        string name = NormalizeClassName(className);
        return this.classNames.FindIndex(n => string.Equals(name, n, StringComparison.OrdinalIgnoreCase)) > -1;
    }

    private static string NormalizeClassName(string className)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(className))
        {
            throw new ArgumentException("Specified class name cannot be NULL, empty or whitespace", "className");
        }
        // Trims, removes every leading dot, then trims again, so " ..btn " becomes "btn". The
        // result must pass CssIdentifiers.ValidateClassName, or an ArgumentException carries the
        // parse error message.
        string text = className.Trim().TrimStart(new char[]
        {
            '.'
        }).Trim();

        ParseError error = CssIdentifiers.ValidateClassName(text, false);
        if (error != null)
        {
            throw new ArgumentException(string.Format("Specified class name '{0}' is invalid: {1}", text, error.GetMessage()), "classNames");
        }
        return text;
    }

    internal int RemoveNames(string[] names)
    {
        // Returns the number of names removed. That is zero when the list is already empty, the
        // whole former count when names is null or empty (everything is cleared), and otherwise
        // the RemoveAll count.
        int num = this.Count();
        if (num != 0)
        {
            if (CollectionExtensions.IsNullOrEmpty<string>(names))
            {
                this.classNames.Clear();
                return num;
            }
            // Null entries are skipped, and other entries are only trimmed and stripped of leading
            // dots, not validated. For example, list a, B, c with names { ".b", null } removes B
            // and returns 1.
            num = this.classNames.RemoveAll(n => names.Any(x => x != null && string.Equals(x.Trim().TrimStart('.').Trim(), n, StringComparison.OrdinalIgnoreCase)));
        }
        return num;
    }

    public string First()
    {
        if (this.classNames.Count != 0)
        {
            return this.classNames[0];
        }
        return null;
    }

    public string Last()
    {
        if (this.classNames.Count != 0)
        {
            return this.classNames[this.classNames.Count - 1];
        }
        return null;
    }

    public string GetFirstExcluding(bool throwIfNone, string[] excluded)
    {
        if (this.Count() == 0)
        {
            if (throwIfNone)
            {
                throw new InvalidOperationException("This class value is empty");
            }
            return null;
        }
        else
        {
            // With no exclusions the first name is the answer. Otherwise names are scanned in
            // insertion order for the first one not in excluded, compared without regard to case,
            // and throwIfNone chooses between an exception and null when none qualifies.
            if (CollectionExtensions.IsNullOrEmpty<string>(excluded))
            {
                return this.First();
            }
            foreach (string className in this.classNames)
            {
                if (!excluded.ContainsWithComparison(className, StringComparison.OrdinalIgnoreCase))
                {
                    return className;
                }
            }
            if (throwIfNone)
            {
                throw new InvalidOperationException(string.Format("This class value contains '{0}' class names ('{1}'), but all of them are present in the exclusion list", this.Count(), this.Value));
            }
            return null;
        }
    }

    public string ToText(QuoteType2 quote)
    {
        string format = "{0} = {1}{2}{1}";
        string name = this.ToText();
        // The QuoteType2 value cast to char is the quote written on both sides of Value.
        object quoteChar = (char)quote;
        return string.Format(format, name, quoteChar, this.Value);
    }

    /// <summary>
    /// Writes the same text as ToText(quote) piece by piece to the writer instead of building a
    /// string.
    /// </summary>
    public void WriteTo(QuoteType2 quote, TextWriter writer)
    {
        writer.Write(this.ToText());
        writer.Write(" = ");
        writer.Write((char)quote);
        writer.Write(this.Value);
        writer.Write((char)quote);
    }

    public IEnumerator<string> GetEnumerator()
    {
        return this.classNames.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public bool Equals(CssClassList2 other)
    {
        if (this == other)
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        // Neither list holds two names differing only by case. So equal counts, plus every name
        // here being found in other, means the same names in any order or casing: "a B" equals "b
        // A".
        if (this.Count() != other.Count())
        {
            return false;
        }
        for (int i = 0; i < this.classNames.Count; i++)
        {
            string className = this.classNames[i];
            if (!other.Contains(className))
            {
                return false;
            }
        }
        return true;
    }

    public bool Equals(IPrintable other)
    {
        // Only another CssClassList2 can be equal; any other IPrintable gives false.
        return other is CssClassList2 && this.Equals((CssClassList2)other);
    }
}
