/*
 * Builds the document's style collection from style definitions read from the writer's source
 * styles, and returns styles for elements as they are written. BuildDefaultStyles sets
 * collection-wide defaults and prepares Normal. It then queues StyleEntry2 items for hyperlinks,
 * fixed element names and class selectors, and processes them in repeated passes so that entries
 * whose named style is still missing can wait for it. Styles are found by name or alias, copied
 * from the built-in StyleCollection.fixd(), or created as user styles with unique names, and four
 * dictionaries cache the results by key. FinalizeStyles runs afterwards: it renames linked
 * character styles recorded in linkedNames, then calls czol on paragraph and character styles with
 * each base before the styles derived from it.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using AW = ZenbeMex;

internal sealed partial class DefaultStyleBuilder
{
    /// <summary>
    /// Every lookup and insert goes through this document's Styles collection (see GetStyles).
    /// </summary>
    private readonly Document document;
    private readonly DocumentStyleWriter styleWriter;
    private readonly PropertyWriter propertyWriter;
    private readonly ListWriter listWriter;
    /// <summary>
    /// Created once in the constructor from styleWriter.GetSourceStyles(); every property list that
    /// entries and class lookups use comes from it.
    /// </summary>
    private readonly StyleDefinitionReader definitionReader;
    /// <summary>
    /// Set when a definition gives Normal formatting, or gives it to a paragraph style whose code
    /// is 0 with a non-empty fiuu() or fiuv() set. If it is still false after ReadStyleDefinitions,
    /// BuildDefaultStyles resets Normal.
    /// </summary>
    private bool hasNormalFormatting;
    /// <summary>
    /// Set when a user paragraph entry yields a style whose name equals the Normal key, ignoring
    /// case. While false, CreateUserEntryStyle copies code-0 formatting onto Normal, and
    /// ReadStyleDefinitions creates Normal through the class path.
    /// </summary>
    private bool hasNormalStyle;
    private readonly Stack<Style> styleStack = new Stack<Style>();
    /// <summary>
    /// Keyed by element name or entry key, so repeated requests for the same element reuse one
    /// style. Filled by CreateBuiltInEntryStyle and GetOrCreateKnownStyle.
    /// </summary>
    private readonly Dictionary<string, Style> knownStyles = new Dictionary<string, Style>();
    /// <summary>
    /// Keyed by class name, lowercased by GetFirstClassName and stripped by StripSuffix, plus the
    /// Normal key set in BuildDefaultStyles. A stored value may be null when CreateAliasEntryStyle
    /// or CreateUserEntryStyle built nothing.
    /// </summary>
    private readonly Dictionary<string, Style> paragraphStyles = new Dictionary<string, Style>();
    private readonly Dictionary<string, Style> characterStyles = new Dictionary<string, Style>();
    private readonly Dictionary<string, Style> tableStyles = new Dictionary<string, Style>();
    /// <summary>
    /// Maps the code of a style linked to a built-in paragraph style to that paragraph style's name
    /// and aliases. RememberLink fills it and RenameLinkedCharacterStyles reads it.
    /// </summary>
    private readonly NodeList2<BuiltInStyleInfo> linkedNames = new NodeList2<BuiltInStyleInfo>();

    internal DefaultStyleBuilder(Document document, DocumentStyleWriter styleWriter, PropertyWriter propertyWriter, ListWriter listWriter)
    {
        this.document = document;
        this.styleWriter = styleWriter;
        this.propertyWriter = propertyWriter;
        this.listWriter = listWriter;
        this.definitionReader = new StyleDefinitionReader(styleWriter.GetSourceStyles());
    }

    /// <summary>
    /// StripSuffix tries these in array order and removes only the first one found at the end of a
    /// class name.
    /// </summary>
    private static readonly string[] ClassSuffixes = new string[]
    {
        StringTable.cgza(1247733848),
        StringTable.cgza(1247733832),
        StringTable.cgza(1247733823)
    };

    /// <summary>
    /// One shared list, used wherever a definition list came back empty but an entry is still
    /// wanted (hyperlinks, alias entries, character classes). Because every such entry holds the
    /// same instance, changing it would change them all.
    /// </summary>
    private static readonly List<PropertyBag2> DefaultEntryProperties = new List<PropertyBag2>()
    {
        ResourceLoader2.ebko(StringTable.cgza(1247733800), (MatchContext) 2)
    };

    /// <summary>
    /// Only Paragraph and Character are resolved here; any other type yields null.
    /// </summary>
    internal Style GetStyleForType(StyleType type)
    {
        switch (type)
        {
            case ZenbeMex.StyleType.Paragraph: return this.GetParagraphStyle();
            case ZenbeMex.StyleType.Character: return this.czox();
        }

        return null;
    }

    internal void BuildDefaultStyles()
    {
        // These fixed fiwv() values are written first, so ApplyDocumentDefaults, which runs next,
        // can replace them with values from the definitions.
        this.GetStyles().fiwv().dhbq(StringTable.cgza(1247023730));
        this.GetStyles().fiwv().dhce(1033);
        this.GetStyles().fiwv().dhbz(1025);
        this.GetStyles().fiwv().dhcu(1033);

        this.ApplyDocumentDefaults();

        // Normal gets both property sets cleared and is registered under the Normal key, so class
        // lookups for that key return this same instance instead of building a new style.
        var normal = this.GetStyles().fiwt(AW.StyleIdentifier.Normal, false);
        if (normal != null)
        {
            normal.fiuu().bedj();
            normal.fiuv().bedj();

            this.paragraphStyles[StringTable.cgza(1247737308)] = normal;
        }

        // TableNormal and NoList are copied from the built-in collection before any definition is
        // read; a copy is skipped by CopyStyle when the document already has that identifier.
        this.AddBuiltInStyle(ZenbeMex.StyleIdentifier.TableNormal);
        this.AddBuiltInStyle(ZenbeMex.StyleIdentifier.NoList);
        this.ReadStyleDefinitions();

        // When no definition supplied Normal formatting, Normal gets the plain ResetStyle
        // paragraph defaults without the element defaults. Its fiuu() set is then cleared again,
        // so only the fiuv() values remain.
        if (normal != null && !this.hasNormalFormatting)
        {
            ResetStyle(normal, false, null, null);
            normal.fiuu().bedj();
        }
    }

    /// <summary>
    /// Renaming must run first so that the czol pass in ApplyStylesInBaseOrder sees the final
    /// names.
    /// </summary>
    internal void FinalizeStyles()
    {
        this.RenameLinkedCharacterStyles();
        this.ApplyStylesInBaseOrder();
    }

    internal void PopStyle()
    {
        // Stack<T>.Pop throws InvalidOperationException when the stack is empty.
        this.styleStack.Pop();
    }

    internal void ApplyNamedStyle(string name)
    {
        // The name is lowercased once, so the cache keys match the lowercased class names from
        // GetFirstClassName. It may register a paragraph style, a character style, both or
        // neither.
        name = name.ToLowerInvariant();

        var value = BuiltInStyles.ResolveStyle(name, ZenbeMex.StyleType.Paragraph);
        if (value.ecnr())
            this.RegisterBuiltInStyle(name, value.ecnq(), this.paragraphStyles);

        value = BuiltInStyles.ResolveStyle(name, ZenbeMex.StyleType.Character);
        if (value.ecnr())
            this.RegisterBuiltInStyle(name, value.ecnq(), this.characterStyles);
    }

    private void RegisterBuiltInStyle(string name, ZenbeMex.StyleIdentifier identifier, Dictionary<string, Style> styles)
    {
        // The first registration for a name wins; later calls with the same name do nothing.
        if (styles.ContainsKey(name))
            return;

        // A style already in the document with this identifier is preferred; otherwise one is
        // copied from the built-in collection, and null from both leaves the name unregistered.
        var style = this.GetStyles().fiwt(identifier, false);
        if (style == null)
            style = this.AddBuiltInStyle(identifier);

        if (style != null)
            styles.Add(name, style);
    }

    private AW.StyleCollection GetStyles()
    {
        return this.document.Styles;
    }

    /// <summary>
    /// For each recorded link whose style is a character style, that style takes the paragraph
    /// partner's name plus a fixed suffix, made unique, and each partner alias is added with the
    /// same suffix. For example, a link recorded for "Heading 1" with alias "h1" renames the
    /// character partner to "Heading 1" plus the suffix and adds "h1" plus the suffix.
    /// </summary>
    private void RenameLinkedCharacterStyles()
    {
        var num = this.linkedNames.abdw();
        while (num.aben())
        {
            var key = num.aber();
            var style = this.GetStyles().fiwt(key, false);

            if (style.Type == ZenbeMex.StyleType.Character)
            {
                var val = num.abes();
                var empty = val.bojj() + StringTable.cgza(1247733770);
                // The rename is skipped when the style already has exactly this name, so no
                // numbered variant is produced for it.
                if (style.Name != empty)
                    style.fiuf(this.MakeUniqueName(empty), true);
                if (val.bojk() != null)
                {
                    // fixl is called before the aliases are added again, the same order
                    // GetOrAddStyle uses before AddAlias.
                    this.GetStyles().fixl(style);
                    foreach (var str in val.bojk())
                        this.GetStyles().fiwt(style, this.MakeUniqueName(str + StringTable.cgza(1247733770)));
                }
            }
        }
    }

    /// <summary>
    /// Orders the codes of all paragraph and character styles so that each base comes before the
    /// styles derived from it, then calls czol in that order. For example, A based on B and B based
    /// on code 0 gives the order 0, B, A.
    /// </summary>
    private void ApplyStylesInBaseOrder()
    {
        var list = new IndexList();
        var visited = new UniqueSet<int>();

        foreach (Style style in this.GetStyles())
        {
            if (style.Type == ZenbeMex.StyleType.Paragraph || style.Type == ZenbeMex.StyleType.Character)
                this.CollectBaseFirst(style.fiuj(), visited, list);
        }

        for (int index = 0; index < list.djhx(); index++)
        {
            var identifier = list[index];
            // Code 10 is skipped; it is the default base code for character styles (see
            // GetDefaultBaseCode).
            if (identifier != 10)
                this.czol(this.GetStyles().fiwt(identifier, false));
        }
    }

    /// <summary>
    /// Has three paths. If definitions exist under the web-paragraph key for this class, a style is
    /// built from them. Otherwise an existing paragraph style with this name is cleared, reset with
    /// element defaults and passed to czol. Otherwise a new user paragraph style is created.
    /// </summary>
    private Style GetOrCreateParagraphStyle(string className)
    {
        string name = className;
        var list = this.definitionReader.ahvv(StringTable.cgza(1247024177), name);
        bool flag = false;
        // One non-empty property bag is enough to build from definitions.
        foreach (var item in list)
        {
            if (item.byxy() > 0)
            {
                flag = true;
                break;
            }
        }

        if (flag)
        {
            var key = new StyleLookupKey(name, AW.StyleIdentifier.User);
            var style = this.CreateStyleFromProperties(list, key, false, AW.StyleType.Paragraph);

            // Code 0 is the paragraph default base code, so formatting built for it counts as
            // Normal formatting.
            if (style != null && style.fiuj() == 0 && (style.fiuu().bedi() > 0 || style.fiuv().bedi() > 0))
                this.hasNormalFormatting = true;

            return style;
        }

        var style2 = this.GetStyles().fiwt(name, false);

        if (style2 != null && style2.Type == AW.StyleType.Paragraph)
        {
            style2.fiuu().bedj();
            style2.fiuv().bedj();
            ResetStyle(style2, true, null, null);
            this.czol(style2);
            return style2;
        }

        return this.CreateUserStyle(name, null, AW.StyleType.Paragraph, false);
    }

    private Style GetOrCreateCharacterStyle(string className)
    {
        // The class name is resolved to a built-in key when one matches. Definitions under the
        // character key build the style; without them GetOrAddStyle uses the resolved name.
        var key = BuiltInStyles.ResolveStyle(className, ZenbeMex.StyleType.Character);

        var list = this.definitionReader.ahvv(StringTable.cgza(1247103157), className);
        if (list.Count > 0)
            return this.CreateStyleFromProperties(list, key, false, ZenbeMex.StyleType.Character);

        return this.GetOrAddStyle(key.ecnp(), null, AW.StyleType.Character, false);
    }

    /// <summary>
    /// Gathers the properties of the selected definitions into one PropertyBag4, then copies each
    /// key and value pair into the collection's fiwv() defaults through eekz.
    /// </summary>
    private void ApplyDocumentDefaults()
    {
        var objList = new PropertyBag4();

        foreach (var item in this.definitionReader.ahvu(StringTable.cgza(1247733766)))
        {
            // A definition is used when it matches the first pair, or when it does not match the
            // pair that CreateStyleFromProperties treats as dropping a style's name.
            if (item.byxt(StringTable.cgza(1247735786), StringTable.cgza(1247739767)) ||
                !item.byxt(StringTable.cgza(1247735762), StringTable.cgza(1247735749)))
            {
                // Passing a null paragraph format means only the listWriter path of ReadProperties
                // runs.
                this.ReadProperties(null, objList, item, false);
            }
        }

        for (int index = 0; index < objList.bedi(); ++index)
        {
            var key = objList.bedq(index);
            var obj = objList.bedp(index);
            this.GetStyles().fiwv().eekz(key, obj);
        }
    }

    /// <summary>
    /// Entries are queued in a fixed order (hyperlinks, fixed element names, then class entries),
    /// and the passes handle them in queue order. Three element names all map to HtmlPreformatted,
    /// so later entries can restyle the same built-in style.
    /// </summary>
    private void ReadStyleDefinitions()
    {
        var entries = new StyleEntryList();
        this.AddHyperlinkEntries(entries);
        this.AddHtmlEntry(entries, StringTable.cgza(1247735723), AW.StyleType.Character, ZenbeMex.StyleIdentifier.HtmlAcronym);
        this.AddHtmlEntry(entries, StringTable.cgza(1247739549), AW.StyleType.Paragraph, ZenbeMex.StyleIdentifier.HtmlAddress);
        this.AddHtmlEntry(entries, StringTable.cgza(1247739488), AW.StyleType.Character, ZenbeMex.StyleIdentifier.HtmlCite);
        this.AddHtmlEntry(entries, StringTable.cgza(1247170014), AW.StyleType.Character, ZenbeMex.StyleIdentifier.HtmlCode);
        this.AddHtmlEntry(entries, StringTable.cgza(1247739470), AW.StyleType.Character, ZenbeMex.StyleIdentifier.HtmlDefinition);
        this.AddHtmlEntry(entries, StringTable.cgza(1247650274), AW.StyleType.Character, ZenbeMex.StyleIdentifier.Emphasis);
        this.AddHtmlEntry(entries, StringTable.cgza(1247609144), AW.StyleType.Paragraph, ZenbeMex.StyleIdentifier.Heading1);
        this.AddHtmlEntry(entries, StringTable.cgza(1247609143), AW.StyleType.Paragraph, ZenbeMex.StyleIdentifier.Heading2);
        this.AddHtmlEntry(entries, StringTable.cgza(1247609134), AW.StyleType.Paragraph, ZenbeMex.StyleIdentifier.Heading3);
        this.AddHtmlEntry(entries, StringTable.cgza(1247609125), AW.StyleType.Paragraph, ZenbeMex.StyleIdentifier.Heading4);
        this.AddHtmlEntry(entries, StringTable.cgza(1247609116), AW.StyleType.Paragraph, ZenbeMex.StyleIdentifier.Heading5);
        this.AddHtmlEntry(entries, StringTable.cgza(1247609099), AW.StyleType.Paragraph, ZenbeMex.StyleIdentifier.Heading6);
        this.AddHtmlEntry(entries, StringTable.cgza(1247739388), AW.StyleType.Character, ZenbeMex.StyleIdentifier.HtmlKeyboard);
        this.AddHtmlEntry(entries, StringTable.cgza(1247615866), AW.StyleType.Paragraph, ZenbeMex.StyleIdentifier.HtmlPreformatted);
        this.AddHtmlEntry(entries, StringTable.cgza(1247103568), AW.StyleType.Paragraph, ZenbeMex.StyleIdentifier.HtmlPreformatted);
        this.AddHtmlEntry(entries, StringTable.cgza(1247739357), AW.StyleType.Character, ZenbeMex.StyleIdentifier.HtmlSample);
        this.AddHtmlEntry(entries, StringTable.cgza(1247613272), AW.StyleType.Character, ZenbeMex.StyleIdentifier.Strong);
        this.AddHtmlEntry(entries, StringTable.cgza(1247031593), AW.StyleType.Character, ZenbeMex.StyleIdentifier.HtmlTypewriter);
        this.AddHtmlEntry(entries, StringTable.cgza(1247186055), AW.StyleType.Character, ZenbeMex.StyleIdentifier.HtmlVariable);
        this.AddHtmlEntry(entries, StringTable.cgza(1247615860), AW.StyleType.Paragraph, ZenbeMex.StyleIdentifier.HtmlPreformatted);
        this.AddHtmlEntry(entries, StringTable.cgza(1247024177), AW.StyleType.Paragraph, ZenbeMex.StyleIdentifier.NormalWeb);
        this.AddClassEntries(entries);
        this.ProcessAllEntries(entries);

        // Normal is created through the class path only when no user paragraph entry produced a
        // style with that name.
        if (!this.hasNormalStyle)
            this.GetOrCreateParagraphStyle(StringTable.cgza(1247737308));

        // Cycles are broken last, after every entry has set its base.
        this.BreakBaseStyleCycles();
    }

    /// <summary>
    /// Passes that defer entries repeat until one of them handles nothing. A final pass then
    /// handles whatever is left, even entries whose named style is still missing. For example, if X
    /// names Y and Y is queued after X, pass one makes Y and skips X, pass two makes X, and pass
    /// three handles nothing. The loop therefore ends only if etcu keeps handled entries from being
    /// seen again.
    /// </summary>
    private void ProcessAllEntries(StyleEntryList entries)
    {
        while (this.ProcessEntries(entries, true))
        {
        }
        this.ProcessEntries(entries, false);
    }

    private bool ProcessEntries(StyleEntryList entries, bool deferUnresolved)
    {
        bool flag = false;
        var enumerator = new StyleEntryEnumerator(entries);
        while (enumerator.etct())
        {
            StyleEntry2 entry = enumerator.etcv();
            if (deferUnresolved)
            {
                // When deferring, an entry is skipped if its azpe() info, after PreferBuiltInName,
                // is not marked by bojl, matches no document style by name or alias, and is not a
                // built-in name.
                BuiltInStyleInfo info = PreferBuiltInName(entry.azpe());
                if (info != null && !info.bojl() && this.FindStyle(info.bojj(), info.bojk()) == null &&
                    !IsBuiltInName(info.bojj()))
                    continue;
            }

            // A non-User identifier goes to the built-in path, a User entry with azpd() set goes
            // to the alias path, and every other entry goes to the user path.
            if (entry.azpa() != ZenbeMex.StyleIdentifier.User)
                this.CreateBuiltInEntryStyle(entry);
            else if (entry.azpd())
                this.CreateAliasEntryStyle(entry);
            else
                this.CreateUserEntryStyle(entry);
            enumerator.etcu();
            flag = true;
        }

        return flag;
    }

    /// <summary>
    /// Returns null for null or bojl-marked info. Otherwise it prefers a document style matching
    /// the name or aliases, then a built-in copy of the requested type, and finally creates a new
    /// user paragraph style.
    /// </summary>
    private Style ResolveBaseStyle(BuiltInStyleInfo info, AW.StyleType type)
    {
        if (info == null || info.bojl())
            return null;

        Style style1 = this.FindStyle(info.bojj(), info.bojk());
        if (style1 != null)
            return style1;

        var style2 = this.CopyBuiltInStyle(info.bojj(), type, true);
        if (style2 != null)
            return style2;

        return this.CreateUserStyle(info.bojj(), info.bojk(), AW.StyleType.Paragraph, false);
    }

    /// <summary>
    /// Walks the fiva() chain of every style and records each code on the path. When a code
    /// repeats, every code on that path is marked in the counter. Every marked style then gets
    /// 12287 through fiuf and is passed to fiwt. For example, C to A to B to A records [C, A, B],
    /// finds A again and marks all three, C included.
    /// </summary>
    private void BreakBaseStyleCycles()
    {
        var counter = new ChangeCounter();
        var objList = new IndexList();

        foreach (Style style1 in this.GetStyles())
        {
            objList.djhr();
            objList.djhr(style1.fiuj());
            Style style2 = style1.fiva();
            while (style2 != null)
            {
                if (objList.djhv(style2.fiuj()))
                {
                    for (int index = 0; index < objList.djhx(); ++index)
                        counter[objList[index]] = 0;
                    // Setting style2 to null ends the walk for this style once a repeat has been
                    // marked.
                    style2 = null;
                }
                else
                {
                    objList.djhr(style2.fiuj());
                    style2 = style2.fiva();
                }
            }
        }

        var cursor = counter.evhc();
        while (cursor.evhm())
        {
            var id = cursor.evhq();
            var style = this.GetStyles().fiwt(id, false);
            style.fiuf(12287);
            this.GetStyles().fiwt(style);
        }
    }

    /// <summary>
    /// Prefers an existing style matching the name or aliases, then a built-in paragraph copy.
    /// Otherwise it creates a user paragraph style and clears both of its property sets.
    /// </summary>
    private Style GetOrCreateNextStyle(string name, string[] aliases)
    {
        var style = this.FindStyle(name, aliases);
        if (style != null)
            return style;

        style = this.CopyBuiltInStyle(name, ZenbeMex.StyleType.Paragraph, false);
        if (style != null)
            return style;

        style = this.CreateUserStyle(name, aliases, AW.StyleType.Paragraph, false);
        style.fiuu().bedj();
        style.fiuv().bedj();
        return style;
    }

    /// <summary>
    /// The partner is always of the opposite type. A source type other than Paragraph or Character
    /// gives no partner, and an existing match of the wrong type also returns null, so no link is
    /// made.
    /// </summary>
    private Style GetOrCreateLinkedStyle(string name, string[] aliases, ZenbeMex.StyleType sourceType)
    {
        AW.StyleType type;
        switch (sourceType)
        {
            case ZenbeMex.StyleType.Paragraph:
                type = ZenbeMex.StyleType.Character;
                break;

            case ZenbeMex.StyleType.Character:
                type = ZenbeMex.StyleType.Paragraph;
                break;

            default:
                return null;
        }

        var style1 = this.FindStyle(name, aliases);
        if (style1 != null)
        {
            if (style1.Type != type)
                return null;
            return style1;
        }

        // A new user partner is created only when no built-in copy of the partner type exists, and
        // its property sets are cleared.
        var style2 = this.CopyBuiltInStyle(name, type, false);
        if (style2 != null)
            return style2;
        style1 = this.CreateUserStyle(name, aliases, type, false);
        style1.fiuu().bedj();
        style1.fiuv().bedj();
        return style1;
    }

    /// <summary>
    /// Drops the style's current link first; the partner's old link is dropped as well when the
    /// style is built-in. A null partner only unlinks. Otherwise each side gets the other's code,
    /// and both directions are offered to RememberLink.
    /// </summary>
    private void LinkStyles(Style style, Style linked)
    {
        this.UnlinkStyle(style);
        if (linked != null && style.BuiltIn)
            this.UnlinkStyle(linked);
        if (linked == null)
            return;
        style.fiuh(linked.fiuj());
        linked.fiuh(style.fiuj());
        this.RememberLink(style, linked);
        this.RememberLink(linked, style);
    }

    private void UnlinkStyle(Style style)
    {
        // The old partner, found by the fium() code, loses its back-link as well, so no one-sided
        // link remains.
        var linked = this.GetStyles().fiwt(style.fium(), false);
        if (linked != null)
            linked.fiuh(12287);
        style.fiuh(12287);
    }

    private void RememberLink(Style style, Style linked)
    {
        // Only a built-in paragraph style is recorded, keyed by its partner's code, so only
        // character partners of built-in paragraph styles are renamed later.
        if (!style.BuiltIn || style.Type != AW.StyleType.Paragraph)
            return;
        var aliases = style.Aliases;
        // An empty alias array becomes null, so RenameLinkedCharacterStyles skips its alias loop.
        if (aliases.Length == 0)
            aliases = null;
        this.linkedNames[linked.fiuj()] = new BuiltInStyleInfo(style.Name, aliases);
    }

    /// <summary>
    /// Adds the code to visited before recursing into the fiuk() base, so a repeated code stops the
    /// recursion; the base is appended before the style itself. The recursion depth equals the
    /// length of the base chain.
    /// </summary>
    private void CollectBaseFirst(int styleCode, UniqueSet<int> visited, IndexList order)
    {
        if (visited.eiea(styleCode))
            return;
        visited.eidy(styleCode);

        var style = this.GetStyles().fiwt(styleCode, false);
        if (style != null && style.fiuk() != 12287)
            this.CollectBaseFirst(style.fiuk(), visited, order);
        order.djhr(styleCode);
    }

    private void AddHtmlEntry(StyleEntryList entries, string name, AW.StyleType type, AW.StyleIdentifier identifier)
    {
        GetStyleName(identifier);
        // A queue entry with DefaultEntryProperties goes first when ahvu(name, flag) holds, where
        // the flag is false only for the web-paragraph key. An entry with the name's own
        // definitions is always queued after it.
        if (this.definitionReader.ahvu(name, name != StringTable.cgza(1247024177)))
            entries.ebhj(new StyleEntry2(name, identifier, DefaultEntryProperties, type, false));
        var list = this.definitionReader.ahvv(name);
        entries.ebhj(new StyleEntry2(name, identifier, list, type, false));
    }

    private void CreateBuiltInEntryStyle(StyleEntry2 entry)
    {
        // The entry key is kept for caching, while the style is looked up under the identifier's
        // canonical name. The result is cached even when it is null.
        string empty1 = entry.azoz();
        string empty2 = GetStyleName(entry.azpa());

        var style = this.CreateStyleFromProperties(entry.azpb(), new StyleLookupKey(empty2, entry.azpa()), true, entry.azpc());
        if (StringHelper.dwlf(empty1))
            this.knownStyles[empty1] = style;
    }

    private static string GetStyleName(ZenbeMex.StyleIdentifier identifier)
    {
        // The identifier is formatted with no fallback name, then passed through
        // ResolveStringAlias to get the style name.
        return WordEnumConverter.ResolveStringAlias(WordEnumConverter.FormatStyleIdentifier(identifier, string.Empty));
    }

    /// <summary>
    /// Queues class entries in a fixed order: paragraph alias entries, classes with web-paragraph
    /// definitions (recorded in values), paragraph alias entries selected by ahvx, the remaining
    /// classes as paragraph entries, then character entries, character alias entries, table entries
    /// for classes in values, and finally table-key entries. A class that is not in values gets its
    /// paragraph entry before its empty-key table entry; a class in values gets the table entry
    /// first.
    /// </summary>
    private void AddClassEntries(StyleEntryList entries)
    {
        var values = new UniqueSet<string>();
        foreach (var owner in this.definitionReader.ahvu())
        {
            if (this.definitionReader.ahvw(StringTable.cgza(1247024177), owner))
                entries.ebhj(new StyleEntry2(owner, ZenbeMex.StyleIdentifier.User, DefaultEntryProperties, ZenbeMex.StyleType.Paragraph,
                    true));
        }

        foreach (var str in this.definitionReader.ahvu())
        {
            var list = this.definitionReader.ahvu(StringTable.cgza(1247024177), str);
            if (list.Count > 0)
            {
                values.eidy(str);
                entries.ebhj(new StyleEntry2(str, ZenbeMex.StyleIdentifier.User, list, ZenbeMex.StyleType.Paragraph,
                    false));
            }
        }

        foreach (var key in this.definitionReader.ahvu())
        {
            if (this.definitionReader.ahvx(key))
                entries.ebhj(new StyleEntry2(key, ZenbeMex.StyleIdentifier.User, DefaultEntryProperties, ZenbeMex.StyleType.Paragraph,
                    true));
        }

        foreach (var str in this.definitionReader.ahvu())
        {
            if (!values.eiea(str))
            {
                var list = this.definitionReader.ahvu(str);
                entries.ebhj(new StyleEntry2(str, ZenbeMex.StyleIdentifier.User, list, ZenbeMex.StyleType.Paragraph,
                    false));
                // The table entry uses an empty key and is queued only when the class has
                // definitions.
                if (list.Count > 0)
                    entries.ebhj(new StyleEntry2(string.Empty, ZenbeMex.StyleIdentifier.User, list,
                        ZenbeMex.StyleType.Table, false));
            }
        }

        foreach (var str in this.definitionReader.ahvu())
        {
            var list = this.definitionReader.ahvu(StringTable.cgza(1247103157), str);
            entries.ebhj(new StyleEntry2(str, ZenbeMex.StyleIdentifier.User, list, ZenbeMex.StyleType.Character, false));
        }

        foreach (var key in this.definitionReader.ahvu())
        {
            if (this.definitionReader.ahvw(StringTable.cgza(1247103157), key))
            {
                var list = this.definitionReader.ahvu(key);
                // A character alias entry is queued even without definitions, using the shared
                // default list.
                if (list.Count == 0)
                    list = DefaultEntryProperties;
                entries.ebhj(new StyleEntry2(key, ZenbeMex.StyleIdentifier.User, list,
                    ZenbeMex.StyleType.Character, true));
            }
        }

        foreach (var str in this.definitionReader.ahvu())
        {
            if (values.eiea(str))
            {
                var list = this.definitionReader.ahvu(str);
                if (list.Count > 0)
                    entries.ebhj(new StyleEntry2(string.Empty, ZenbeMex.StyleIdentifier.User, list,
                        ZenbeMex.StyleType.Table, false));
                entries.ebhj(new StyleEntry2(str, ZenbeMex.StyleIdentifier.User, list, ZenbeMex.StyleType.Paragraph,
                    false));
            }
        }

        foreach (var str in this.definitionReader.ahvu())
        {
            var list = this.definitionReader.ahvu(StringTable.cgza(1247037764), str);
            entries.ebhj(new StyleEntry2(str, ZenbeMex.StyleIdentifier.User, list, ZenbeMex.StyleType.Table, false));
        }
    }

    /// <summary>
    /// Handles alias entries, for paragraph and character types only. If the key is already
    /// registered, a paragraph style is reset with element defaults and a character style is left
    /// as it is. Otherwise the style is built with applyDefaults set and stored, possibly as null;
    /// a later hit on that null does nothing, because ResetStyle returns on null.
    /// </summary>
    private void CreateAliasEntryStyle(StyleEntry2 entry)
    {
        var empty = entry.azoz();
        Style style;

        Dictionary<string, Style> styles;
        switch (entry.azpc())
        {
            case ZenbeMex.StyleType.Paragraph:
                styles = this.paragraphStyles;
                break;

            case ZenbeMex.StyleType.Character:
                styles = this.characterStyles;
                break;

            default:
                return;
        }

        if (styles.TryGetValue(empty, out style))
        {
            if (entry.azpc() == ZenbeMex.StyleType.Paragraph)
                ResetStyle(style, true, null, null);
            return;
        }

        var identifier = BuiltInStyles.ResolveStyle(empty, entry.azpc());
        style = this.CreateStyleFromProperties(entry.azpb(), identifier, true, entry.azpc());
        styles.Add(empty, style);
    }

    /// <summary>
    /// The indexer replaces any earlier style stored under the same key. Only paragraph entries
    /// build with element defaults, and only paragraph results update the Normal tracking flags.
    /// </summary>
    private void CreateUserEntryStyle(StyleEntry2 entry)
    {
        var empty = entry.azoz();
        Dictionary<string, Style> styles;
        switch (entry.azpc())
        {
            case ZenbeMex.StyleType.Paragraph: styles = this.paragraphStyles; break;
            case ZenbeMex.StyleType.Character: styles = this.characterStyles; break;
            case ZenbeMex.StyleType.Table: styles = this.tableStyles; break;
            default: return;
        }

        var identifier = BuiltInStyles.ResolveStyle(empty, entry.azpc());
        bool flag = entry.azpc() == ZenbeMex.StyleType.Paragraph;
        var style1 = this.CreateStyleFromProperties(entry.azpb(), identifier, flag, entry.azpc());
        styles[empty] = style1;
        if (style1 == null || style1.Type != ZenbeMex.StyleType.Paragraph)
            return;
        bool flag2 = empty.Equals(StringTable.cgza(1247737308), StringComparison.OrdinalIgnoreCase);
        if (flag2)
            this.hasNormalFormatting = true;
        if (style1.Name.Equals(StringTable.cgza(1247737308), StringComparison.OrdinalIgnoreCase))
            this.hasNormalStyle = true;
        // A code-0 paragraph style with formatting marks Normal as formatted. If it came from a
        // non-Normal key and no Normal style exists yet, its two property sets are copied onto
        // Normal through ResetStyle.
        if (style1.fiuj() == 0 && (style1.fiuu().bedi() > 0 || style1.fiuv().bedi() > 0))
        {
            this.hasNormalFormatting = true;
            if (!flag2 && !this.hasNormalStyle)
                ResetStyle(this.GetOrAddStyle(StringTable.cgza(1247737308), null, AW.StyleType.Paragraph, false), false, style1.fiuu(),
                    style1.fiuv());
        }
    }

    /// <summary>
    /// Reads every property bag, in order, with the last value winning for name, base, next and
    /// link. A bag matching the drop pair marks the name so that nothing is built. Returns null
    /// when the name is marked, when no bag is non-empty, when the name equals the
    /// DefaultParagraphFont name, or for a table style with a real base. Otherwise it finds or
    /// creates the style, links it, sets its next style, resets it with the gathered properties and
    /// sets its base.
    /// </summary>
    private Style CreateStyleFromProperties(List<PropertyBag2> properties, StyleLookupKey key, bool applyDefaults, ZenbeMex.StyleType type)
    {
        bool flag = false;
        BuiltInStyleInfo nameInfo = new BuiltInStyleInfo(key.ecnp());
        BuiltInStyleInfo baseInfo = null;
        BuiltInStyleInfo nextInfo = null;
        // Starting from the marked value means LinkStyles still runs when no link property
        // appears, clearing any existing link; setting linkInfo to null skips LinkStyles entirely.
        BuiltInStyleInfo linkInfo = BuiltInStyleInfo.boji;
        ParagraphFormat3 paragraphFormat = new ParagraphFormat3();
        PropertyBag4 objList = new PropertyBag4();
        foreach (var item in properties)
        {
            if (item.byxy() > 0)
                flag = true;
            if (item.byxt(StringTable.cgza(1247735762), StringTable.cgza(1247735749)))
            {
                nameInfo = BuiltInStyleInfo.boji;
            }
            else
            {
                BuiltInStyleInfo nameValue = BuiltInStyleInfo.bojj(StringTable.cgza(1247735717), item);
                if (nameValue != null)
                {
                    nameInfo = nameValue;
                    // An explicit name turns off element defaults, even when the caller asked for
                    // them.
                    applyDefaults = false;
                }

                BuiltInStyleInfo baseValue = BuiltInStyleInfo.bojj(StringTable.cgza(1247734702), item);
                if (baseValue != null)
                    baseInfo = baseValue;
                BuiltInStyleInfo nextValue = BuiltInStyleInfo.bojj(StringTable.cgza(1247735688), item);
                if (nextValue != null)
                    nextInfo = nextValue;
                BuiltInStyleInfo linkValue = BuiltInStyleInfo.bojj(StringTable.cgza(1247735667), item);
                if (linkValue != null)
                    linkInfo = linkValue;
                this.ReadProperties(paragraphFormat, objList, item, type == ZenbeMex.StyleType.Character);
            }
        }

        if (nameInfo.bojl() || !flag || StringHelper.dwli(nameInfo.bojj(), GetStyleName(ZenbeMex.StyleIdentifier.DefaultParagraphFont)))
            return null;

        if (type == ZenbeMex.StyleType.Table && baseInfo != null && !baseInfo.bojl())
            return null;

        var baseStyle = this.ResolveBaseStyle(baseInfo, type);
        nameInfo = PreferBuiltInName(nameInfo);
        Style linkedStyle = null;

        // When element defaults apply and the key's built-in style is already linked, linking is
        // skipped so the built-in link stays.
        if (applyDefaults && IsLinkedBuiltIn(key.ecnq()))
            linkInfo = null;

        if (linkInfo != null && !linkInfo.bojl() && !linkInfo.bojj(nameInfo))
            linkedStyle = this.GetOrCreateLinkedStyle(linkInfo.bojj(), linkInfo.bojk(), type);

        Style nextStyle = null;
        if (nextInfo != null && !nextInfo.bojl() && type == ZenbeMex.StyleType.Paragraph)
            nextStyle = this.GetOrCreateNextStyle(nextInfo.bojj(), nextInfo.bojk());

        var style3 = this.GetOrAddStyle(nameInfo.bojj(), nameInfo.bojk(), type, applyDefaults);

        if (linkInfo != null)
            this.LinkStyles(style3, linkedStyle);
        if (nextStyle != null)
            style3.fiug(nextStyle.fiuj());

        // Codes 0 and 10 are the paragraph and character default bases. For these, a real base
        // property skips the reset and flags, so their existing formatting is kept.
        bool obj = style3.fiuj() == 0 || style3.fiuj() == 10;

        if (baseInfo == null || baseInfo.bojl() || !obj)
        {
            ResetStyle(style3, applyDefaults, paragraphFormat, objList);
            // Code 11, the table default base, never takes the visibility and priority flags.
            if (style3.fiuj() != 11)
                ApplyStyleFlags(style3, properties);
        }

        // Normal and DefaultParagraphFont keep their bases. A marked base writes 12287; a base of
        // another type is replaced by this type's default base code.
        if (baseInfo != null && style3.StyleIdentifier != ZenbeMex.StyleIdentifier.Normal &&
            style3.StyleIdentifier != ZenbeMex.StyleIdentifier.DefaultParagraphFont)
        {
            if (baseInfo.bojl())
            {
                style3.fiuf(12287);
            }
            else
            {
                int styleId = baseStyle.Type != type ? GetDefaultBaseCode(type) : baseStyle.fiuj();
                style3.fiuf(styleId);
            }
        }

        return style3;
    }

    /// <summary>
    /// When the main name is not built-in but an alias is, the first built-in alias becomes the
    /// name and the old name goes to the front of the aliases. For example, "MyHead" with ["Heading
    /// 1", "x"] becomes "Heading 1" with ["MyHead", "x"].
    /// </summary>
    private static BuiltInStyleInfo PreferBuiltInName(BuiltInStyleInfo info)
    {
        if (info == null || info.bojl() || info.bojk() == null || info.bojk().Length == 0 || IsBuiltInName(info.bojj()))
            return info;

        string str = null;
        foreach (string name in info.bojk())
        {
            if (IsBuiltInName(name))
            {
                str = name;
                break;
            }
        }

        if (str == null)
            return info;

        var stringList = new List<string>(info.bojk().Length + 1);
        stringList.Add(info.bojj());
        foreach (string str2 in info.bojk())
        {
            if (str2 != str)
                stringList.Add(str2);
        }

        return new BuiltInStyleInfo(str, stringList.ToArray());
    }

    private static bool IsBuiltInName(string name)
    {
        // Checks the built-in StyleCollection.fixd() collection, not the document's own styles.
        var style = StyleCollection.fixd().fiwt(name, false);
        return style != null && style.BuiltIn;
    }

    private static bool IsLinkedBuiltIn(ZenbeMex.StyleIdentifier identifier)
    {
        // User styles never count; otherwise the built-in style must have a fium() code other than
        // 12287.
        if (identifier == ZenbeMex.StyleIdentifier.User)
            return false;
        var style = StyleCollection.fixd().fiwt(identifier, false);
        return style != null && style.fium() != 12287;
    }

    /// <summary>
    /// The name is tried first, then aliases in array order, and the first hit wins.
    /// </summary>
    private Style FindStyle(string name, string[] aliases)
    {
        var style = this.GetStyles().fiwt(name, false);
        if (style == null && aliases != null)
        {
            foreach (string alias in aliases)
            {
                style = this.GetStyles().fiwt(alias, false);
                if (style != null)
                    break;
            }
        }

        return style;
    }

    private Style AddBuiltInStyle(AW.StyleIdentifier identifier)
    {
        var style = StyleCollection.fixd().fiwt(identifier, false);
        if (style == null)
            return null;
        // Copies by name so the built-in's type is used, which means the type check in
        // CopyBuiltInStyle always passes.
        return this.CopyBuiltInStyle(style.Name, style.Type, true);
    }

    /// <summary>
    /// Copies only a style that is built-in in the fixd() collection. On a type mismatch it still
    /// copies by name into the document but returns null.
    /// </summary>
    private Style CopyBuiltInStyle(string name, ZenbeMex.StyleType type, bool byName)
    {
        var style = StyleCollection.fixd().fiwt(name, false);
        Style style2 = null;
        if (style != null && style.BuiltIn)
        {
            if (style.Type != type)
                byName = true;

            style2 = this.CopyStyle(style, new ChangeCounter(), byName);

            // Visibility and priority options from fixf(), when present for the identifier,
            // override the values copied from the source.
            var options = StyleCollection.fixd().fixf()[style2.StyleIdentifier];
            if (options != null)
            {
                style2.SemiHidden = options.GetIsSemiHidden();
                style2.IsQuickStyle = options.GetIsQuickStyle();
                style2.Priority = options.GetPriority();
            }

            if (style.Type != type)
                style2 = null;
        }

        return style2;
    }

    /// <summary>
    /// Copies recursively, with copied mapping each source code to its new code. A built-in
    /// identifier already in the document, or a user style found by name when byName is set, is
    /// reused instead of copied. The base is copied first, so its code is known when it is written.
    /// </summary>
    private Style CopyStyle(Style source, ChangeCounter copied, bool byName)
    {
        if (source == null)
            return null;

        var styleId = copied[source.fiuj()];
        if (!ChangeCounter.evhg(styleId))
            return this.GetStyles().fiwt(styleId, false);

        Style style;
        if (source.StyleIdentifier != ZenbeMex.StyleIdentifier.User)
        {
            style = this.GetStyles().fiwt(source.StyleIdentifier, false);
            if (style != null)
                return style;
        }
        else if (byName)
        {
            style = this.GetStyles().fiwt(source.Name, false);
            if (style != null)
                return style;
        }

        var style2 = this.CopyStyle(source.fiva(), copied, byName);
        string visibleName;

        // A known style code is kept; any other code is replaced by a fresh code from fixh().
        var empty = StyleIdentifierMapper.IsKnownStyleCode(source.fiuj()) ? source.fiuj() : this.GetStyles().fixh();
        visibleName = this.MakeUniqueName(source.Name);

        var style1 = Style.fiuf(source.Type, empty, source.StyleIdentifier, visibleName);
        style1.Priority = source.Priority;
        style1.SemiHidden = source.SemiHidden;
        style1.fiuf(source.fiuo());
        style1.UnhideWhenUsed = source.UnhideWhenUsed;
        style1.AutomaticallyUpdate = source.AutomaticallyUpdate;
        style1.IsQuickStyle = source.IsQuickStyle;
        source.fiuu().eekw((BorderStyleTarget) style1.fiuu());
        source.fiuv().eekw((BorderStyleTarget) style1.fiuv());

        // A character style copied under a changed name has dhcq and dhcb set to 24.
        if (source.Type == ZenbeMex.StyleType.Character && visibleName != source.Name)
        {
            style1.fiuv().dhcq(24);
            style1.fiuv().dhcb(24);
        }

        this.GetStyles().fixk(style1);
        // The mapping is stored before the linked and next styles are copied, so a pair linked to
        // each other finds this copy through the mapping instead of recursing forever.
        copied[source.fiuj()] = style1.fiuj();

        var style3 = this.CopyStyle(source.fivc(), copied, byName);
        var style4 = this.CopyStyle(source.fivb(), copied, byName);

        // 12287 is written for a missing base, linked or next style; a linked copy also gets a
        // back-link to this style.
        style1.fiuf(style2 != null ? style2.fiuj() : 12287);
        if (style3 != null)
        {
            style1.fiuh(style3.fiuj());
            style3.fiuh(style1.fiuj());
        }
        else
        {
            style1.fiuh(12287);
        }

        style1.fiug(style4 != null ? style4.fiuj() : 12287);
        return style1;
    }

    /// <summary>
    /// Clears both property sets and writes fixed defaults by type: a paragraph gets base 0, 240
    /// with Multiple, and the other values below; a character gets base 10; a table style gets
    /// zeros in fizh(). Element defaults are applied next, then the given paragraph format (skipped
    /// for character styles) and font properties, so these are written after the defaults.
    /// </summary>
    private static void ResetStyle(Style style, bool applyHtmlDefaults, ParagraphFormat3 paragraphFormat, PropertyBag4 fontProperties)
    {
        if (style == null)
            return;

        style.fiuu().bedj();
        style.fiuv().bedj();

        if (style.Type == ZenbeMex.StyleType.Paragraph || style.Type == ZenbeMex.StyleType.Table)
        {
            style.fiuu().cghu(100);
            style.fiuu().cgid(true);
            style.fiuu().cghw(100);
            style.fiuu().cgif(true);
        }

        if (style.Type == ZenbeMex.StyleType.Paragraph)
        {
            style.fiuf(0);
            style.fiuu().cghe(0);
            style.fiuu().cghn(0);
            style.fiuu().cghq(0);
            style.fiuu().cghs(240);
            style.fiuu().cghf(ZenbeMex.LineSpacingRule.Multiple);
            style.fiuu().cghn(false);
            style.fiuu().cgir(true);
            style.fiuu().cghl(false);
            style.fiuu().cgib(false);
            style.fiuu().cghf(ZenbeMex.OutlineLevel.BodyText);
            style.fiuu().cghf(new Shading());
            style.fiuu().cghf(ParagraphAlignment.Left);
            style.fiuu().cghf(new TabStopCollection());
            style.fiuv().dhbr(StringTable.cgza(1247023730));
            style.fiuv().dhcc(StringTable.cgza(1247023730));
            style.fiuv().dhca(StringTable.cgza(1247023730));
            style.fiuv().dhbr((PropertyId) 131075);
            style.fiuv().dhcq(24);
            style.fiuv().dhcb(24);
            style.fiuv().dhbr(ColorValue.azgt);
            style.fiuv().dhbq(ZenbeMex.Underline.None);
            style.fiuv().dhbq(QyrKind.Baseline);
            style.fiuv().dhcx(0);
            style.fiuv().dhce(1033);
            style.fiuv().dhbz(1025);
            style.fiuv().dhcu(1033);
        }

        if (style.Type == ZenbeMex.StyleType.Character)
            style.fiuf(10);

        var tableStyle = style as ZenbeMex.TableStyle;
        if (tableStyle != null)
        {
            tableStyle.fizh().bjco(0);
            tableStyle.fizh().bjdg(0);
            tableStyle.fizh().bjdi(0);
        }

        if (applyHtmlDefaults)
            ApplyHtmlDefaults(style);

        if (paragraphFormat != null && style.Type != ZenbeMex.StyleType.Character)
            paragraphFormat.eekw((BorderStyleTarget) style.fiuu());

        fontProperties?.eekw((BorderStyleTarget) style.fiuv());
    }

    /// <summary>
    /// Sets element defaults by identifier: num1 is written to both dhcq and dhcb, flag1 and flag2
    /// each write a BoolValue pair, and flag3 zeroes the two values that ResetStyle set to 100. For
    /// example, Heading1 gets 48 and dhcx(36) with flag1. Identifiers not listed here are left
    /// unchanged.
    /// </summary>
    private static void ApplyHtmlDefaults(Style style)
    {
        int num1 = 0;
        bool flag1;
        string str = null;
        bool flag2;
        bool flag3 = false;
        flag1 = false;
        flag2 = false;

        switch (style.StyleIdentifier)
        {
            case ZenbeMex.StyleIdentifier.Heading1:
                num1 = 48;
                style.fiuv().dhcx(36);
                flag1 = true;
                break;
            case ZenbeMex.StyleIdentifier.Heading2:
                num1 = 36;
                flag1 = true;
                break;
            case ZenbeMex.StyleIdentifier.Heading3:
                num1 = 27;
                flag1 = true;
                break;
            case ZenbeMex.StyleIdentifier.Heading4:
                num1 = 24;
                flag1 = true;
                break;
            case ZenbeMex.StyleIdentifier.Heading5:
                num1 = 20;
                flag1 = true;
                break;
            case ZenbeMex.StyleIdentifier.Heading6:
                num1 = 15;
                flag1 = true;
                break;
            case ZenbeMex.StyleIdentifier.Hyperlink:
                style.fiuv().dhbr(ColorValue.azbq);
                style.fiuv().dhbq(ZenbeMex.Underline.Single);
                break;
            case ZenbeMex.StyleIdentifier.FollowedHyperlink:
                style.fiuv().dhbr(ColorValue.azfp);
                style.fiuv().dhbq(ZenbeMex.Underline.Single);
                break;
            case ZenbeMex.StyleIdentifier.Emphasis:
                flag2 = true;
                break;
            case ZenbeMex.StyleIdentifier.Strong:
                flag1 = true;
                break;
            case ZenbeMex.StyleIdentifier.HtmlAddress:
                flag3 = true;
                flag2 = true;
                break;
            case ZenbeMex.StyleIdentifier.HtmlCode:
            case ZenbeMex.StyleIdentifier.HtmlKeyboard:
            case ZenbeMex.StyleIdentifier.HtmlTypewriter:
                str = StringTable.cgza(1247023619);
                num1 = 20;
                break;
            case ZenbeMex.StyleIdentifier.HtmlCite:
            case ZenbeMex.StyleIdentifier.HtmlDefinition:
            case ZenbeMex.StyleIdentifier.HtmlVariable:
                flag2 = true;
                break;
            case ZenbeMex.StyleIdentifier.HtmlSample:
                str = StringTable.cgza(1247023619);
                break;
            case ZenbeMex.StyleIdentifier.HtmlPreformatted:
                flag3 = true;
                style.fiuu().cghf(new TabStopCollection());
                // Sixteen left tab stops at multiples of 45.8: 45.8, 91.6 and so on, up to 732.8.
                for (int index = 1; index <= 16; ++index)
                    style.fiuu().cgic().Add((double) index * 45.8, ZenbeMex.TabAlignment.Left,
                        ZenbeMex.TabLeader.None);
                str = StringTable.cgza(1247023619);
                num1 = 20;
                break;
        }

        if (flag3)
        {
            style.fiuu().cghu(0);
            style.fiuu().cgid(false);
            style.fiuu().cghw(0);
            style.fiuu().cgif(false);
        }

        if (num1 > 0)
        {
            style.fiuv().dhcq(num1);
            style.fiuv().dhcb(num1);
        }

        if (StringHelper.dwlf(str))
        {
            style.fiuv().dhbr(str);
            style.fiuv().dhcc(str);
            style.fiuv().dhca(str);
            style.fiuv().dhbr((PropertyId) 131075);
        }

        if (flag1)
        {
            style.fiuv().dhbq(BoolValue.bdni);
            style.fiuv().dhbz(BoolValue.bdni);
        }

        if (!flag2)
            return;
        style.fiuv().dhbr(BoolValue.bdni);
        style.fiuv().dhcb(BoolValue.bdni);
    }

    /// <summary>
    /// Prefers a document match by name or aliases, then a built-in copy, which is reset and given
    /// its own code through fiug (the call that takes the next style's code in
    /// CreateStyleFromProperties). A match of the wrong type leads to a new user style with a
    /// uniquely suffixed name.
    /// </summary>
    private Style GetOrAddStyle(string name, string[] aliases, AW.StyleType type, bool applyDefaults)
    {
        var style = this.FindStyle(name, aliases);
        if (style == null)
        {
            style = this.CopyBuiltInStyle(name, type, applyDefaults);
            if (style != null)
            {
                ResetStyle(style, applyDefaults, null, null);
                style.fiug(style.fiuj());
            }
        }

        if (style != null && style.Type == type)
        {
            if (style.BuiltIn)
            {
                // A built-in match receives the requested name and aliases through AddAlias, after
                // fixl.
                this.GetStyles().fixl(style);
                this.AddAlias(style, name);
                if (aliases != null)
                {
                    foreach (string alias in aliases)
                        this.AddAlias(style, alias);
                }
            }

            return style;
        }

        return this.CreateUserStyle(name, aliases, type, applyDefaults);
    }

    /// <summary>
    /// A name equal to the style's own name is skipped. The linked partner, when present, receives
    /// the same alias plus the fixed suffix, made unique.
    /// </summary>
    private void AddAlias(Style style, string alias)
    {
        if (alias == style.Name)
            return;
        style.fiug(this.MakeUniqueName(alias));
        var linked = style.fivc();
        if (linked == null)
            return;
        linked.fiug(this.MakeUniqueName(alias + StringTable.cgza(1247733770)));
    }

    /// <summary>
    /// A fresh code comes from fixh() and the name is made unique. The default base for the type is
    /// set, and the style is added before its aliases are registered, so MakeUniqueName sees it.
    /// The reset comes last.
    /// </summary>
    private Style CreateUserStyle(string name, string[] aliases, AW.StyleType type, bool applyDefaults)
    {
        var empty = this.GetStyles().fixh();
        name = this.MakeUniqueName(name);
        var style = Style.fiuf(type, empty, AW.StyleIdentifier.User, name);
        style.fiuf(GetDefaultBaseCode(type));
        this.GetStyles().fixk(style);

        if (aliases != null)
        {
            foreach (string alias in aliases)
                this.GetStyles().fiwt(style, this.MakeUniqueName(alias));
        }

        ResetStyle(style, applyDefaults, null, null);
        return style;
    }

    /// <summary>
    /// 0, 10 and 11 are the paragraph, character and table default bases; any other type gets
    /// 12287.
    /// </summary>
    private static int GetDefaultBaseCode(ZenbeMex.StyleType type)
    {
        switch (type)
        {
            case ZenbeMex.StyleType.Paragraph: return 0;
            case ZenbeMex.StyleType.Character: return 10;
            case ZenbeMex.StyleType.Table: return 11;
            default: return 12287;
        }
    }

    /// <summary>
    /// Appends increasing numbers until no style has the name. For example, if "Quote" and "Quote1"
    /// exist, the result is "Quote2".
    /// </summary>
    private string MakeUniqueName(string name)
    {
        var style = this.GetStyles().fiwt(name, false);
        if (style == null)
            return name;
        int num = 0;
        string str;
        do
        {
            ++num;
            str = name + FormatHelper.FormatIntCurrent(num);
            style = this.GetStyles().fiwt(str, false);
        } while (style != null);

        return str;
    }

    private void AddHyperlinkEntries(StyleEntryList entries)
    {
        var list1 = this.definitionReader.ahvu(false);
        var list2 = this.definitionReader.ahvu(true);

        // If either list has definitions, the empty one gets the shared default list. If both are
        // empty, both entries stay empty and CreateStyleFromProperties returns null for them.
        if (list1.Count > 0 || list2.Count > 0)
        {
            if (list1.Count == 0)
                list1 = DefaultEntryProperties;
            if (list2.Count == 0)
                list2 = DefaultEntryProperties;
        }

        entries.ebhj(new StyleEntry2(StringTable.cgza(1247024265), ZenbeMex.StyleIdentifier.Hyperlink, list1, ZenbeMex.StyleType.Character,
            false));
        entries.ebhj(new StyleEntry2(string.Empty, ZenbeMex.StyleIdentifier.FollowedHyperlink, list2,
            ZenbeMex.StyleType.Character, false));
    }

    /// <summary>
    /// Heading element names get their heading style. A web-paragraph element that is not a leaf
    /// goes through GetWebParagraphStyle, whose result is used only when GetTopFlag holds.
    /// Everything else falls back to Normal.
    /// </summary>
    private Style GetParagraphStyle()
    {
        var type1 = this.styleWriter.GetTopElement();
        var identifier1 = ParseHeading(type1.Value());
        if (identifier1 != ZenbeMex.StyleIdentifier.Nil)
            return this.GetOrCreateKnownStyle(type1.Value(), identifier1, ZenbeMex.StyleType.Paragraph);
        if (type1.Value() == StringTable.cgza(1247024177) && !type1.IsLeaf())
        {
            Style style = this.GetWebParagraphStyle();
            if (this.styleWriter.GetTopFlag())
                return style;
        }
        return this.GetOrCreateKnownStyle(string.Empty, ZenbeMex.StyleIdentifier.Normal, ZenbeMex.StyleType.Paragraph);
    }

    private Style GetWebParagraphStyle()
    {
        // The element's first class takes precedence; without one, the web-paragraph style cached
        // or created under its element key is used.
        var str = this.GetFirstClassName();
        if (StringHelper.dwlf(str))
            return this.GetParagraphStyleByClass(str);
        Style style;
        if (this.knownStyles.TryGetValue(StringTable.cgza(1247024177), out style))
            return style;
        return this.GetOrCreateKnownStyle(StringTable.cgza(1247024177), ZenbeMex.StyleIdentifier.NormalWeb, ZenbeMex.StyleType.Paragraph);
    }

    private static ZenbeMex.StyleIdentifier ParseHeading(string name)
    {
        // Returns Nil for any name other than the six heading names.
        if (!(name == StringTable.cgza(1247609144)))
        {
            if (name == StringTable.cgza(1247609143))
                return ZenbeMex.StyleIdentifier.Heading2;
            if (name == StringTable.cgza(1247609134))
                return ZenbeMex.StyleIdentifier.Heading3;
            if (name == StringTable.cgza(1247609125))
                return ZenbeMex.StyleIdentifier.Heading4;
            if (name == StringTable.cgza(1247609116))
                return ZenbeMex.StyleIdentifier.Heading5;
            return name == StringTable.cgza(1247609099) ? ZenbeMex.StyleIdentifier.Heading6 : ZenbeMex.StyleIdentifier.Nil;
        }

        return ZenbeMex.StyleIdentifier.Heading1;
    }

    private static ZenbeMex.StyleIdentifier ResolveInlineStyle(string name, string target, string classValue, string styleValue)
    {
        if (!(name == StringTable.cgza(1247024265)))
        {
            if (name == StringTable.cgza(1247650274))
                return ZenbeMex.StyleIdentifier.Emphasis;
            return name == StringTable.cgza(1247613272) ? ZenbeMex.StyleIdentifier.Strong : ZenbeMex.StyleIdentifier.Nil;
        }

        // A link element maps to Hyperlink only when target is non-null and dwlf fails for both
        // classValue and styleValue.
        if (target != null && !StringHelper.dwlf(classValue) && !StringHelper.dwlf(styleValue))
            return ZenbeMex.StyleIdentifier.Hyperlink;
        return ZenbeMex.StyleIdentifier.Nil;
    }

    private Style GetOrCreateKnownStyle(string name, ZenbeMex.StyleIdentifier identifier, ZenbeMex.StyleType type)
    {
        Style style;
        if (this.knownStyles.TryGetValue(name, out style))
            return style;
        // Asking for Hyperlink first makes sure FollowedHyperlink exists too.
        if (identifier == ZenbeMex.StyleIdentifier.Hyperlink)
            this.GetOrCreateKnownStyle(string.Empty, ZenbeMex.StyleIdentifier.FollowedHyperlink,
                ZenbeMex.StyleType.Character);
        style = this.GetStyles().fiwt(identifier, false);
        if (style == null)
        {
            // A missing style is created under the identifier's canonical name, reset with element
            // defaults and passed to czol before being cached.
            style = this.GetOrAddStyle(GetStyleName(identifier), null, type, true);
            ResetStyle(style, true, null, null);
            this.czol(style);
        }

        if (StringHelper.dwlf(name))
            this.knownStyles.Add(name, style);
        return style;
    }

    private Style GetParagraphStyleByClass(string className)
    {
        // The suffix is stripped before the cache lookup, so a class with and without a listed
        // suffix shares one style.
        className = StripSuffix(className);
        Style style;
        if (this.paragraphStyles.TryGetValue(className, out style))
            return style;
        var key = BuiltInStyles.ResolveStyle(className, ZenbeMex.StyleType.Paragraph);
        // A name that resolves to a built-in style is added and reset with element defaults;
        // otherwise GetOrCreateParagraphStyle builds it from definitions.
        if (key.ecnr())
        {
            style = this.GetOrAddStyle(key.ecnp(), null, ZenbeMex.StyleType.Paragraph, true);
            ResetStyle(style, true, null, null);
        }

        if (style == null)
            style = this.GetOrCreateParagraphStyle(className);
        if (style != null)
        {
            this.czol(style);
            this.paragraphStyles.Add(className, style);
        }

        return style;
    }

    private static string StripSuffix(string name)
    {
        foreach (var str in ClassSuffixes)
        {
            var length = name.Length - str.Length;
            // length > 0 means a name equal to a suffix is returned unchanged rather than becoming
            // empty.
            if (length > 0 && name.EndsWith(str, StringComparison.Ordinal))
                return name.Substring(0, length);
        }

        return name;
    }

    /// <summary>
    /// Unlike the paragraph lookup, no suffix is stripped; a found style is returned before czol,
    /// which runs only for newly made styles.
    /// </summary>
    private Style GetCharacterStyleByClass(string className)
    {
        Style style;
        if (this.characterStyles.TryGetValue(className, out style))
            return style;
        if (style == null)
            style = this.GetOrCreateCharacterStyle(className);
        if (style != null)
        {
            this.czol(style);
            this.characterStyles.Add(className, style);
        }

        return style;
    }

    private void ReadProperties(ParagraphFormat3 paragraphFormat, PropertyBag4 fontProperties, PropertyBag2 properties, bool isCharacter)
    {
        // An empty bag writes nothing. A null paragraph format skips propertyWriter, and a null
        // font bag skips listWriter.
        if (properties.byxy() == 0)
            return;

        if (paragraphFormat != null)
            this.propertyWriter.bbdd(paragraphFormat, properties, false);

        if (fontProperties == null)
            return;

        this.listWriter.bxrw(fontProperties, properties, true, isCharacter, false);
    }

    /// <summary>
    /// Flags are only ever set to true and never cleared. When several bags give a priority, the
    /// last valid one wins.
    /// </summary>
    private static void ApplyStyleFlags(Style style, List<PropertyBag2> properties)
    {
        foreach (var item in properties)
        {
            if (item.byxv(StringTable.cgza(1247735654)) == StringTable.cgza(1247739767))
                style.SemiHidden = true;

            if (item.byxv(StringTable.cgza(1247735631)) == StringTable.cgza(1247739767))
                style.UnhideWhenUsed = true;

            if (item.byxv(StringTable.cgza(1247735600)) == StringTable.cgza(1247739767))
                style.Locked = true;

            if (item.byxv(StringTable.cgza(1247735577)) == StringTable.cgza(1247159308))
                style.AutomaticallyUpdate = true;

            if (item.byxv(StringTable.cgza(1247735554)) == StringTable.cgza(1247739767))
                style.IsQuickStyle = true;

            int val = ReadPriority(item);
            if (val >= 0)
                style.Priority = val;
        }
    }

    /// <summary>
    /// An integer value is masked with 32767 and capped at 99. For example, 40 gives 40, 150 gives
    /// 99, 40000 masks to 7232 and gives 99, and -1 masks to 32767 and gives 99. A non-integer
    /// value, or one for which adyr is true, gives -1, which ApplyStyleFlags ignores.
    /// </summary>
    private static int ReadPriority(PropertyBag2 properties)
    {
        double num = properties.byxx(StringTable.cgza(1247735530));
        if (!MathUtil.adyr(num))
        {
            int int32 = MathUtil.adyo(num);
            if (int32 == num)
            {
                int int16 = int32 & 32767;

                if (int16 < 0 || int16 > 99)
                    return 99;

                return int16;
            }
        }

        return -1;
    }

    private string GetFirstClassName()
    {
        // Only the first name counts, lowercased to match the cache keys; no names gives null.
        string[] names = this.styleWriter.GetTopElement().Names();
        if (names.Length != 0)
            return names[0].ToLowerInvariant();
        return null;
    }
}
