internal sealed partial class ResolvingNode : FontDescriptor, OutputFormatter, IFontReader, Item2, IValidatable2, IWriter2
{
	#region

	/// <summary>
	/// Every overriding property, and GetFamilyName, forwards to this descriptor; SetInner replaces
	/// it.
	/// </summary>
	private FontDescriptor evaluatorFunction;

    private SymbolSet hooks;

    private KeywordList entries;

    private object syncRoot;
    private bool initialized;

	#endregion

    /// <summary>
    /// The base receives evaluate.Descriptor before SetInner runs. The node then hands itself to
    /// hooks.fsl, fsm and fsn, once for each of its three handler interfaces.
    /// </summary>
    internal ResolvingNode(FontDescriptor evaluate) : base(evaluate.Descriptor) {
		SetInner(evaluate);

		hooks = new SymbolSet();

		hooks.fsl.d((IValidatable2)this);
		hooks.fsm.d((Item2)this);
		hooks.fsn.d((IWriter2)this);

		entries = new KeywordList();
		entries.c();
	}

    public override string FamilyName
    {
        get
        {
            return evaluatorFunction.FamilyName;
        }
    }

    public override string Descriptor
    {
        get
        {
            return evaluatorFunction.Descriptor;
        }
    }

    public override FontStyle2 Style
    {
        get
        {
            return evaluatorFunction.Style;
        }
    }

    public override string GetFamilyName()
    {
        return evaluatorFunction.GetFamilyName();
    }

    public override FontKey Key
    {
        get
        {
            return evaluatorFunction.Key;
        }
    }

    public override EncodingBase Encoding
    {
        get
        {
            return evaluatorFunction.Encoding;
        }
    }

	public SymbolSet GetHooks()
    {
		return hooks;
	}

	internal KeywordList GetEntries()
    {
		return entries;
	}

    public EncodedOutput GetOutput()
    {
        return GetInitializedInner();
    }

	/// <summary>
	/// Returns null without calling the base unless the hooks' mhq accepts the flag.
	/// </summary>
	public override FallbackSample GetGlyphMetrics(AccessFlag flag, LookupOptions options)
    {
        if (!GetHooks().mhq(flag))
        {
            return null;
        }

        return base.GetGlyphMetrics(flag, options);
    }

    internal void SetInner(FontDescriptor set)
    {
        evaluatorFunction = set;
        initialized = true;
    }

    void IValidatable2.Validate(object sender)
    {
		// Like the two handlers below, this runs entries.v() first. The finally block makes
		// entries.c() run even if the work in between throws.
		try {
			entries.v();
			entries.ntt();
        }
		finally {
			entries.c();
        }
    }

	void IWriter2.Write(object sender, ItemEventArgs e) {
		try {
			entries.v();
			entries.v(ResolveName(e.Item));
		}
		finally {
			entries.c();
        }
    }

	void Item2.gyiFd(object sender, ItemEventArgs e) {
		try {
			entries.v();
			entries.d(ResolveName(e.Item));
		}
		finally {
			entries.c();
		}
	}

	/// <summary>
	/// A ValueWrapper's value is cast to ushort and looked up through Encoding.WeiFv; the result is
	/// null when that lookup gives no AccessKinds. An AccessKinds flag supplies its own d(), and
	/// any other flag falls back to AccessKinds.v.
	/// </summary>
	internal string ResolveName(AccessFlag flag)
    {
        if (flag is ValueWrapper)
        {
            ValueWrapper wrapper = (ValueWrapper)flag;

            AccessKinds sub = this.Encoding.WeiFv((ushort)wrapper.GetValue()) as AccessKinds;

            if (sub == null)
            {
                return null;
			}

			return sub.d();
		}

		if (flag is AccessKinds)
        {
			return ((AccessKinds)flag).d();
		}

        return AccessKinds.v.d();
    }
}
