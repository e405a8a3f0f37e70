using System.Collections.Generic;

/// <summary>
/// Part Factory.
/// </summary>
internal abstract class HandlerRegistry2
{
    /// <summary>
    /// A dictionary matching content types and their corresponding part factories.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, HandlerRegistry2> handlers = new System.Collections.Generic.Dictionary<string, HandlerRegistry2>();


    /// <summary>
    /// Initializer.
    /// </summary>
    static HandlerRegistry2()
    {
        // The table is filled only here and only read afterwards. Keys compare case-sensitively
        // with the default string comparer, and a repeated key would silently replace the earlier
        // entry.
        handlers[StringTable.cgza(1247103045)] = new AttributeParser();

        handlers[StringTable.cgza(1247207609)] = new FormattingWarningReader();

        handlers[StringTable.cgza(1247739312)] = new lvs();

        handlers[StringTable.cgza(1247748272)] = new FormatLossElementParser();

        handlers[StringTable.cgza(1246925201)] = new dqg();

        // From here on, the single tdw.edsn instance serves every one of these content types, so
        // any state it holds is shared among them.
        handlers[StringTable.cgza(1247680644)] = tdw.edsn;

        handlers[StringTable.cgza(1247742280)] = tdw.edsn;

        handlers[StringTable.cgza(1247742265)] = tdw.edsn;

        handlers[StringTable.cgza(1247742262)] = tdw.edsn;

        handlers[StringTable.cgza(1247742245)] = tdw.edsn;

        handlers[StringTable.cgza(1247262717)] = tdw.edsn;

        handlers[StringTable.cgza(1247742216)] = tdw.edsn;

        handlers[StringTable.cgza(1247571307)] = tdw.edsn;

        handlers[StringTable.cgza(1247103430)] = tdw.edsn;

        handlers[StringTable.cgza(1247211506)] = tdw.edsn;

        handlers[StringTable.cgza(1247742194)] = tdw.edsn;

        handlers[StringTable.cgza(1246923766)] = tdw.edsn;

        handlers[StringTable.cgza(1247742176)] = tdw.edsn;

        handlers[StringTable.cgza(1247678418)] = tdw.edsn;

        handlers[StringTable.cgza(1247793014)] = tdw.edsn;

        handlers[StringTable.cgza(1247742161)] = tdw.edsn;

    }

    /// <summary>
    /// Creates an instance of this class.
    /// </summary>
    protected HandlerRegistry2()
    {
    }

    /// <summary>
    /// Finds the factory for the specified element and loads its part.
    /// </summary>
    internal static bool TryHandle(DocumentContext3 element, ContextHolder2 loadContext)
    {
        TokenReader4 contentType = element.GetCurrentToken();

        HandlerRegistry2 partFactory;
        handlers.TryGetValue(contentType.aavj(), out partFactory);

        // False means only that the content type has no registered factory.
        if (partFactory == null)
            return false;

        RecordInfo part = partFactory.Handle(element);
        // A factory may return null. The element still counts as handled and true is returned, but
        // nothing is added to the tracker.
        if (part != null)
            loadContext.GetTracker().efib(part);

        return true;
    }
    /// <summary>
    /// Loads specified part.
    /// </summary>
    protected abstract RecordInfo Handle(DocumentContext3 element);
}

/// <summary>
/// Float indicator calculated from a gradient at a given level.
/// </summary>
internal sealed class FloatValueTask : IndicatorBase<float>
{
    private readonly IGradient gradient;
    private readonly int level;

    internal FloatValueTask(IGradient shared, int level)
    {
        SetKey(StringTable.cgza(1247127745));
        this.gradient = shared;
        this.level = level;
    }

    protected override void ApplyOptions(IFilterPipeline pss)
    {
        // The gradient and level given to the constructor go to the pipeline unchanged each time
        // options are applied.
        SetCalculator(pss.Apply(gradient, level));
    }
}

/// <summary>
/// Builds key pairs from a state sequence.
/// </summary>
internal sealed class BindingContext2 : CipherProviderBase
{
    private StateSequence source;

    public BindingContext2()
    {
    }

    /// <summary>
    /// Sets the source sequence.
    /// </summary>
    /// <param name="type">The source.</param>
    public void SetSource(BitmapData2 type)
    {
        // The cast through object compiles for unrelated static types. At run time it throws
        // InvalidCastException unless the argument is a StateSequence.
        source = (StateSequence)(object)type;
    }

    /// <summary>
    /// Creates the key pair.
    /// </summary>
    public KeyPair3 BuildResult()
    {
        // SetSource must be called first, otherwise a null source is passed to HashChain.Create.
        KeyChain builder = HashChain.Create(source);
        return new KeyPair3(builder.ToCredential(), builder);
    }
}
