/// <summary>
/// Builds a style sheet from parser callbacks, and InitializeStyleSheet must run first because
/// every other method uses styleSheet. Each Begin method, and the Add methods for child, charset,
/// import, selector and unknown rules, creates a rule through the loader's ojm factory with a
/// numeric type code and the current top as parent, then pushes it. EndRule pops that rule and
/// attaches it. WriteProperty fills currentDeclarations, which the style, page and page-margin
/// openers point at their rule's block.
/// </summary>
internal sealed class StyleSheetBuilder : IObjectTable, IPropertyWriter
{
    /// <summary>
    /// The top of the stack is the innermost open rule, and every push needs a matching EndRule.
    /// </summary>
    private System.Collections.Generic.Stack<ICssRule> ruleStack;

    private StyleSheetContext styleSheet;

    /// <summary>
    /// WriteProperty writes here, and the field is null until a style, page or page-margin rule is
    /// begun.
    /// </summary>
    private DeclarationBlock currentDeclarations;

    private ParseContext parseContext;

    private IDocumentLoader loader;

    private BaseNode ownerNode;

    public StyleSheetBuilder(IDocumentLoader fug, ParseContext cgvo, BaseNode flfw)
    {
        this.loader = fug;
        this.parseContext = cgvo;
        this.ownerNode = flfw;
        this.ruleStack = new System.Collections.Generic.Stack<ICssRule>();
    }

    public IRuleContainer GetStyleSheet()
    {
        return this.styleSheet;
    }

    /// <summary>
    /// Returns null on an empty stack, so top-level rules are created with a null parent.
    /// </summary>
    public ICssRule PeekCurrent()
    {
        if (this.ruleStack.Count == 0)
        {
            return null;
        }

        return this.ruleStack.Peek();
    }

    public void Push(ICssRule owner)
    {
        this.ruleStack.Push(owner);
    }

    /// <summary>
    /// With an owner node, the sheet comes from its binding resolver, and otherwise it is created
    /// fresh. Either way, SetOwner links it to the parse context and the owner.
    /// </summary>
    public void InitializeStyleSheet()
    {
        if (this.ownerNode != null)
        {
            var resolver = (IBindingResolver)this.ownerNode.__na67759d47034f26af408083a().__n5eaa14832e3cb3c4f8878164();
            this.styleSheet = (StyleSheetContext)resolver.Bind(string.Empty, StringDecoder.DecodeString(312695487));
        }
        else
        {
            this.styleSheet = new StyleSheetContext();
        }

        this.styleSheet.SetOwner(this.parseContext, this.ownerNode);
    }

    public void __n1bc46d539e3eebe1ebb56fe3()
    {
    }

    public void BeginStyleRule()
    {
        // ojm receives the enclosing rule as parent because PeekCurrent is evaluated before Push,
        // and the following PeekCurrent then returns the new rule itself.
        this.Push(this.loader.__n69fe2856098ba40ddd34047b().ojm(1, this.styleSheet, this.PeekCurrent()));
        this.currentDeclarations = (DeclarationBlock)((CssStyleDeclaration2)this.PeekCurrent()).GetOptions();
    }

    public void EndRule()
    {
        // Stack.Pop throws InvalidOperationException on an empty stack, so EndRule calls must not
        // outnumber pushes.
        ICssRule local = this.ruleStack.Pop();

        if (this.ruleStack.Count == 0)
        {    
            ((CssRuleList)this.styleSheet.CssRules).bipl(local);
        }
        else
        {
            var tparent = this.PeekCurrent();
            // Only a type-4 parent takes the child into its list, and under any other parent the
            // popped rule is attached nowhere here. For example, a type-1 rule inside a type-4
            // rule lands in that rule's list, and the type-4 rule reaches the sheet when it is
            // popped last.
            if (tparent.Type == 4)
            {
                ((CssRuleList)((CssStyleDeclaration)tparent).GetSelectors()).bipl(local);
            }
        }

        // Declarations are cleared only when a type-1 rule ends, not after page or page-margin
        // rules.
        if (local.Type == 1)
        {
            this.currentDeclarations = null;
        }
    }

    /// <summary>
    /// Copies the modifiers into the new type-4 rule before pushing it, and leaves
    /// currentDeclarations unchanged.
    /// </summary>
    public void AddChildRules(System.Collections.Generic.IList<ExpressionNode2> modifers)
    {
        var supportsRule = (CssStyleDeclaration)this.loader.__n69fe2856098ba40ddd34047b().ojm(4, this.styleSheet, this.PeekCurrent());
        var conditionChildren = supportsRule.GetDeclarations();
        foreach (var item in modifers)
        {
            conditionChildren.Add(item);
        }

        this.Push(supportsRule);
    }

    public void BeginPageRule()
    {
        var keyframesRule = this.loader.__n69fe2856098ba40ddd34047b().ojm(5, this.styleSheet, this.PeekCurrent());
        this.currentDeclarations = (DeclarationBlock)((FontFaceRule)keyframesRule).GetDeclarations();
        this.Push(keyframesRule);
    }

    /// <summary>
    /// Pushes nothing, so no EndRule pairs with it.
    /// </summary>
    public void AddNamespace(string prefix, string uri)
    {
        this.styleSheet.GetNamespaceManager().AddNamespace(prefix, uri);
    }

    public void AddCharsetRule(string condition)
    {
        var fontface = (FontFaceRule2)this.loader.__n69fe2856098ba40ddd34047b().ojm(11, this.styleSheet, this.PeekCurrent());
        fontface.SetFontFamily(condition);
        this.Push(fontface);
    }

    public void AddImportRule(string query)
    {
        var meddiaRule = (ICaptioned)this.loader.__n69fe2856098ba40ddd34047b().ojm(2, this.styleSheet, this.PeekCurrent());
        meddiaRule.SetCaption(query);
        this.Push(meddiaRule);
    }

    public void AddSelectorRule(string prefix, System.Collections.Generic.IList<ExpressionNode2> s)
    {
        var pageRule = (CssStyleRule)this.loader.__n69fe2856098ba40ddd34047b().ojm(3, this.styleSheet, this.PeekCurrent());
        pageRule.SetCssBody(prefix);
        var pageChildren = pageRule.GetRuleCollection();

        foreach (var item in s)
        {
            pageChildren.Add(item);
        }

        this.Push(pageRule);
    }

    public void BeginPageMarginRule()
    {
        var fontFaceRule = (IDocumentNode2)this.loader.__n69fe2856098ba40ddd34047b().ojm(6, this.styleSheet, this.PeekCurrent());
        this.currentDeclarations = (DeclarationBlock)fontFaceRule.GetContext();
        this.Push(fontFaceRule);
    }

    public void AddUnknownRule(string cssText)
    {
        var unknownRule = (fxm)this.loader.__n69fe2856098ba40ddd34047b().ojm(0, this.styleSheet, this.PeekCurrent());
        unknownRule.CssText = cssText;
        this.Push(unknownRule);
    }

    public void AddExistingRule(IRuleContainer dec)
    {
        // Only a CssStyleRule top can own the given sheet. SetParentRule runs regardless, and on a
        // mismatch the error is reported rather than thrown.
        var pageParent = this.PeekCurrent() as CssStyleRule;

        ((StyleSheetContext)dec).SetParentRule(this.styleSheet);

        if (pageParent == null)
        {
            var message = string.Format(StringDecoder.DecodeString(312638569), this.PeekCurrent().Type);

            this.parseContext.__n054a89c9feef3de1c5a182cd().__n3f05cde3bb05665296b9acff(new DecodeException2(message));
            return;
        }

        ((StyleSheetContext)dec).SetOwnerRule(this.PeekCurrent());
        pageParent.SetOwner(dec);
    }

    public void AddRuleTargets(StyleDefinition[] rules)
    {
        var topStyle = this.PeekCurrent();

        // The foreach casts each element to ResourceReferenceBase. Only type-1 and type-6 tops
        // receive the elements, and other types ignore the list.
        foreach (ResourceReferenceBase r in rules)
        {
            switch (topStyle.Type)
            {
                case 1:
                    {
                        var styleRule = (CssStyleDeclaration2)topStyle;
                        styleRule.GetDeclaration().aheo(r);
                        break;
                    }

                case 6:
                    {
                        var pageMarginRule = (CssRule)topStyle;
                        pageMarginRule.GetSelector().aheo(r);
                        break;
                    }
            }
        }
    }

    public void WriteProperty(string name_0, Context2 expr, bool impt)
    {
        // Names are lowercased before lookup, so "Color" and "color" resolve alike. A result of -1
        // means the name is unknown, which is reported at the end.
        var prop = this.parseContext.cshl(name_0.ToLowerInvariant());
        if (prop != -1)
        {
            BaseFontResolver base_val = this.parseContext.csho(prop);
            // When cshp is false, the value is parsed here and stored with its importance flag.
            // When it is true, the binder applies the value itself and receives this builder as
            // the writer.
            if (!this.parseContext.cshp(prop))
            {
                var nval = base_val.CreateExpression(expr, this.parseContext);

                // A result whose code is not 2 throws only when the expression's
                // __n3e50055970a61cd72dff2346() is non-null.
                if (nval.GetCode() != 2)
                {
                    if (expr.__n3e50055970a61cd72dff2346() != null)
                    {
                        throw ErrorFactory.CreateValueError(name_0);
                    }
                }

                this.currentDeclarations.SetProperty(prop, nval, impt);
                return;
            }

            (base_val as PropertyBinderBase).ApplyValue(this.parseContext, this, expr, impt);
            return;
        }

        this.parseContext.__n054a89c9feef3de1c5a182cd().__n3f05cde3bb05665296b9acff(new DecodeException2(string.Format(StringDecoder.DecodeString(312638538), name_0)));
    }
}
