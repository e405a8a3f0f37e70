/*
 * Maps resource kinds and names to newly built record handlers and stream sinks. A static table
 * pairs each known ResourceKey2 with a name from StringTable2. The kind-based factories look the
 * kind up in that table. The name-based ones first try to parse the name as a registered kind
 * through ResolveName, and otherwise use its upper-invariant form. The resolved name is then
 * matched by the private CreateHandler or CreateDecoder chains, and any name they do not match
 * ends in a RenderException2. Factories that take a code pass it to every digest-backed handler
 * they build.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Creates <see cref="IRecordHandler"/> and <see cref="IStreamSink"/> instances by kind or name.
/// </summary>
internal static class AlgorithmRegistry2
{
    /// <summary>
    /// Filled once by the static constructor and only read afterwards. Its values are the names the
    /// CreateHandler and CreateDecoder chains compare against, so a kind missing here cannot be
    /// created by kind.
    /// </summary>
    private static readonly Dictionary<ResourceKey2, string> KindNames;

    static AlgorithmRegistry2()
    {
        KindNames = new Dictionary<ResourceKey2, string>();
        // The fifteen entries from here on form five digest families, each with a record, a keyed
        // and a binding variant; the last two entries feed CreateDecoder rather than
        // CreateHandler.
        KindNames[ArrayKind.Sha1Record] = StringTable2.Lookup(-2077817995);
        KindNames[ArrayKind.Sha1Keyed] = StringTable2.Lookup(-2077817953);
        KindNames[ArrayKind.Sha1Binding] = StringTable2.Lookup(-2077817984);
        KindNames[StyleKinds.Sha256Record] = StringTable2.Lookup(-2077817943);
        KindNames[StyleKinds.Sha256Keyed] = StringTable2.Lookup(-2077817903);
        KindNames[StyleKinds.Sha256Binding] = StringTable2.Lookup(-2077817864);
        KindNames[StyleKinds.Sha256AltRecord] = StringTable2.Lookup(-2077817881);
        KindNames[StyleKinds.Sha256AltKeyed] = StringTable2.Lookup(-2077818353);
        KindNames[StyleKinds.Sha256AltBinding] = StringTable2.Lookup(-2077818314);
        KindNames[StyleKinds.FixedRecord] = StringTable2.Lookup(-2077818275);
        KindNames[StyleKinds.FixedKeyed] = StringTable2.Lookup(-2077818299);
        KindNames[StyleKinds.FixedBinding] = StringTable2.Lookup(-2077818260);
        KindNames[StyleKinds.Digest512Record] = StringTable2.Lookup(-2077818229);
        KindNames[StyleKinds.Digest512Keyed] = StringTable2.Lookup(-2077818189);
        KindNames[StyleKinds.Digest512Binding] = StringTable2.Lookup(-2077818150);
        KindNames[NamedStyles.Binder] = StringTable2.Lookup(-2077818175);
        KindNames[NamedStyles.Writer] = StringTable2.Lookup(-2077818116);
    }

    /// <summary>
    /// Throws ArgumentNullException for a null kind. Throws RenderException2 both when the kind is
    /// unregistered and when its name is not one the code-less CreateHandler recognises.
    /// </summary>
    public static IRecordHandler CreateFromKind(ResourceKey2 kind)
    {
        if (kind == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077818135));

        string name_;
        if (KindNames.TryGetValue(kind, out name_))
        {
            IRecordHandler handler = CreateHandler(name_);
            if (handler != null)
                return handler;
        }

        throw new RenderException2(StringTable2.Lookup(-2077818138));
    }

    public static IRecordHandler CreateFromName(string name)
    {
        if (name == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077817540));

        // A name that parses as a registered kind is swapped for that kind's table name; any other
        // name is matched in its upper-invariant form.
        IRecordHandler handler = CreateHandler(ResolveName(name) ?? name.ToUpperInvariant());
        if (handler != null)
            return handler;

        // The message embeds the caller's original spelling, not the resolved or upper-cased name.
        throw new RenderException2(StringTable2.Lookup(-2077817559) + name + StringTable2.Lookup(-2077817518));
    }

    /// <summary>
    /// Compares by string equality and returns a new instance on each call. Null means no match,
    /// and the public callers turn it into a RenderException2.
    /// </summary>
    private static IRecordHandler CreateHandler(string name_)
    {
        if (name_ == StringTable2.Lookup(-2077817477) || name_ == StringTable2.Lookup(-2077817486))
            return new FieldKeyGenerator();
        if (name_ == StringTable2.Lookup(-2077967013))
            return new DefaultRecordHandler();
        if (name_ == StringTable2.Lookup(-2077760557) || name_ == StringTable2.Lookup(-2077817498))
            return new AlternateRecordHandler();
        if (name_ == StringTable2.Lookup(-2077760561))
            return new FieldArithmeticOperator();
        return null;
    }

    public static IRecordHandler CreateFromKindAndLocale(ResourceKey2 kind, ResourceKey2 locale)
    {
        // A null locale yields a null code, which CreateFromKindAndCode rejects with
        // ArgumentNullException.
        return CreateFromKindAndCode(kind, locale?.GetCode());
    }

    public static IRecordHandler CreateFromKindAndCode(ResourceKey2 kind, string code)
    {
        if (kind == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077817454));
        if (code == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077817457));

        string name_;
        if (KindNames.TryGetValue(kind, out name_))
        {
            IRecordHandler handler = CreateHandler(name_, code);
            if (handler != null)
                return handler;
        }

        throw new RenderException2(StringTable2.Lookup(-2077817468));
    }

    public static IRecordHandler CreateFromNameAndCode(string name, string code)
    {
        if (name == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077817393));
        if (code == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077817404));

        IRecordHandler handler = CreateHandler(ResolveName(name) ?? name.ToUpperInvariant(), code);
        if (handler != null)
            return handler;

        throw new RenderException2(StringTable2.Lookup(-2077817359) + name + StringTable2.Lookup(-2077817518));
    }

    /// <summary>
    /// Each digest family is served by three wrappers: DigestRecordHandler, KeyedDigestHandler and
    /// BindingBuilder. Every call builds a new digest inside a new DigestAdapter, so handlers share
    /// no digest state. The lookup keys are the same ones stored in KindNames, so each of the
    /// fifteen digest kinds resolves here. The first test also accepts one extra name beside the
    /// Sha1Record entry.
    /// </summary>
    private static IRecordHandler CreateHandler(string name_, string code)
    {
        if (name_ == StringTable2.Lookup(-2077817833) || name_ == StringTable2.Lookup(-2077817995))
            return new DigestRecordHandler(code, new DigestAdapter(new Sha1Digest()));
        if (name_ == StringTable2.Lookup(-2077817943))
            return new DigestRecordHandler(code, new DigestAdapter(new Sha256Hasher()));
        if (name_ == StringTable2.Lookup(-2077817881))
            return new DigestRecordHandler(code, new DigestAdapter(new Sha256Digest2()));
        if (name_ == StringTable2.Lookup(-2077818275))
            return new DigestRecordHandler(code, new DigestAdapter(new FixedLengthDigest()));
        if (name_ == StringTable2.Lookup(-2077818229))
            return new DigestRecordHandler(code, new DigestAdapter(new Digest512()));
        if (name_ == StringTable2.Lookup(-2077817953))
            return new KeyedDigestHandler(code, new DigestAdapter(new Sha1Digest()));
        if (name_ == StringTable2.Lookup(-2077817903))
            return new KeyedDigestHandler(code, new DigestAdapter(new Sha256Hasher()));
        if (name_ == StringTable2.Lookup(-2077818353))
            return new KeyedDigestHandler(code, new DigestAdapter(new Sha256Digest2()));
        if (name_ == StringTable2.Lookup(-2077818299))
            return new KeyedDigestHandler(code, new DigestAdapter(new FixedLengthDigest()));
        if (name_ == StringTable2.Lookup(-2077818189))
            return new KeyedDigestHandler(code, new DigestAdapter(new Digest512()));
        if (name_ == StringTable2.Lookup(-2077817984))
            return new BindingBuilder(code, new DigestAdapter(new Sha1Digest()));
        if (name_ == StringTable2.Lookup(-2077817864))
            return new BindingBuilder(code, new DigestAdapter(new Sha256Hasher()));
        if (name_ == StringTable2.Lookup(-2077818314))
            return new BindingBuilder(code, new DigestAdapter(new Sha256Digest2()));
        if (name_ == StringTable2.Lookup(-2077818260))
            return new BindingBuilder(code, new DigestAdapter(new FixedLengthDigest()));
        if (name_ == StringTable2.Lookup(-2077818150))
            return new BindingBuilder(code, new DigestAdapter(new Digest512()));
        return null;
    }

    public static IStreamSink CreateDecoderFromKind(ResourceKey2 kind)
    {
        if (kind == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077817797));

        string name_;
        if (KindNames.TryGetValue(kind, out name_))
        {
            IStreamSink sink = CreateDecoder(name_);
            if (sink != null)
                return sink;
        }

        throw new RenderException2(StringTable2.Lookup(-2077817808));
    }

    public static IStreamSink CreateDecoderFromName(string name)
    {
        if (name == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077817784));

        IStreamSink sink = CreateDecoder(ResolveName(name) ?? name.ToUpperInvariant());
        if (sink != null)
            return sink;

        throw new RenderException2(StringTable2.Lookup(-2077817787) + name + StringTable2.Lookup(-2077817518));
    }

    /// <summary>
    /// Only the two names stored for NamedStyles.Binder and NamedStyles.Writer produce a sink, and
    /// each call returns a new one.
    /// </summary>
    private static IStreamSink CreateDecoder(string name_)
    {
        if (name_ == StringTable2.Lookup(-2077818175))
            return new RecordBinder();
        if (name_ == StringTable2.Lookup(-2077818116))
            return new WriterAdapter();
        return null;
    }

    /// <summary>
    /// Returns null both when the text is not a ResourceKey2 and when it parses to a kind absent
    /// from KindNames, so callers fall back to the upper-cased text.
    /// </summary>
    private static string ResolveName(string name)
    {
        ResourceKey2 kind;
        string name_;
        if (ResourceKey2.TryParse(name, out kind) && KindNames.TryGetValue(kind, out name_))
            return name_;
        return null;
    }
}
