/*
 * Presents a server or client formatter source as a FormatterSettingsBase. It forwards every
 * setting, the Connected event and the value hooks to an inner settings object taken from the
 * source's deda member. Which constructor was used decides which of serverSource and clientSource
 * is set; the other stays null. Loading and storing values go through the server source when there
 * is one. Writing goes through the client source when there is one. Each falls back to the inner
 * settings otherwise.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;

internal sealed class FormatterSettingsForwarder : FormatterSettingsBase
{
    /// <summary>
    /// Set only by the server constructor. When it is present, LoadValue and StoreValue are routed
    /// to it.
    /// </summary>
    private readonly ServerFormatterSource serverSource;

    /// <summary>
    /// Set only by the client constructor. When it is present, WriteValue is routed to it.
    /// </summary>
    private readonly ClientFormatterSource clientSource;

    /// <summary>
    /// Every property and Get/Set pair forwards here and keeps no state of its own. What a caller
    /// reads through the forwarder is whatever inner holds at that moment.
    /// </summary>
    private readonly FormatterSettingsBase inner;

    /// <summary>
    /// source is handed to ArgumentGuard.RequireNotNull with a name from the string table before
    /// source.deda is read.
    /// </summary>
    public FormatterSettingsForwarder(ServerFormatterSource source)
    {
        ArgumentGuard.RequireNotNull(source, StringTable.GetString(1523574166));
        serverSource = source;
        inner = source.deda;
    }

    /// <summary>
    /// Mirrors the server constructor but leaves serverSource null, which sends LoadValue and
    /// StoreValue to inner.
    /// </summary>
    public FormatterSettingsForwarder(ClientFormatterSource source)
    {
        ArgumentGuard.RequireNotNull(source, StringTable.GetString(1523574159));
        clientSource = source;
        inner = source.deda;
    }

    /// <summary>
    /// Handlers are added to and removed from inner.dqlt directly. The forwarder keeps no handler
    /// list of its own, so removing a handler needs the same delegate that was added.
    /// </summary>
    public override event EventHandler<ValueChangedArgs> Connected
    {
        add
        {
            inner.dqlt += value;
        }
        remove
        {
            inner.dqlt -= value;
        }
    }

    /// <summary>
    /// Like everything below, a value set through Policy is stored only in inner and is seen at
    /// once by anything else that reads inner.
    /// </summary>
    public override IPropertyAccessor Policy
    {
        get
        {
            return inner.Policy;
        }
        set
        {
            inner.Policy = value;
        }
    }

    public override ILogger2 Converter
    {
        get
        {
            return inner.Converter;
        }
        set
        {
            inner.Converter = value;
        }
    }

    public override IEqualityComparer Comparer
    {
        get
        {
            return inner.Comparer;
        }
        set
        {
            inner.Comparer = value;
        }
    }

    [SpecialName]
    public override MvzCollection GetItemProvider()
    {
        return inner.GetItemProvider();
    }

    [SpecialName]
    public override buv GetRules()
    {
        return inner.GetRules();
    }

    [SpecialName]
    public override void SetRules(buv value)
    {
        inner.SetRules(value);
    }

    [SpecialName]
    public override cyc GetLimits()
    {
        return inner.GetLimits();
    }

    [SpecialName]
    public override void SetLimits(cyc value)
    {
        inner.SetLimits(value);
    }

    [SpecialName]
    public override dap GetHandler()
    {
        return inner.GetHandler();
    }

    [SpecialName]
    public override void SetHandler(dap value)
    {
        inner.SetHandler(value);
    }

    [SpecialName]
    public override bqm GetResolver()
    {
        return inner.GetResolver();
    }

    [SpecialName]
    public override void SetResolver(bqm value)
    {
        inner.SetResolver(value);
    }

    [SpecialName]
    public override kvl GetValidator()
    {
        return inner.GetValidator();
    }

    [SpecialName]
    public override void SetValidator(kvl value)
    {
        inner.SetValidator(value);
    }

    [SpecialName]
    public override ResampleMode GetMapper()
    {
        return inner.GetMapper();
    }

    [SpecialName]
    public override void SetMapper(ResampleMode value)
    {
        inner.SetMapper(value);
    }

    [SpecialName]
    public override NameStyle GetOptions()
    {
        return inner.GetOptions();
    }

    [SpecialName]
    public override void SetOptions(NameStyle value)
    {
        inner.SetOptions(value);
    }

    [SpecialName]
    public override CompressionMode5 GetScope()
    {
        return inner.GetScope();
    }

    [SpecialName]
    public override void SetScope(CompressionMode5 value)
    {
        inner.SetScope(value);
    }

    [SpecialName]
    public override hpl GetContext()
    {
        return inner.GetContext();
    }

    [SpecialName]
    public override void SetContext(hpl value)
    {
        inner.SetContext(value);
    }

    [SpecialName]
    public override FormatterAssemblyStyle GetAssemblyStyle()
    {
        return inner.GetAssemblyStyle();
    }

    [SpecialName]
    public override void SetAssemblyStyle(FormatterAssemblyStyle value)
    {
        inner.SetAssemblyStyle(value);
    }

    [SpecialName]
    public override keh GetFilter()
    {
        return inner.GetFilter();
    }

    [SpecialName]
    public override void SetFilter(keh value)
    {
        inner.SetFilter(value);
    }

    [SpecialName]
    public override msg GetStore()
    {
        return inner.GetStore();
    }

    [SpecialName]
    public override void SetStore(msg value)
    {
        inner.SetStore(value);
    }

    [SpecialName]
    public override SerializationBinder GetBinder()
    {
        return inner.GetBinder();
    }

    [SpecialName]
    public override void SetBinder(SerializationBinder value)
    {
        inner.SetBinder(value);
    }

    [SpecialName]
    public override ITypeBinder GetRegistry()
    {
        return inner.GetRegistry();
    }

    [SpecialName]
    public override void SetRegistry(ITypeBinder value)
    {
        inner.SetRegistry(value);
    }

    [SpecialName]
    public override StreamingContext GetStreaming()
    {
        return inner.GetStreaming();
    }

    [SpecialName]
    public override void SetStreaming(StreamingContext value)
    {
        inner.SetStreaming(value);
    }

    [SpecialName]
    public override DateFormat GetFactory()
    {
        return inner.GetFactory();
    }

    [SpecialName]
    public override void SetFactory(DateFormat value)
    {
        inner.SetFactory(value);
    }

    [SpecialName]
    public override dqq GetCodec()
    {
        return inner.GetCodec();
    }

    [SpecialName]
    public override void SetCodec(dqq value)
    {
        inner.SetCodec(value);
    }

    [SpecialName]
    public override dqf GetEncoder()
    {
        return inner.GetEncoder();
    }

    [SpecialName]
    public override void SetEncoder(dqf value)
    {
        inner.SetEncoder(value);
    }

    [SpecialName]
    public override izv GetTimeout()
    {
        return inner.GetTimeout();
    }

    [SpecialName]
    public override void SetTimeout(izv value)
    {
        inner.SetTimeout(value);
    }

    [SpecialName]
    public override fne GetBuffer()
    {
        return inner.GetBuffer();
    }

    [SpecialName]
    public override void SetBuffer(fne value)
    {
        inner.SetBuffer(value);
    }

    [SpecialName]
    public override jpf GetSink()
    {
        return inner.GetSink();
    }

    [SpecialName]
    public override void SetSink(jpf value)
    {
        inner.SetSink(value);
    }

    [SpecialName]
    public override kbp GetSource()
    {
        return inner.GetSource();
    }

    [SpecialName]
    public override void SetSource(kbp value)
    {
        inner.SetSource(value);
    }

    [SpecialName]
    public override string GetLabel()
    {
        return inner.GetLabel();
    }

    [SpecialName]
    public override void SetLabel(string value)
    {
        inner.SetLabel(value);
    }

    [SpecialName]
    public override CultureInfo GetCulture()
    {
        return inner.GetCulture();
    }

    [SpecialName]
    public override void SetCulture(CultureInfo value)
    {
        inner.SetCulture(value);
    }

    /// <summary>
    /// The nullable value passes through as it is, null included.
    /// </summary>
    [SpecialName]
    public override int? GetLimit()
    {
        return inner.GetLimit();
    }

    [SpecialName]
    public override void SetLimit(int? value)
    {
        inner.SetLimit(value);
    }

    [SpecialName]
    public override bool GetEnabled()
    {
        return inner.GetEnabled();
    }

    [SpecialName]
    public override void SetEnabled(bool value)
    {
        inner.SetEnabled(value);
    }

    /// <summary>
    /// Returns the server source when it is set, otherwise the client source, both typed as their
    /// shared base ErrorReportingBase.
    /// </summary>
    internal ErrorReportingBase ResolveTarget()
    {
        if (serverSource != null)
        {
            return serverSource;
        }
        return clientSource;
    }

    /// <summary>
    /// A forwarder built from a server source reads through serverSource.blui with false as the
    /// third argument. One built from a client source uses inner.cluf.
    /// </summary>
    internal override object LoadValue(JsonReader reader, Type objectType)
    {
        if (serverSource != null)
        {
            return serverSource.blui(reader, objectType, false);
        }
        return inner.cluf(reader, objectType);
    }

    /// <summary>
    /// Same routing as LoadValue: populating an existing target goes to serverSource.bluf when it
    /// is set, and to inner.clue otherwise.
    /// </summary>
    internal override void StoreValue(JsonReader reader, object target)
    {
        if (serverSource != null)
        {
            serverSource.bluf(reader, target);
        }
        else
        {
            inner.clue(reader, target);
        }
    }

    /// <summary>
    /// The routing is the reverse of reading. A client-built forwarder writes through
    /// clientSource.bpfk with the object type. A server-built forwarder uses inner.clui, which is
    /// not given objectType.
    /// </summary>
    internal override void WriteValue(JsonWriter writer, object value, Type objectType)
    {
        if (clientSource != null)
        {
            clientSource.bpfk(writer, value, objectType);
        }
        else
        {
            inner.clui(writer, value);
        }
    }
}
