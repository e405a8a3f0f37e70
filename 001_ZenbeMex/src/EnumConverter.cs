/*
 * Converts an enum type T0 to and from names or numbers. The constructor builds one EnumEntry per
 * member, indexes the entries case-insensitively by lookup name for parsing, and caches encoded
 * names by numeric value for writing. Writing checks the cache first, builds names for defined
 * values, and otherwise emits the number; reading splits comma lists and ORs the matched values.
 * Options decide whether strings, numbers or both are allowed, and the schema follows the same
 * choice.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Serialization.Converters;

internal sealed partial class EnumConverter<T0> : SerializerBase<T0> where T0 : struct, Enum
{
    private readonly EnumConverterOptions options;
    private readonly DayNameTranslator namingPolicy;
    private readonly EnumEntry[] entries;
    private readonly Dictionary<string, EnumEntry> entriesByName;
    private readonly ConcurrentDictionary<ulong, EncodedName> encodedNames;
    private readonly ConcurrentDictionary<string, ulong> valuesByName;
    public EnumConverter(EnumConverterOptions converterOptions, DayNameTranslator policy, SerializationContext context)
    {
        options = converterOptions;
        namingPolicy = policy;
        entries = CreateEntries(policy);
        entriesByName = new Dictionary<string, EnumEntry>(StringComparer.OrdinalIgnoreCase);
        encodedNames = new ConcurrentDictionary<ulong, EncodedName>();
        valuesByName = new ConcurrentDictionary<string, ulong>(StringComparer.Ordinal);
        NamingPolicy encoder = context.fjvn;
        // For each entry, encodedNames and valuesByName keep the first entry for a given value or
        // name, since TryAdd ignores later duplicates; two members both equal to 1 cache only the
        // first one's name.
        foreach (EnumEntry item in entries)
        {
            AddEntry(item);
            EncodedName value = EncodedName.bkrf(item.GetLookupName(), encoder);
            encodedNames.TryAdd(item.GetValue(), value);
            valuesByName.TryAdd(item.GetLookupName(), item.GetValue());
        }
        // With a naming policy, each policy-renamed member also gets a Default-kind entry under
        // its unchanged name, so if the policy turns MyValue into my_value, both spellings can
        // parse.
        if (policy != null)
        {
            foreach (EnumEntry item in entries)
            {
                if (item.GetKind() == NameSource.NamingPolicy)
                {
                    AddEntry(new EnumEntry(item.GetValue(), NameSource.Default, item.GetDisplayName(), item.GetDisplayName()));
                }
            }
        }
    }
    private static readonly TypeCode typeCode = Type.GetTypeCode(typeof(T0));
    /// <summary>
    /// Enum TypeCode values are odd for signed integer types: Int32 is 9 and UInt32 is 10, so the
    /// parity gives the sign.
    /// </summary>
    private static readonly bool isSigned = (int)typeCode % 2 == 1;
    private static readonly bool isFlags = typeof(T0).IsDefined(typeof(FlagsAttribute), inherit: false);
    /// <summary>
    /// Writes a cached or newly built name when strings are allowed and the value is defined, else
    /// a number; signed enums go through blnl and enjm, unsigned ones through blnk and enjk.
    /// </summary>
    public override void WriteValue2(ValueWriter writer, T0 state, SerializationContext context)
    {
        EnumConverterOptions enumConverterOptions = options;
        if ((enumConverterOptions & EnumConverterOptions.AllowStrings) != 0)
        {
            ulong value = blnk(state);
            if (encodedNames.TryGetValue(value, out var value2))
            {
                writer.enjo(value2);
                return;
            }
            if (IsDefinedValue(value))
            {
                string jsonName = blnn(value, state, null);
                // New names are cached only while fewer than 64 are held, so many distinct flag
                // combinations stop growing the cache and are then written without caching.
                if (encodedNames.Count < 64)
                {
                    value2 = EncodedName.bkrf(jsonName, context.fjvn);
                    writer.enjo(value2);
                    encodedNames.TryAdd(value, value2);
                }
                else
                {
                    writer.enjp(jsonName);
                }
                return;
            }
        }
        // Reached for undefined values or when strings are off; Diagnostics2.awof is called when
        // numbers are not allowed.
        if ((enumConverterOptions & EnumConverterOptions.AllowNumbers) == 0)
        {
            Diagnostics2.awof(null);
        }
        if (isSigned)
        {
            writer.enjm(blnl(state));
        }
        else
        {
            writer.enjk(blnk(state));
        }
    }
    internal override T0 ReadValue10(ref Reader2 reader, Type typeToConvert, SerializationContext context)
    {
        if (!blni(ref reader, out T0 value))
        {
            Diagnostics2.awof(null);
        }
        return value;
    }
    /// <summary>
    /// Writes the value as a property name; a policy from context that differs from the
    /// constructor's policy skips the cache, and undefined values are written as numbers.
    /// </summary>
    internal override void WriteMember(ValueWriter writer, T0 value, SerializationContext context, bool isKey)
    {
        DayNameTranslator jsonNamingPolicy = context.fjvo;
        DayNameTranslator jsonNamingPolicy2 = ((jsonNamingPolicy != null && jsonNamingPolicy != namingPolicy) ? jsonNamingPolicy : null);
        ulong num = blnk(value);
        if (jsonNamingPolicy2 == null && encodedNames.TryGetValue(num, out var jsonEncoded))
        {
            writer.enjn(jsonEncoded);
            return;
        }
        if (IsDefinedValue(num))
        {
            string text = blnn(num, value, jsonNamingPolicy2);
            if (jsonNamingPolicy2 == null && encodedNames.Count < 64)
            {
                jsonEncoded = EncodedName.bkrf(text, context.fjvn);
                writer.enjn(jsonEncoded);
                encodedNames.TryAdd(num, jsonEncoded);
            }
            else
            {
                writer.enjn(text);
            }
        }
        else if (isSigned)
        {
            writer.enjk(blnl(value));
        }
        else
        {
            writer.enje(num);
        }
    }
    /// <summary>
    /// Splits text at commas, looks each part up case-insensitively, checks it with Match and ORs
    /// the values, so "A, B" with A = 1 and B = 2 gives 3. Any unmatched part returns false with
    /// the default value.
    /// </summary>
    private bool TryParseNames(string text, out T0 value)
    {
        ItemList<char> span = FontResolver.bizn(text);
        Dictionary<string, EnumEntry> dictionary = entriesByName;
        ulong num = 0uL;
        ItemList<char> separator;
        do
        {
            int num2 = FontResolver.bizt<char>(span, ',');
            if (num2 == -1)
            {
                separator = span;
                span = default(ItemList<char>);
            }
            else
            {
                separator = FontResolver.bizp(span.Slice(0, num2));
                span = FontResolver.bizo(span.Slice(num2 + 1));
            }
            EnumEntry match;
            if (!dictionary.TryGetValue(separator.ToString(), out var entry) || (match = entry.Match(separator)) == null)
            {
                value = default(T0);
                return false;
            }
            num |= match.GetValue();
        }
        while (!span.IsEmpty());
        value = blnm(num);
        return true;
    }
    /// <summary>
    /// For flags enums, walks the entries in order and clears the bits of each member that the key
    /// fully contains; the key is defined if nothing remains. With members 1, 2 and 4, key 3 clears
    /// to 0 and is defined, while key 8 is not. A zero member matches only a zero key.
    /// </summary>
    private bool IsDefinedValue(ulong key)
    {
        if (isFlags)
        {
            ulong num = key;
            EnumEntry[] array = entries;
            foreach (EnumEntry entry in array)
            {
                ulong num2 = entry.GetValue();
                if (num2 == 0 ? (key == 0L) : ((num & num2) == num2))
                {
                    num &= ~num2;
                    if (num == 0L)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        EnumEntry[] array2 = entries;
        foreach (EnumEntry entry2 in array2)
        {
            if (entry2.GetValue() == key)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Describes the output: a plain string type for flags enums, a list of lookup names for other
    /// enums that allow strings, and an integer type when strings are not allowed.
    /// </summary>
    internal override ConfigNode GetSchema(SchemaContext context)
    {
        if ((options & EnumConverterOptions.AllowStrings) != 0)
        {
            if (isFlags)
            {
                ConfigNode jsonSchema = new ConfigNode();
                jsonSchema.SetFlags(SchemaType.String);
                return jsonSchema;
            }
            DataArray jsonArray = new DataArray(default(DebugFlag?));
            EnumEntry[] array = entries;
            foreach (EnumEntry item in array)
            {
                jsonArray.Add((DataValue)item.GetLookupName());
            }
            ConfigNode jsonSchema2 = new ConfigNode();
            jsonSchema2.SetItems(jsonArray);
            return jsonSchema2;
        }
        ConfigNode jsonSchema3 = new ConfigNode();
        jsonSchema3.SetFlags(SchemaType.Integer);
        return jsonSchema3;
    }
    /// <summary>
    /// Builds entries in Enum.GetNames order, paired by index with Enum.GetValues. A
    /// FieldLabelAttribute label replaces the member name and marks the entry Attribute; otherwise
    /// the source is NamingPolicy when a policy is given and Default when not.
    /// </summary>
    private static EnumEntry[] CreateEntries(DayNameTranslator policy)
    {
        string[] names = Enum.GetNames(typeof(T0));
        T0[] array = (T0[])Enum.GetValues(typeof(T0));
        Dictionary<string, string> dictionary = null;
        FieldInfo[] fields = typeof(T0).GetFields(BindingFlags.Static | BindingFlags.Public);
        foreach (FieldInfo val in fields)
        {
            FieldLabelAttribute customAttribute = val.GetCustomAttribute<FieldLabelAttribute>();
            if (customAttribute != null)
            {
                (dictionary ?? (dictionary = new Dictionary<string, string>(StringComparer.Ordinal))).Add(val.Name, customAttribute.GetLabel());
            }
        }
        EnumEntry[] array2 = new EnumEntry[names.Length];
        for (int j = 0; j < names.Length; j++)
        {
            string nAME = names[j];
            ulong num = blnk(array[j]);
            NameSource source;
            if (dictionary != null && dictionary.TryGetValue(nAME, out var value))
            {
                nAME = value;
                source = NameSource.Attribute;
            }
            else
            {
                source = ((policy != null) ? NameSource.NamingPolicy : NameSource.Default);
            }
            string value2 = ResolveName(nAME, policy, source);
            array2[j] = new EnumEntry(num, source, nAME, value2);
        }
        return array2;
    }
    /// <summary>
    /// Applies the policy except to attribute labels, then passes to Diagnostics2.awns any name
    /// that is empty, starts or ends with whitespace, or contains a comma in a flags enum, since
    /// commas separate flag names when parsing.
    /// </summary>
    private static string ResolveName(string text, DayNameTranslator policy, NameSource source)
    {
        if (source != NameSource.Attribute && policy != null)
        {
            text = policy.TranslateDayName(text);
        }
        if (string.IsNullOrEmpty(text) || char.IsWhiteSpace(text[0]) || char.IsWhiteSpace(text[text.Length - 1]) || (isFlags && FontResolver.bizt<char>(FontResolver.bizn(text), ',') >= 0))
        {
            Diagnostics2.awns(typeof(T0), text);
        }
        return text;
    }
    /// <summary>
    /// When fbvn returns false for the lookup name, the new entry is merged into the one already
    /// stored under that name.
    /// </summary>
    private void AddEntry(EnumEntry item)
    {
        if (!BitArrayUtil.fbvn<string, EnumEntry>(entriesByName, item.GetLookupName(), item))
        {
            entriesByName[item.GetLookupName()].Merge(item);
        }
    }
    /// <summary>
    /// One member's name and value, with alternates for other members whose lookup names collide
    /// case-insensitively.
    /// </summary>
    private sealed class EnumEntry
    {
        private List<EnumEntry> alternates;
        private readonly NameSource kind;
        private readonly ulong value;
        private readonly string displayName;
        private readonly string lookupName;
        public EnumEntry(ulong value, NameSource kind, string displayName, string lookupName)
        {
            this.kind = kind;
            this.value = value;
            this.displayName = displayName;
            this.lookupName = lookupName;
        }
        public NameSource GetKind()
        {
            return kind;
        }
        public ulong GetValue()
        {
            return value;
        }
        public string GetDisplayName()
        {
            return displayName;
        }
        public string GetLookupName()
        {
            return lookupName;
        }
        /// <summary>
        /// Adds other as an alternate unless it conflicts with this entry or with an existing
        /// alternate.
        /// </summary>
        public void Merge(EnumEntry other)
        {
            if (Conflicts(this, other))
            {
                return;
            }
            List<EnumEntry> list = alternates ?? (alternates = new List<EnumEntry>());
            foreach (EnumEntry item in list)
            {
                if (Conflicts(item, other))
                {
                    return;
                }
            }
            list.Add(other);
        }
        /// <summary>
        /// Returns the first entry, checking this one before the alternates, that is Default-kind
        /// or whose lookup name passes bjaj against name; returns null when none does.
        /// </summary>
        public EnumEntry Match(ItemList<char> name)
        {
            if (GetKind() == NameSource.Default || FontResolver.bjaj<char>(name, FontResolver.bizn(GetLookupName())))
            {
                return this;
            }
            List<EnumEntry> list = alternates;
            if (list != null)
            {
                foreach (EnumEntry item in list)
                {
                    if (item.GetKind() == NameSource.Default || FontResolver.bjaj<char>(name, FontResolver.bizn(item.GetLookupName())))
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// A Default-kind first conflicts with anything; otherwise a Default-kind second does not
        /// conflict, and two non-Default entries conflict when their lookup names are equal by
        /// ordinal comparison.
        /// </summary>
        internal static bool Conflicts(EnumEntry first, EnumEntry second)
        {
            if (first.GetKind() == NameSource.Default)
            {
                return true;
            }
            if (second.GetKind() == NameSource.Default)
            {
                return false;
            }
            return first.GetLookupName().Equals(second.GetLookupName(), StringComparison.Ordinal);
        }
    }
}
