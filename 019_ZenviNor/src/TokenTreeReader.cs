/// <seealso cref="TokenTreeReader" />
internal sealed class TokenTreeReader
{
    #region Constants

    /// <summary>
    /// Token codes compared against PathTokenizer.NextToken results; TokenEnd marks the end of
    /// input.
    /// </summary>
    private const int TokenEnd = -1;

    private const int TokenListStart = 1;

    private const int TokenListEnd = 2;

    private const int TokenName = 3;

    private const int TokenAlias = 4;

    private const int TokenHandleStart = 5;

    private const int TokenHandleEnd = 6;

    private const int TokenPattern = 7;

    #endregion Constants

    #region Fields

    protected PathTokenizer reader;

    /// <summary>
    /// The lookahead token: every method reads it on entry and leaves the next unconsumed token in
    /// it.
    /// </summary>
    protected int token;

    protected ObjectGraphWalker typeResolver;

    protected IDynamicAccessor builder;

    #endregion Fields

    #region Constructors

    public TokenTreeReader(PathTokenizer reader, ObjectGraphWalker typeResolver, IDynamicAccessor builder)
    {
        this.reader = reader;
        this.typeResolver = typeResolver;
        this.builder = builder;
        // Primes the lookahead so that the first read call can test the current token.
        this.token = reader.NextToken();
    }

    #endregion Constructors

    #region Methods

    #region Public Methods

    /// <summary>
    /// A list start reads a whole list. A name reads one item and succeeds only when it ends the
    /// input, so trailing tokens give null. Any other starting token gives null.
    /// </summary>
    public object ReadValue()
    {
        if (this.token == TokenListStart)
        {
            return this.ReadList();
        }

        if (this.token == TokenName)
        {
            object func;
            func = this.ReadItem();

            if (this.token == TokenEnd)
            {
                return func;
            }
        }

        return null;
    }

    /// <summary>
    /// Reads ListStart, then a first item that becomes the parent, then any mix of nested lists and
    /// items, each passed to builder.SetField with that parent, then ListEnd. Example: ListStart,
    /// name A, name B, ListEnd builds A and calls SetField(A, B). A failure anywhere returns null,
    /// with the lookahead left where it stopped.
    /// </summary>
    public object ReadList()
    {
        if (this.token != TokenListStart)
        {
            return null;
        }

        token = reader.NextToken();
        object entity;
        entity = this.ReadItem();
        if (entity == null)
        {
            return null;
        }

        // Handle starts and pattern tokens also begin an item, since ReadItem accepts them.
        for (; (token == TokenListStart) ||
               (token == TokenName) ||
               (token == TokenHandleStart) ||
               (token == TokenPattern);
        )
        {
            if (token == TokenListStart)
            {
                object subEntity;
                subEntity = this.ReadList();
                if (subEntity == null)
                {
                    return null;
                }

                builder.SetField(entity, subEntity);
            }
            else
            {
                object subEntity;
                subEntity = this.ReadItem();
                if (subEntity == null)
                {
                    return null;
                }

                builder.SetField(entity, subEntity);
            }
        }

        if (token != TokenListEnd)
        {
            return null;
        }

        // Consumes the list end so that the caller's lookahead is past this list.
        token = reader.NextToken();

        return entity;
    }

    /// <summary>
    /// An item is an optional HandleStart, Name, HandleEnd prefix, followed by either a pattern
    /// token or a name with an optional alias. The prefix name is kept in vEntityHandle and later
    /// stored in asui on a pattern result.
    /// </summary>
    public object ReadItem()
    {
        string vEntityHandle;
        vEntityHandle = null;

        if (this.token == TokenHandleStart)
        {
            token = reader.NextToken();
            if (token != TokenName)
            {
                return null;
            }

            vEntityHandle = reader.asmn.ToString();
            token = reader.NextToken();

            if (token != TokenHandleEnd)
            {
                return null;
            }

            token = reader.NextToken();
        }

        if (token == TokenPattern)
        {
            token = reader.NextToken();

            ObjectGraphWalker.PathPattern vPattern;
            // A pattern token yields a new pattern built around a ReferenceEntry with 0 and
            // "CadBlockInsert"; no name is read.
            vPattern = new ObjectGraphWalker.bud(new ReferenceEntry(0, "CadBlockInsert"));
            if (vEntityHandle != null)
            {
                vPattern.asui = vEntityHandle;
            }

            return vPattern;
        }

        if (this.token != TokenName)
        {
            return null;
        }

        string vEntityName;
        vEntityName = reader.asmn.ToString();
        token = reader.NextToken();

        // The name SEQEND is resolved by builder.Acquire instead of by type lookup.
        if (vEntityName.Equals("SEQEND"))
        {
            return this.builder.Acquire();
        }

        string vHandle;
        vHandle = vEntityName; // backup

        string vPendHandle;
        vPendHandle = null;
        // An alias replaces the name as the key given to builder.GetValue, while the type is still
        // looked up from the original name.
        if (token == TokenAlias)
        {
            vPendHandle = reader.asmn.ToString();
            vHandle = vPendHandle;

            token = reader.NextToken();
        }

        int vObjectType;
        vObjectType = typeResolver.GetIndex(vEntityName);
        // A type index of 0 means the name is not known, and the item fails.
        if (vObjectType == 0)
        {
            return null;
        }

        object vRetval;
        vRetval = this.builder.GetValue(vObjectType, vHandle);

        // GetType equality matches PathPattern exactly, so a derived type receives neither the
        // handle nor the RequireValue mark.
        if ((vEntityHandle != null) &&
            (vRetval.GetType() == typeof(ObjectGraphWalker.PathPattern)))
        {
            ObjectGraphWalker.PathPattern vPattern;
            vPattern = (ObjectGraphWalker.PathPattern)vRetval;
            vPattern.asui = vEntityHandle;
        }

        if ((vPendHandle != null) &&
            (vRetval.GetType() == typeof(ObjectGraphWalker.PathPattern)))
        {
            ((ObjectGraphWalker.PathPattern)vRetval).RequireValue = true;
        }

        return vRetval;
    }

    #endregion Public Methods

    #endregion Methods
}
