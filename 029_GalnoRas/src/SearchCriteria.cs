/*
 * Bundles a title, a display name, a regular expression and a list of terms. The constructor
 * checks them once, and they are then kept as plain read-write properties.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class SearchCriteria
{
    private IList<string> terms;
    private string title;
    private string displayName;
    private Regex pattern;

    /// <exclude />
    public SearchCriteria(string representation, string name, Regex signature,
        IList<string> fileTypeExtensions)
    {
        // The arguments map to properties under other names: representation to Title, name to
        // DisplayName, signature to Pattern and fileTypeExtensions to Terms. The setters repeat
        // none of these checks, so a later assignment can store a null or empty value.
        Guard.ThrowIfNullOrEmpty(representation, "representation");
        Guard.ThrowIfNullOrEmpty(name, "name");
        Guard.ThrowIfNull(signature, "signature");
        Guard.ThrowIfListEmpty(fileTypeExtensions, "fileTypeExtensions");

        Title = representation;
        DisplayName = name;
        Pattern = signature;
        Terms = fileTypeExtensions;
    }

    /// <exclude />
    public IList<string> Terms
    {
        get
        {
            return terms;
        }
        set
        {
            terms = value;
        }
    }

    /// <exclude />
    public string Title
    {
        get
        {
            return title;
        }
        set
        {
            title = value;
        }
    }

    /// <exclude />
    public string DisplayName
    {
        get
        {
            return displayName;
        }
        set
        {
            displayName = value;
        }
    }

    /// <exclude />
    public Regex Pattern
    {
        get
        {
            return pattern;
        }
        set
        {
            pattern = value;
        }
    }

    /// <exclude />
    public override string ToString()
    {
        // Returns DisplayName, so two criteria with the same display name print alike.
        return DisplayName;
    }
}
