internal sealed partial class GrammarParser : SourceStateAdapter
{
    protected HandlerBase handler;

    protected ChannelState LexicalRules;

    protected RepeatLookahead Source;

    protected ExpressionRules expressionRules;

    protected DeclarationRules declarationRules;

    private int depth;

    /// <summary>
    /// Chains to the two-argument constructor with a fresh ParserState, so each parser built this
    /// way gets its own state.
    /// </summary>
    public GrammarParser(IColorSpaceResolver resolver) : this(resolver, new ParserState())
    {
    }

    /// <summary>
    /// Field initializers run before the base constructor, so Builder is already set when
    /// InitializeRules runs.
    /// </summary>
    protected IDynamicObject Builder = new DefaultProvider();

    public GrammarParser(IColorSpaceResolver resolver, ParserState state) : base(resolver, state)
    {
        this.InitializeRules();
    }
}
