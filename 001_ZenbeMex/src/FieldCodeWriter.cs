/*
 * Opens and closes one output element around included content through a selection target, and can
 * refuse to start. OnStarted begins a deferral on the field scope and writes the file name,
 * optional name and id attributes and a style. OnEnded closes the element and ends the deferral,
 * so the two calls must pair.
 */
using System;
using ZenbeMex;

internal sealed class FieldCodeWriter : ScopedState
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly ISelectionTarget target;

    private readonly ZenbeMex.DocumentBase document;

    private readonly FieldScope fieldScope;

    private readonly bool sanitizeNames;

    private readonly bool checkBookmarks;

    internal FieldCodeWriter(DocumentBase sourceDocument, bool bookmarkCheck, bool nameSanitizing, ISelectionTarget selectionTarget, FieldScope scope)
    {
        document = sourceDocument;
        checkBookmarks = bookmarkCheck;
        target = selectionTarget;
        fieldScope = scope;
        sanitizeNames = nameSanitizing;
    }

    protected override void OnStarted(string fileName, string name, string id, bool isStylesheet)
    {
        fieldScope.BeginDeferral();
        target.Select().WriteStart(StringTable2.Lookup(-2076887082));
        // Sanitizing applies only to the file name; name and id are written as given.
        if (sanitizeNames)
        {
            fileName = UriPathHelper.ReplaceWhenContains(fileName);
        }

        target.Select().WriteAttribute(StringTable2.Lookup(-2076936368), fileName);
        if (StringHelper.IsValid(name))
        {
            target.Select().WriteAttribute(StringTable2.Lookup(-2076934990), name);
        }

        if (StringHelper.IsValid(id))
        {
            target.Select().WriteAttribute(StringTable2.Lookup(-2076873805), id);
        }

        AttributeBuilder attributes = new AttributeBuilder();
        attributes.Add(StringTable2.Lookup(-2076936680));
        if (isStylesheet)
        {
            // The extra style attribute is added only for stylesheets.
            attributes.Add(StringTable2.Lookup(-2076234583), StringTable2.Lookup(-2076897078));
        }

        target.GetStyle().Apply(attributes);
    }

    protected override void OnEnded()
    {
        target.Select().WriteEnd(StringTable2.Lookup(-2076887082));
        fieldScope.EndDeferral();
    }

    /// <summary>
    /// Applies only to non-stylesheet URIs with the string-table prefix and only when bookmark
    /// checking is on. One leading character is dropped, and the start is refused if no bookmark
    /// with that id exists in the document.
    /// </summary>
    protected override bool CanStart(string uriString, bool isStylesheet)
    {
        if (!isStylesheet && checkBookmarks && uriString.StartsWith(StringTable2.Lookup(-2076957806), StringComparison.Ordinal))
        {
            string id = uriString.Substring(1);
            if (BookmarkFinder.Find((Node)document, id) == null)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Path resolution goes entirely through the selection target.
    /// </summary>
    protected override PathName Resolve(PathName path)
    {
        return target.Select(path);
    }
}
