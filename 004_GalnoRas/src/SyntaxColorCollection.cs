/*
 * Builds two fixed tables of syntax-coloring scopes, one per theme, each a KeyedCollection of
 * ScopeInfo indexed by whatever GetScopeName returns. Each factory creates a fresh collection,
 * then for every scope constructs a ScopeInfo, applies setters and adds it, reusing one local
 * variable. Both factories create the same 52 scope names with identical description strings. They
 * differ in the prefix strings passed, in whether the Number entry gets a prefix at all, and in
 * the order of several neighboring entries. Because insertion order is kept, enumeration and index
 * access differ between themes while key lookup does not.
 */
using System.Collections.ObjectModel;

/// <summary>
/// Syntax coloring types collection
/// </summary>
internal sealed class SyntaxColorCollection : KeyedCollection<string, ScopeInfo>
{
    /// <summary>
    /// KeyedCollection calls this when an item is inserted or replaced and stores the result in its
    /// lookup dictionary, so the key is read at that moment only; if GetScopeName later returns
    /// something else, lookups by the new value fail. The default string comparer is ordinal and
    /// case-sensitive, and adding an item whose key matches an existing one throws
    /// ArgumentException, so every key within one factory must be distinct.
    /// </summary>
    protected override string GetKeyForItem(ScopeInfo item)
    {
        return item.GetScopeName();
    }

    /// <summary>
    /// Return the dark theme collection
    /// </summary>
    /// <returns>Types collection for dark theme</returns>
    public static SyntaxColorCollection CreateDarkTheme()
    {
        // A new collection and new ScopeInfo objects are made on every call, so changes a caller
        // makes to one returned theme do not appear in a later call.
        SyntaxColorCollection types = new SyntaxColorCollection();

        // Plain Text is one of the two entries given a label in this theme; the other, HTML
        // Server-Side Script, receives only a label and no prefix.
        ScopeInfo item = new ScopeInfo("Plain Text");
        item.SetPrefix("#FFDADADA");
        item.SetLabel("#FF1E1E1E");
        item.SetDescription("gdv-scc-plainText");
        // All setters for an entry run before the local is reassigned, because after reassignment
        // this method has no other reference to the previous instance; the collection still holds
        // that object.
        types.Add(item);

        // No SetPrefix call here, so this entry keeps whatever prefix a new ScopeInfo starts with.
        item = new ScopeInfo("HTML Server-Side Script");
        item.SetLabel("#FFFFFF00");
        item.SetDescription("gdv-scc-htmlServerSideScript");
        types.Add(item);

        item = new ScopeInfo("HTML Comment");
        item.SetPrefix("#FF57A64A");
        item.SetDescription("gdv-scc-htmlComment");
        types.Add(item);

        // This name spells Html in mixed case, unlike its neighbors; with the case-sensitive
        // comparer a lookup must match the casing GetScopeName returns exactly.
        item = new ScopeInfo("Html Tag Delimiter");
        item.SetPrefix("#FF569CD6");
        item.SetDescription("gdv-scc-htmlTagDelimiter");
        types.Add(item);

        // Many entries, such as this one, the attribute name, CSS selector, PowerShell, Type, Name
        // Space, Constructor, Predefined, Built In and Attribute entries, pass the same prefix
        // string in both themes. Each factory holds its own copy, so changing such a value in one
        // factory leaves the other theme unchanged.
        item = new ScopeInfo("HTML Element ScopeName");
        item.SetPrefix("#FFA31515");
        item.SetDescription("gdv-scc-htmlElementName");
        types.Add(item);

        item = new ScopeInfo("HTML Attribute ScopeName");
        item.SetPrefix("#FFFF0000");
        item.SetDescription("gdv-scc-htmlAttributeName");
        types.Add(item);

        item = new ScopeInfo("HTML Attribute Value");
        item.SetPrefix("#FF569CD6");
        item.SetDescription("gdv-scc-htmlAttributeValue");
        types.Add(item);

        item = new ScopeInfo("HTML Operator");
        item.SetPrefix("#FF569CD6");
        item.SetDescription("gdv-scc-htmlOperator");
        types.Add(item);

        item = new ScopeInfo("Comment");
        item.SetPrefix("#FF57A64A");
        item.SetDescription("gdv-scc-comment");
        types.Add(item);

        item = new ScopeInfo("XML Doc Tag");
        item.SetPrefix("#FF608B4E");
        item.SetDescription("gdv-scc-xmlDocTag");
        types.Add(item);

        item = new ScopeInfo("XML Doc Comment");
        item.SetPrefix("#FF608B4E");
        item.SetDescription("gdv-scc-xmlDocComment");
        types.Add(item);

        item = new ScopeInfo("String");
        item.SetPrefix("#FFD69D85");
        item.SetDescription("gdv-scc-string");
        types.Add(item);

        item = new ScopeInfo("String (C# @ Verbatim)");
        item.SetPrefix("#FFD69D85");
        item.SetDescription("gdv-scc-stringCSharpVerbatim");
        types.Add(item);

        item = new ScopeInfo("Keyword");
        item.SetPrefix("#FF569CD6");
        item.SetDescription("gdv-scc-keyword");
        types.Add(item);

        item = new ScopeInfo("Preprocessor Keyword");
        item.SetPrefix("#FF569CD6");
        item.SetDescription("gdv-scc-preprocessorKeyword");
        types.Add(item);

        item = new ScopeInfo("HTML Entity");
        item.SetPrefix("#FFFF0000");
        item.SetDescription("gdv-scc-htmlEntity");
        types.Add(item);

        item = new ScopeInfo("XML Attribute");
        item.SetPrefix("#FF92CAF4");
        item.SetDescription("gdv-scc-xmlAttribute");
        types.Add(item);

        item = new ScopeInfo("XML Attribute Quotes");
        item.SetPrefix("#FF569CD6");
        item.SetDescription("gdv-scc-xmlAttributeQuotes");
        types.Add(item);

        item = new ScopeInfo("XML Attribute Value");
        item.SetPrefix("#FF569CD6");
        item.SetDescription("gdv-scc-xmlAttributeValue");
        types.Add(item);

        item = new ScopeInfo("XML CData Section");
        item.SetPrefix("#FFC0D088");
        item.SetDescription("gdv-scc-xmlCDataSection");
        types.Add(item);

        item = new ScopeInfo("XML Comment");
        item.SetPrefix("#FF57A64A");
        item.SetDescription("gdv-scc-xmlComment");
        types.Add(item);

        item = new ScopeInfo("XML Delimiter");
        item.SetPrefix("#FF808080");
        item.SetDescription("gdv-scc-xmlDelimiter");
        types.Add(item);

        item = new ScopeInfo("XML Name");
        item.SetPrefix("#FFE6E6E6");
        item.SetDescription("gdv-scc-xmlName");
        types.Add(item);

        item = new ScopeInfo("Class Name");
        item.SetPrefix("#FF4EC9B0");
        item.SetDescription("gdv-scc-className");
        types.Add(item);

        item = new ScopeInfo("CSS Selector");
        item.SetPrefix("#FFA31515");
        item.SetDescription("gdv-scc-cssSelector");
        types.Add(item);

        item = new ScopeInfo("CSS Property Name");
        item.SetPrefix("#FFFF0000");
        item.SetDescription("gdv-scc-cssPropertyName");
        types.Add(item);

        item = new ScopeInfo("CSS Property Value");
        item.SetPrefix("#FF569CD6");
        item.SetDescription("gdv-scc-cssPropertyValue");
        types.Add(item);

        item = new ScopeInfo("SQL System Function");
        item.SetPrefix("FFFF00FF");
        item.SetDescription("gdv-scc-sqlSystemFunction");
        types.Add(item);

        // Here PowerShell Operator is added before the attribute entry, and Variable before Type;
        // the light theme adds both pairs the other way round, which matters only to code that
        // walks the collection by position.
        item = new ScopeInfo("PowerShell Operator");
        item.SetPrefix("#FF9B9B9B");
        item.SetDescription("gdv-scc-powershellOperator");
        types.Add(item);

        item = new ScopeInfo("PowerShell PowerShellAttribute");
        item.SetPrefix("#FFB0E0E6");
        item.SetDescription("gdv-scc-powershellAttribute");
        types.Add(item);

        item = new ScopeInfo("PowerShell Variable");
        item.SetPrefix("#FFFF4500");
        item.SetDescription("gdv-scc-powershellVariable");
        types.Add(item);

        item = new ScopeInfo("PowerShell Type");
        item.SetPrefix("#FF008080");
        item.SetDescription("gdv-scc-powershellType");
        types.Add(item);

        // SetIsEnabled(true) is called on three entries in each theme: Type Variable, Markdown
        // Emphasized and Attribute; every other entry keeps the ScopeInfo default.
        item = new ScopeInfo("Type Variable");
        item.SetPrefix("#FF008080");
        item.SetIsEnabled(true);
        item.SetDescription("gdv-scc-typeVariable");
        types.Add(item);

        item = new ScopeInfo("Type");
        item.SetPrefix("#FF008080");
        item.SetDescription("gdv-scc-type");
        types.Add(item);

        item = new ScopeInfo("Constructor");
        item.SetPrefix("#FF800080");
        item.SetDescription("gdv-scc-constructor");
        types.Add(item);

        item = new ScopeInfo("Name Space");
        item.SetPrefix("#FF000080");
        item.SetDescription("gdv-scc-namespace");
        types.Add(item);

        item = new ScopeInfo("Pseudo Keyword");
        item.SetPrefix("#FF000080");
        item.SetDescription("gdv-scc-pseudoKeyword");
        types.Add(item);

        item = new ScopeInfo("Predefined");
        item.SetPrefix("#FF000080");
        item.SetDescription("gdv-scc-predefined");
        types.Add(item);

        item = new ScopeInfo("Control Keyword");
        item.SetPrefix("#FF569CD6");
        item.SetDescription("gdv-scc-controlKeyword");
        types.Add(item);

        item = new ScopeInfo("String Escape");
        item.SetPrefix("#FF9B9B9B");
        item.SetDescription("gdv-scc-stringEscape");
        types.Add(item);

        // The description is set before the prefix here, the reverse of the other entries. The
        // light theme's Number entry gets no prefix at all.
        item = new ScopeInfo("Number");
        item.SetDescription("gdv-scc-number");
        item.SetPrefix("#FFB5CEA8");
        types.Add(item);

        // Operator and Delimiter receive only a description in both themes.
        item = new ScopeInfo("Operator");
        item.SetDescription("gdv-scc-operator");
        types.Add(item);

        item = new ScopeInfo("Delimiter");
        item.SetDescription("gdv-scc-delimiter");
        types.Add(item);

        // SetIsReadOnly(true) is applied to five entries in each theme: Markdown Header, Markdown
        // List Item, Markdown Bold, Built In Value and Built In Function.
        item = new ScopeInfo("Markdown Header");
        item.SetPrefix("#FF569CD6");
        item.SetIsReadOnly(true);
        item.SetDescription("gdv-scc-markdownHeader");
        types.Add(item);

        item = new ScopeInfo("Markdown List Item");
        item.SetIsReadOnly(true);
        item.SetDescription("gdv-scc-markdownListItem");
        types.Add(item);

        item = new ScopeInfo("Markdown Code");
        item.SetPrefix("#FFD69D85");
        item.SetDescription("gdv-scc-markdownCode");
        types.Add(item);

        // Bold and Emphasized use descriptions ending in bold and italic rather than following the
        // scope names.
        item = new ScopeInfo("Markdown Bold");
        item.SetIsReadOnly(true);
        item.SetDescription("gdv-scc-bold");
        types.Add(item);

        item = new ScopeInfo("Markdown Emphasized");
        item.SetIsEnabled(true);
        item.SetDescription("gdv-scc-italic");
        types.Add(item);

        item = new ScopeInfo("Built In Value");
        item.SetPrefix("#FF556B2F");
        item.SetIsReadOnly(true);
        item.SetDescription("gdv-scc-builtinValue");
        types.Add(item);

        item = new ScopeInfo("Built In Function");
        item.SetPrefix("#FF6B8E23");
        item.SetIsReadOnly(true);
        item.SetDescription("gdv-scc-builtinFunction");
        types.Add(item);

        // Special Character gets only a description in both themes.
        item = new ScopeInfo("Special Character");
        item.SetDescription("gdv-scc-specialChar");
        types.Add(item);

        item = new ScopeInfo("Attribute");
        item.SetPrefix("#FF008B8B");
        item.SetIsEnabled(true);
        item.SetDescription("gdv-scc-attribute");
        types.Add(item);

        // The dark theme ends with 52 entries with distinct names; a repeated key would have made
        // Add throw before reaching this return.
        return types;
    }

    /// <summary>
    /// Return the light theme collection
    /// </summary>
    /// <returns>Types collection for light theme</returns>
    public static SyntaxColorCollection CreateLightTheme()
    {
        // Built independently of CreateDarkTheme, so a scope added to only one factory exists only
        // in that theme.
        SyntaxColorCollection types = new SyntaxColorCollection();

        // As in the dark theme, Plain Text is the entry given both a prefix and a label.
        ScopeInfo item = new ScopeInfo("Plain Text");
        item.SetPrefix("#FF000000");
        item.SetLabel("#FFFFFFFF");
        item.SetDescription("gdv-scc-plainText");
        types.Add(item);

        // Receives the same label string as in the dark theme and likewise no prefix.
        item = new ScopeInfo("HTML Server-Side Script");
        item.SetLabel("#FFFFFF00");
        item.SetDescription("gdv-scc-htmlServerSideScript");
        types.Add(item);

        item = new ScopeInfo("HTML Comment");
        item.SetPrefix("#FF008000");
        item.SetDescription("gdv-scc-htmlComment");
        types.Add(item);

        item = new ScopeInfo("Html Tag Delimiter");
        item.SetPrefix("#FF0000FF");
        item.SetDescription("gdv-scc-htmlTagDelimiter");
        types.Add(item);

        item = new ScopeInfo("HTML Element ScopeName");
        item.SetPrefix("#FFA31515");
        item.SetDescription("gdv-scc-htmlElementName");
        types.Add(item);

        item = new ScopeInfo("HTML Attribute ScopeName");
        item.SetPrefix("#FFFF0000");
        item.SetDescription("gdv-scc-htmlAttributeName");
        types.Add(item);

        item = new ScopeInfo("HTML Attribute Value");
        item.SetPrefix("#FF0000FF");
        item.SetDescription("gdv-scc-htmlAttributeValue");
        types.Add(item);

        item = new ScopeInfo("HTML Operator");
        item.SetPrefix("#FF0000FF");
        item.SetDescription("gdv-scc-htmlOperator");
        types.Add(item);

        item = new ScopeInfo("Comment");
        item.SetPrefix("#FF008000");
        item.SetDescription("gdv-scc-comment");
        types.Add(item);

        item = new ScopeInfo("XML Doc Tag");
        item.SetPrefix("#FF808080");
        item.SetDescription("gdv-scc-xmlDocTag");
        types.Add(item);

        item = new ScopeInfo("XML Doc Comment");
        item.SetPrefix("#FF008000");
        item.SetDescription("gdv-scc-xmlDocComment");
        types.Add(item);

        item = new ScopeInfo("String");
        item.SetPrefix("#FFA31515");
        item.SetDescription("gdv-scc-string");
        types.Add(item);

        item = new ScopeInfo("String (C# @ Verbatim)");
        item.SetPrefix("#FFA31515");
        item.SetDescription("gdv-scc-stringCSharpVerbatim");
        types.Add(item);

        item = new ScopeInfo("Keyword");
        item.SetPrefix("#FF0000FF");
        item.SetDescription("gdv-scc-keyword");
        types.Add(item);

        item = new ScopeInfo("Preprocessor Keyword");
        item.SetPrefix("#FF0000FF");
        item.SetDescription("gdv-scc-preprocessorKeyword");
        types.Add(item);

        item = new ScopeInfo("HTML Entity");
        item.SetPrefix("#FFFF0000");
        item.SetDescription("gdv-scc-htmlEntity");
        types.Add(item);

        item = new ScopeInfo("XML Attribute");
        item.SetPrefix("#FFFF0000");
        item.SetDescription("gdv-scc-xmlAttribute");
        types.Add(item);

        item = new ScopeInfo("XML Attribute Quotes");
        item.SetPrefix("#FF000000");
        item.SetDescription("gdv-scc-xmlAttributeQuotes");
        types.Add(item);

        item = new ScopeInfo("XML Attribute Value");
        item.SetPrefix("#FF0000FF");
        item.SetDescription("gdv-scc-xmlAttributeValue");
        types.Add(item);

        item = new ScopeInfo("XML CData Section");
        item.SetPrefix("#FF808080");
        item.SetDescription("gdv-scc-xmlCDataSection");
        types.Add(item);

        item = new ScopeInfo("XML Comment");
        item.SetPrefix("#FF008000");
        item.SetDescription("gdv-scc-xmlComment");
        types.Add(item);

        item = new ScopeInfo("XML Delimiter");
        item.SetPrefix("#FF0000FF");
        item.SetDescription("gdv-scc-xmlDelimiter");
        types.Add(item);

        item = new ScopeInfo("XML Name");
        item.SetPrefix("#FFA31515");
        item.SetDescription("gdv-scc-xmlName");
        types.Add(item);

        item = new ScopeInfo("Class Name");
        item.SetPrefix("FF48D1CC");
        item.SetDescription("gdv-scc-className");
        types.Add(item);

        item = new ScopeInfo("CSS Selector");
        item.SetPrefix("#FFA31515");
        item.SetDescription("gdv-scc-cssSelector");
        types.Add(item);

        item = new ScopeInfo("CSS Property Name");
        item.SetPrefix("#FFFF0000");
        item.SetDescription("gdv-scc-cssPropertyName");
        types.Add(item);

        item = new ScopeInfo("CSS Property Value");
        item.SetPrefix("#FF0000FF");
        item.SetDescription("gdv-scc-cssPropertyValue");
        types.Add(item);

        item = new ScopeInfo("SQL System Function");
        item.SetPrefix("FFFF00FF");
        item.SetDescription("gdv-scc-sqlSystemFunction");
        types.Add(item);

        // Attribute before Operator, and later Type before Variable: both PowerShell pairs are in
        // the opposite order to the dark theme.
        item = new ScopeInfo("PowerShell PowerShellAttribute");
        item.SetPrefix("#FFB0E0E6");
        item.SetDescription("gdv-scc-powershellAttribute");
        types.Add(item);

        item = new ScopeInfo("PowerShell Operator");
        item.SetPrefix("#FF808080");
        item.SetDescription("gdv-scc-powershellOperator");
        types.Add(item);

        item = new ScopeInfo("PowerShell Type");
        item.SetPrefix("#FF008080");
        item.SetDescription("gdv-scc-powershellType");
        types.Add(item);

        item = new ScopeInfo("PowerShell Variable");
        item.SetPrefix("#FFFF4500");
        item.SetDescription("gdv-scc-powershellVariable");
        types.Add(item);

        // Type before Type Variable, Name Space before Constructor, Predefined before Pseudo
        // Keyword and String Escape before Control Keyword are further order swaps against the
        // dark theme.
        item = new ScopeInfo("Type");
        item.SetPrefix("#FF008080");
        item.SetDescription("gdv-scc-type");
        types.Add(item);

        item = new ScopeInfo("Type Variable");
        item.SetPrefix("#FF008080");
        item.SetIsEnabled(true);
        item.SetDescription("gdv-scc-typeVariable");
        types.Add(item);

        item = new ScopeInfo("Name Space");
        item.SetPrefix("#FF000080");
        item.SetDescription("gdv-scc-namespace");
        types.Add(item);

        item = new ScopeInfo("Constructor");
        item.SetPrefix("#FF800080");
        item.SetDescription("gdv-scc-constructor");
        types.Add(item);

        item = new ScopeInfo("Predefined");
        item.SetPrefix("#FF000080");
        item.SetDescription("gdv-scc-predefined");
        types.Add(item);

        item = new ScopeInfo("Pseudo Keyword");
        item.SetPrefix("#FF000080");
        item.SetDescription("gdv-scc-pseudoKeyword");
        types.Add(item);

        item = new ScopeInfo("String Escape");
        item.SetPrefix("#FF808080");
        item.SetDescription("gdv-scc-stringEscape");
        types.Add(item);

        item = new ScopeInfo("Control Keyword");
        item.SetPrefix("#FF0000FF");
        item.SetDescription("gdv-scc-controlKeyword");
        types.Add(item);

        // Unlike in the dark theme, Number gets no prefix here.
        item = new ScopeInfo("Number");
        item.SetDescription("gdv-scc-number");
        types.Add(item);

        item = new ScopeInfo("Operator");
        item.SetDescription("gdv-scc-operator");
        types.Add(item);

        item = new ScopeInfo("Delimiter");
        item.SetDescription("gdv-scc-delimiter");
        types.Add(item);

        // The Markdown entries follow a different order from the dark theme: Code comes before
        // List Item, and Emphasized before Bold.
        item = new ScopeInfo("Markdown Header");
        item.SetPrefix("#FF0000FF");
        item.SetIsReadOnly(true);
        item.SetDescription("gdv-scc-markdownHeader");
        types.Add(item);

        item = new ScopeInfo("Markdown Code");
        item.SetPrefix("#FF008080");
        item.SetDescription("gdv-scc-markdownCode");
        types.Add(item);

        item = new ScopeInfo("Markdown List Item");
        item.SetIsReadOnly(true);
        item.SetDescription("gdv-scc-markdownListItem");
        types.Add(item);

        item = new ScopeInfo("Markdown Emphasized");
        item.SetIsEnabled(true);
        item.SetDescription("gdv-scc-italic");
        types.Add(item);

        item = new ScopeInfo("Markdown Bold");
        item.SetIsReadOnly(true);
        item.SetDescription("gdv-scc-bold");
        types.Add(item);

        // Built In Function precedes Built In Value, and Attribute precedes Special Character,
        // again reversing the dark theme's order.
        item = new ScopeInfo("Built In Function");
        item.SetPrefix("#FF6B8E23");
        item.SetIsReadOnly(true);
        item.SetDescription("gdv-scc-builtinFunction");
        types.Add(item);

        item = new ScopeInfo("Built In Value");
        item.SetPrefix("#FF556B2F");
        item.SetIsReadOnly(true);
        item.SetDescription("gdv-scc-builtinValue");
        types.Add(item);

        item = new ScopeInfo("Attribute");
        item.SetPrefix("#FF008B8B");
        item.SetIsEnabled(true);
        item.SetDescription("gdv-scc-attribute");
        types.Add(item);

        item = new ScopeInfo("Special Character");
        item.SetDescription("gdv-scc-specialChar");
        types.Add(item);

        // Returns the same 52 scope names as the dark theme, so a lookup by key finds a match in
        // either theme.
        return types;
    }
}
