/*
 * Reads document metadata from a reader's attributes into fields. Each field starts at a default
 * and is overwritten only when a matching attribute name appears. Attribute names are compared
 * with string-table entries, and unknown names are skipped. Numeric fields use -1 to mean "not
 * given", which HasOrder and IsCategoryDefault rely on. After construction only the author can
 * change, through SetAuthor, and everything else is read through accessors.
 */
using System;
using ZenbeMex;

internal sealed class DocumentProperties2
{
    /// <summary>
    /// Stays -1 unless an order attribute is read, and a negative value that is read is stored as
    /// its absolute value.
    /// </summary>
    private readonly int order;
    private readonly DateTime timestamp;
    private string author;
    private readonly string title;
    private readonly string subject;
    private readonly string keywords;
    private readonly int wordCount;
    private readonly int pageCount;
    private readonly string category;
    private readonly EditorType editorType;
    private readonly string comments;
    private readonly BoundaryKind security;

    internal DocumentProperties2(ReaderBase2 reader)
    {
        // These defaults let callers tell absent values apart: -1 for numbers, DateTime.MinValue
        // for the timestamp and empty strings for text.
        this.order = -1;
        this.timestamp = DateTime.MinValue;
        this.author = string.Empty;
        this.title = string.Empty;
        this.subject = string.Empty;
        this.keywords = string.Empty;
        this.wordCount = -1;
        this.pageCount = -1;
        this.category = string.Empty;
        this.comments = string.Empty;
        this.security = BoundaryKind.Default;
        // Each pass handles the current attribute by its local name. A null name is skipped, and a
        // repeated name overwrites the earlier value.
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == null) continue;

            if (name == StringTable2.Lookup(-2076903949))
            {
                int value = reader.ValueInt();
                // A negative order is reported as unexpected content and then made positive, so -3
                // is stored as 3 and HasOrder then returns true.
                if (value < 0)
                {
                    reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.Nrx, StringTable2.Lookup(-2076271581));
                    value = Math.Abs(value);
                }
                this.order = value;
            }
            else if (name == StringTable2.Lookup(-2076983762) || name == StringTable2.Lookup(-2076271142))
            {
                // Either of two attribute names sets the timestamp, and word count and page count
                // likewise each accept two names.
                this.timestamp = NumberFormatter3.ParseDateTime(reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076914704))
            {
                this.author = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076771821))
            {
                this.title = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076271159))
            {
                this.subject = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076271110))
            {
                this.keywords = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076271125) || name == StringTable2.Lookup(-2076271595))
            {
                this.wordCount = reader.ValueInt();
            }
            else if (name == StringTable2.Lookup(-2076271132) || name == StringTable2.Lookup(-2076271611))
            {
                this.pageCount = reader.ValueInt();
            }
            else if (name == StringTable2.Lookup(-2076907344))
            {
                this.category = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076271561))
            {
                // The editor type is given no explicit default here, so it keeps the enum's
                // default value when this attribute is absent.
                this.editorType = SettingsValueMaps.ParseEditorType(reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076271197))
            {
                this.comments = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076356773))
            {
                this.security = SettingsValueMaps.ParseUwd(reader.GetValue());
            }
        }
    }

    internal int Order()
    {
        return this.order;
    }

    internal DateTime Timestamp()
    {
        return this.timestamp;
    }

    internal string Author()
    {
        return this.author;
    }

    internal void SetAuthor(string value)
    {
        this.author = value;
    }

    internal string Title()
    {
        return this.title;
    }

    internal string Subject()
    {
        return this.subject;
    }

    internal string Keywords()
    {
        return this.keywords;
    }

    internal int WordCount()
    {
        return this.wordCount;
    }

    internal int PageCount()
    {
        return this.pageCount;
    }

    internal string Category()
    {
        return this.category;
    }

    internal string Comments()
    {
        return this.comments;
    }

    internal EditorType EditorType()
    {
        return this.editorType;
    }

    internal BoundaryKind Security()
    {
        return this.security;
    }

    internal bool HasOrder()
    {
        return this.order >= 0;
    }

    /// <summary>
    /// True only when the category equals one specific string-table value and an order was read.
    /// </summary>
    internal bool IsCategoryDefault()
    {
        return this.category == StringTable2.Lookup(-2076271460) && this.order >= 0;
    }
}
