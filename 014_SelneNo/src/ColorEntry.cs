/*
 * Provides the shared base for entries that carry a text string, a list of int parameter indices
 * and optional object values. The object-list Initialize formats each value, appends it to the
 * text and then hands the result to the virtual Initialize, which stores text and indices.
 * Equality and hashing both rest on GetIdentifier and the index list, so two entries match when
 * those agree whatever their text. Static helpers format numbers and split text into chunks of at
 * most 255 characters for display.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

[Tag]
internal abstract class ColorEntry {
    protected string text;

    public abstract string GetIdentifier();

    /// <summary>
    /// Starts as an empty list, but SetIndices may replace it with null, and Equals and GetHashCode
    /// both accept a null list.
    /// </summary>
    private System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int>();

    protected List<object> values;

    public List<int> GetIndices() {
        return indices;
    }

    public void SetIndices(System.Collections.Generic.List<int> value) {
        this.indices = value;
    }

    public string GetText() {
        return this.text;
    }

    public virtual string GetPrefix() {
        return string.Empty;
    }

    public virtual void Initialize(string str, System.Collections.Generic.List<int> parameterFlags,
        List<float> floatParameter, List<string> stringParameter) {
        this.text = str;
        this.SetIndices(parameterFlags);
    }

    public virtual void LinkReferences(System.Collections.Generic.Dictionary<int, ColorEntry> argValue) {
    }

    /// <summary>
    /// The object list is stored before the virtual Initialize runs, so an override of that method
    /// can already read values.
    /// </summary>
    public void Initialize(string str, System.Collections.Generic.List<object> parameter,
        System.Collections.Generic.List<int> parameterFlags, List<float> floatParameter,
        List<string> stringParameter) {
        this.values = parameter;
        this.Initialize(this.AppendFormattedValues(str, parameter), parameterFlags,
            floatParameter, stringParameter);
    }

    /// <summary>
    /// Values whose formatted text is null or empty are skipped, and each remaining one is appended
    /// in order through the decoded format string.
    /// </summary>
    protected virtual string AppendFormattedValues(string argument, System.Collections.Generic.List<object> parameters) {
        foreach (object value1 in parameters) {
            object value = value1;
            if (string.IsNullOrEmpty(this.FormatValue(value))) {
                continue;
            }

            string str = argument + string.Format(StringDecoder.DecodeString(312637455), (object)this.FormatValue(value));
            argument = str;
        }

        return argument;
    }

    protected virtual string FormatValue(object parameter) {
        if (parameter is Enum) {
            return EnumDescriptions.GetDescriptionOrName(parameter as Enum);
        }
        else if (parameter is int) {
            return FormatInt((int)parameter);
        }
        else if (parameter is double) {
            return FormatDouble((double)parameter);
        }
        else {
            return parameter.ToString();
        }
    }

    public static string FormatInt(int parameter) {
        return string.Format(StringDecoder.DecodeString(312957969), (object)parameter);
    }

    public static string FormatDouble(double parameter) {
        string str = parameter.ToString(StringDecoder.DecodeString(312957988),
            (IFormatProvider)CultureInfo.GetCultureInfo(StringDecoder.DecodeString(312674232))).ToLower();
        // With no exponent marker the lowercased text is returned as is; otherwise the decoded
        // text is inserted after the 'e' and the one character that follows it.
        int num = str.IndexOf('e');
        if (num == -1) {
            return str;
        }

        return str.Insert(num + 2, StringDecoder.DecodeString(312690894));
    }

    public virtual void Configure(DwgPropertyObject stream) {
    }

    public override string ToString() {
        return text;
    }

    public virtual System.Collections.Generic.List<string> SplitForDisplay() {
        return SplitIntoChunks(this.text + StringDecoder.DecodeString(312958071), 255);
    }

    public override bool Equals(object obj) {
        ColorEntry wmfStringRecord;
        return ((wmfStringRecord = obj as ColorEntry) != null && this.GetIdentifier() == wmfStringRecord.GetIdentifier() && CollectionsEqual<int>(this.indices, wmfStringRecord.indices));
    }

    /// <summary>
    /// Mixes the identifier hash with each index in order and wraps on overflow; for identifier
    /// hash h and indices [2, 5] the result is (h * 31 + 2) * 31 + 5, so entries that are Equal
    /// hash alike.
    /// </summary>
    public override int GetHashCode() {
        string identifier = this.GetIdentifier();
        int hash = identifier == null ? 0 : identifier.GetHashCode();
        if (this.indices != null) {
            foreach (int index in this.indices) {
                hash = unchecked(hash * 31 + index);
            }
        }

        return hash;
    }

    /// <summary>
    /// Cuts str into consecutive pieces of maxLength with a shorter last piece: 600 characters at
    /// 255 give 255, 255 and 90, and an empty string gives an empty list.
    /// </summary>
    internal static List<string> SplitIntoChunks(string str, int maxLength) {
        List<string> strs = new List<string>();
        for (int i = 0; i < str.Length; i += maxLength) {
            strs.Add(str.Substring(i, Math.Min(maxLength, str.Length - i)));
        }

        return strs;
    }

    protected static bool CollectionsEqual<T>(System.Collections.Generic.ICollection<T> a, System.Collections.Generic.ICollection<T> b) {
        if (a == b) {
            return true;
        }

        if (a == null || b == null) {
            return false;
        }

        if (a.Count != b.Count) {
            return false;
        }

        // The comparison is order-sensitive, and the equal counts checked above guarantee that e2
        // can advance whenever e1 does.
        System.Collections.Generic.IEnumerator<T> e1 = a.GetEnumerator();
        System.Collections.Generic.IEnumerator<T> e2 = b.GetEnumerator();
        while (e1.MoveNext()) {
            e2.MoveNext();
            if (!object.Equals((object)e1.Current, (object)e2.Current)) {
                return false;
            }
        }

        return true;
    }
}
