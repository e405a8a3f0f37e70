/*
 * Turns a single node into a PropertyBag5 by choosing a rule object and letting it write into a
 * fresh RuleSink. The rule table is built lazily on the first Translate call, then reused for the
 * rest of the dispatcher's life. Several rules receive the shared MatchContext or the extendedMode
 * flag given at construction. Nodes whose prefix equals one particular string go to a dedicated
 * fallback rule; every other node goes to the rule returned by cuai. Either way, the rule receives
 * the dispatcher's options.
 */
using ZenbeMex;
using System.Runtime;

internal sealed partial class HandlerDispatcher
{
    /// <summary>
    /// Passed unchanged to every ApplyElement call.
    /// </summary>
    private readonly ngj options;
    /// <summary>
    /// Created at the end of EnsureRules, alongside the fallback rule.
    /// </summary>
    private EmptyHandler emptyHandler;
    /// <summary>
    /// Null until the first Translate; afterwards it is non-null and serves as the sign that
    /// EnsureRules has already run.
    /// </summary>
    private ItemMap<RuleBase> rules;
    /// <summary>
    /// Handed to every rule whose constructor takes a context, so RequestFilter,
    /// ParagraphLevelWriter, jfj, muw, hez and FieldNodeWriter all share this one instance.
    /// </summary>
    private readonly MatchContext matchContext;
    /// <summary>
    /// Assigned only by EnsureRules, so it is null before the first Translate.
    /// </summary>
    private nyy fallbackRule;
    /// <summary>
    /// Forwarded to each rule constructor that accepts the flag; fixed for the dispatcher's
    /// lifetime.
    /// </summary>
    private readonly bool extendedMode;

    /// <summary>
    /// Stores the arguments only; no rules are built until Translate is first called.
    /// </summary>
    internal HandlerDispatcher(MatchContext context, ngj options, bool extendedMode)
    {
        matchContext = context;
        this.options = options;
        this.extendedMode = extendedMode;
    }

    internal PropertyBag5 Translate(INode2 node)
    {
        // Must run first because fallbackRule is created there and would otherwise still be null.
        EnsureRules();

        // A new sink per call keeps output from different nodes apart; its afsl result is what the
        // caller receives.
        RuleSink sink = new RuleSink();

        // Nodes with this one prefix bypass the per-node rule choice entirely.
        if (node.GetPrefix() == StringTable2.Lookup(-2076717281))
            fallbackRule.ApplyElement(node, sink, options);
        else
        {
            // Every other node goes to the rule that cuai returns for it.
            cuai(node).ApplyElement(node, sink, options);
        }

        return sink.afsl();
    }

    /// <summary>
    /// Builds the table once. The early return makes later calls cheap and keeps the same rule
    /// instances, with any state they hold, across translations.
    /// </summary>
    private void EnsureRules()
    {
        if ((rules != null))
        {
            return;
        }

        // Assigned before it is filled, so from here on the null check treats the table as built.
        rules = new ItemMap<RuleBase>(false);
        // Each entry maps a string-table key to a new rule object; rules that need the shared
        // context or the extendedMode flag get it through their constructor.
        rules.Add(StringTable2.Lookup(-2076887082), (RuleBase)new RequestFilter(matchContext, extendedMode));
        rules.Add(StringTable2.Lookup(-2076432872), (RuleBase)new DefaultSpanRules());
        rules.Add(StringTable2.Lookup(-2076432875), (RuleBase)new tlp());
        rules.Add(StringTable2.Lookup(-2076432889), (RuleBase)new ElementWriter5());
        rules.Add(StringTable2.Lookup(-2076432847), (RuleBase)new aqt());
        // swn is added again under another key further down; each key gets its own instance.
        rules.Add(StringTable2.Lookup(-2076432851), (RuleBase)new swn());
        rules.Add(StringTable2.Lookup(-2076873746), (RuleBase)new DefaultAttributeHandler());
        rules.Add(StringTable2.Lookup(-2076431336), (RuleBase)new sjb());
        rules.Add(StringTable2.Lookup(-2076849670), (RuleBase)new edj());
        rules.Add(StringTable2.Lookup(-2076431274), (RuleBase)new DefaultShapeStyle3(extendedMode));
        rules.Add(StringTable2.Lookup(-2076873809), (RuleBase)new DocumentPropertiesWriter());
        rules.Add(StringTable2.Lookup(-2076802111), (RuleBase)new ProtocolHandlerRule(extendedMode));
        rules.Add(StringTable2.Lookup(-2076442001), (RuleBase)new MimeTypeRule());
        rules.Add(StringTable2.Lookup(-2076873741), (RuleBase)new DefaultEntries());
        rules.Add(StringTable2.Lookup(-2076432808), (RuleBase)new CustomStyleWriter());
        rules.Add(StringTable2.Lookup(-2076743103), (RuleBase)new ExtraCommandRule());
        rules.Add(StringTable2.Lookup(-2076764499), (RuleBase)new ElementAttributeWriter());
        rules.Add(StringTable2.Lookup(-2076432811), (RuleBase)new ConditionalRequirementRule());
        rules.Add(StringTable2.Lookup(-2076357894), (RuleBase)new mpe());
        rules.Add(StringTable2.Lookup(-2076432826), (RuleBase)new DefaultRuleProvider());
        rules.Add(StringTable2.Lookup(-2076849706), (RuleBase)new tst());
        rules.Add(StringTable2.Lookup(-2076874210), (RuleBase)new ContentWriter2());
        rules.Add(StringTable2.Lookup(-2076956521), (RuleBase)new qej());
        rules.Add(StringTable2.Lookup(-2076432772), (RuleBase)new bbv());
        rules.Add(StringTable2.Lookup(-2076432789), (RuleBase)new DefaultNoteWriter());
        rules.Add(StringTable2.Lookup(-2076406570), (RuleBase)new eow());
        rules.Add(StringTable2.Lookup(-2076721029), (RuleBase)new swn());
        rules.Add(StringTable2.Lookup(-2076432798), (RuleBase)new wim());
        rules.Add(StringTable2.Lookup(-2076441978), (RuleBase)new bhr());
        rules.Add(StringTable2.Lookup(-2076873786), (RuleBase)new plq());
        rules.Add(StringTable2.Lookup(-2076982213), (RuleBase)new ihx());
        rules.Add(StringTable2.Lookup(-2076432751), (RuleBase)new ParagraphLevelWriter(matchContext));
        rules.Add(StringTable2.Lookup(-2076431348), (RuleBase)new ParagraphSpacingStyle(extendedMode));
        rules.Add(StringTable2.Lookup(-2076431301), (RuleBase)new StrokeStyleRenderer(extendedMode));
        rules.Add(StringTable2.Lookup(-2076431310), (RuleBase)new SectionStyleWriter(extendedMode));
        rules.Add(StringTable2.Lookup(-2076431319), (RuleBase)new zv(extendedMode));
        rules.Add(StringTable2.Lookup(-2076431328), (RuleBase)new obg(extendedMode));
        rules.Add(StringTable2.Lookup(-2076431265), (RuleBase)new LineStyleWriter(extendedMode));
        rules.Add(StringTable2.Lookup(-2076982218), (RuleBase)new PlaceholderWriter());
        rules.Add(StringTable2.Lookup(-2076432754), (RuleBase)new rrv());
        rules.Add(StringTable2.Lookup(-2076906007), (RuleBase)new kqb());
        rules.Add(StringTable2.Lookup(-2076875024), (RuleBase)new RenderDefaultPart());
        rules.Add(StringTable2.Lookup(-2076873754), (RuleBase)new DefaultPartRule());
        rules.Add(StringTable2.Lookup(-2076432711), (RuleBase)new ElementStyleApplier2());
        // jfj is added under two keys, as separate instances that share the same MatchContext.
        rules.Add(StringTable2.Lookup(-2076940194), (RuleBase)new jfj(matchContext));
        rules.Add(StringTable2.Lookup(-2076940112), (RuleBase)new muw(matchContext));
        rules.Add(StringTable2.Lookup(-2076357940), (RuleBase)new PassThroughProcessor());
        rules.Add(StringTable2.Lookup(-2076432716), (RuleBase)new DefaultStyleProcessor());
        rules.Add(StringTable2.Lookup(-2076325595), (RuleBase)new cmh());
        rules.Add(StringTable2.Lookup(-2076441969), (RuleBase)new PropertyRecordTranslator(extendedMode));
        rules.Add(StringTable2.Lookup(-2076441298), (RuleBase)new qpj());
        rules.Add(StringTable2.Lookup(-2076432734), (RuleBase)new jlg());
        rules.Add(StringTable2.Lookup(-2076999572), (RuleBase)new nba());
        rules.Add(StringTable2.Lookup(-2076440749), (RuleBase)new NestedListRule());
        rules.Add(StringTable2.Lookup(-2076432673), (RuleBase)new udv());
        rules.Add(StringTable2.Lookup(-2076936445), (RuleBase)new jfj(matchContext));
        rules.Add(StringTable2.Lookup(-2076441968), (RuleBase)new xqx(extendedMode));
        rules.Add(StringTable2.Lookup(-2076887490), (RuleBase)new TextSpacingRule(extendedMode));
        rules.Add(StringTable2.Lookup(-2076441258), (RuleBase)new pai());
        rules.Add(StringTable2.Lookup(-2076936282), (RuleBase)new hwt());
        rules.Add(StringTable2.Lookup(-2076887514), (RuleBase)new lmu());
        rules.Add(StringTable2.Lookup(-2076432683), (RuleBase)new ejg());
        rules.Add(StringTable2.Lookup(-2076890855), (RuleBase)new sok());
        rules.Add(StringTable2.Lookup(-2076940135), (RuleBase)new wac());
        rules.Add(StringTable2.Lookup(-2076798995), (RuleBase)new inh());
        rules.Add(StringTable2.Lookup(-2076316669), (RuleBase)new mdb());
        rules.Add(StringTable2.Lookup(-2076426420), (RuleBase)new fce());
        rules.Add(StringTable2.Lookup(-2076358169), (RuleBase)new thz(extendedMode));
        rules.Add(StringTable2.Lookup(-2076432702), (RuleBase)new wub());
        rules.Add(StringTable2.Lookup(-2076431338), (RuleBase)new EntryAttributesWriter(extendedMode));
        rules.Add(StringTable2.Lookup(-2076873820), (RuleBase)new hez(matchContext));
        // ElementListBuilder is added under three keys and FieldNodeWriter under two, each time as
        // a fresh object.
        rules.Add(StringTable2.Lookup(-2076432644), (RuleBase)new ElementListBuilder());
        rules.Add(StringTable2.Lookup(-2076873776), (RuleBase)new FieldNodeWriter(matchContext));
        rules.Add(StringTable2.Lookup(-2076432664), (RuleBase)new rxb());
        rules.Add(StringTable2.Lookup(-2076190439), (RuleBase)new ElementListBuilder());
        rules.Add(StringTable2.Lookup(-2076873777), (RuleBase)new FieldNodeWriter(matchContext));
        rules.Add(StringTable2.Lookup(-2076190443), (RuleBase)new ElementListBuilder());
        rules.Add(StringTable2.Lookup(-2076874521), (RuleBase)new ShapeAttributeWriter4());
        rules.Add(StringTable2.Lookup(-2076896311), (RuleBase)new DocumentSignatureRule());
        rules.Add(StringTable2.Lookup(-2076887466), (RuleBase)new StyleInitializer());
        rules.Add(StringTable2.Lookup(-2076441959), (RuleBase)new LevelMarkerStyler(extendedMode));
        rules.Add(StringTable2.Lookup(-2076725846), (RuleBase)new NoteRenderer());
        rules.Add(StringTable2.Lookup(-2076190463), (RuleBase)new SectionBuilder());
        rules.Add(StringTable2.Lookup(-2076441256), (RuleBase)new DefaultThemeRules());
        // Created last in the method; Translate relies on fallbackRule being set once EnsureRules
        // returns.
        emptyHandler = new EmptyHandler();
        fallbackRule = new nyy();
    }
}
