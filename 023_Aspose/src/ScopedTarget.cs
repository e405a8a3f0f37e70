/*
 * Wraps an ArchiveIndex target and forwards its name, style, key and encoding queries to that
 * target cast to EncodedOutput. The constructor creates a SymbolSet session, registers this object
 * in its Completed, Written and Failed lists, and leaves a KeywordList registry resumed. The
 * Validate, Write and Report callbacks each suspend the registry, record a completion, entry or
 * error, and resume it in a finally block. Entries and errors are named by NameOf. GetGlyphMetrics
 * returns base metrics only for flags that the session contains.
 */
using System;
using System.Linq;

internal sealed partial class ScopedTarget : ArchiveIndex, OutputFormatter, IFontReader, Item2, IValidatable2, IWriter2
{
    private ArchiveIndex target;
    private SymbolSet session;
    private KeywordList registry;
    private object syncLock;
    private bool targetSet;

    /// <summary>
    /// The base constructor casts target to EncodedOutput for its full name, so a target of any
    /// other type throws InvalidCastException.
    /// </summary>
    internal ScopedTarget(ArchiveIndex target)
        : base(((EncodedOutput)target).GetFullName())
    {
        this.SetTarget(target);
        this.session = new SymbolSet();
        this.session.Completed.Add(this);
        this.session.Written.Add(this);
        this.session.Failed.Add(this);
        this.registry = new KeywordList();
        this.registry.Resume();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetPostScriptName()
    {
        return ((EncodedOutput)target).GetPostScriptName();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetFullName()
    {
        return ((EncodedOutput)target).GetFullName();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override FontStyle2 GetStyle()
    {
        return ((EncodedOutput)target).GetStyle();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetFamilyName()
    {
        return target.GetFamilyName();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override FontKey GetKey()
    {
        return ((EncodedOutput)target).GetKey();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override EncodingBase GetEncoding()
    {
        return ((EncodedOutput)target).GetEncoding();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public SymbolSet GetSession()
    {
        return this.session;
    }

    internal KeywordList GetRegistry()
    {
        return this.registry;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public EncodedOutput GetTarget()
    {
        return ResolveTarget();
    }

    /// <summary>
    /// Flags that are absent from the session yield null instead of metrics.
    /// </summary>
    public override FallbackSample GetGlyphMetrics(AccessFlag flag, LookupOptions options)
    {
        if (GetSession().Contains(flag))
        {
            return base.GetGlyphMetrics(flag, options);
        }
        return null;
    }

    internal void SetTarget(ArchiveIndex target)
    {
        this.target = target;
        this.targetSet = true;
    }

    /// <summary>
    /// The finally block restores the resumed state even when Complete throws, which keeps the
    /// registry in the state the constructor left it.
    /// </summary>
    void IValidatable2.Validate(object sender)
    {
        try
        {
            this.registry.Suspend();
            this.registry.Complete();
        }
        finally
        {
            this.registry.Resume();
        }
    }

    void IWriter2.Write(object sender, ItemEventArgs e)
    {
        try
        {
            this.registry.Suspend();
            this.registry.AddEntry(this.NameOf(e.Item));
        }
        finally
        {
            this.registry.Resume();
        }
    }

    void Item2.Report(object sender, ItemEventArgs e)
    {
        try
        {
            this.registry.Suspend();
            this.registry.AddError(this.NameOf(e.Item));
        }
        finally
        {
            this.registry.Resume();
        }
    }

    /// <summary>
    /// A ValueWrapper's value is truncated to ushort and used as an index into this object's
    /// encoding. For example, 65537 looks up index 1.
    /// </summary>
    internal string NameOf(AccessFlag source)
    {
        ValueWrapper wrapper;
        if ((wrapper = source as ValueWrapper) != null)
        {
            var entry = ((EncodedOutput)this).GetEncoding().GetItem((ushort)wrapper.GetValue()) as AccessKinds;
            // The lookup result must be an AccessKinds, otherwise no name is returned.
            if (entry == null)
                return null;

            return entry.GetName();
        }

        AccessKinds kind;
        if ((kind = source as AccessKinds) != null)
        {
            return kind.GetName();
        }

        // Any source that is neither a ValueWrapper nor an AccessKinds falls back to the default
        // name.
        return AccessKinds.Default.GetName();
    }
}
