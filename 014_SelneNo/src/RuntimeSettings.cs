/*
 * Holds a flat set of runtime setting values and moves them in and out of a PropertyDictionary,
 * with Newtonsoft.Json as a second route to the same private fields. SaveToDictionary writes every
 * field under a key spelled exactly like the field name, and LoadFromDictionary reads the same
 * keys back through TrySetProperty, so each key string appears twice and must stay matched in both
 * methods. Loading is tolerant: an entry that is absent, null or of another runtime type leaves
 * the current field value in place rather than throwing.
 */
using System;
using Newtonsoft.Json;

/// <summary>
/// With opt-in member serialization, Json.NET serializes only members marked JsonProperty, which is
/// why each private field carries the attribute; a new field without it would be skipped by JSON,
/// and it would still need adding to both dictionary methods by hand.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class RuntimeSettings
{
    /// <summary>
    /// Fields are plain storage: nothing in this class checks ranges or the relationship between
    /// the cur and max values.
    /// </summary>
    [JsonProperty]
    private bool byteOrder;
    [JsonProperty]
    private int buildTime;

    [JsonProperty]
    private int curDisplayList;
    [JsonProperty]
    private int curFontCache;
    [JsonProperty]
    private int curFormCache;
    [JsonProperty]
    private int curOutlineCache;
    [JsonProperty]
    private int curPatternCache;
    [JsonProperty]
    private int curScreenStorage;
    [JsonProperty]
    private int curSourceList;
    [JsonProperty]
    private int curStoredScreenCache;
    [JsonProperty]
    private int curUPathCache;

    [JsonProperty]
    private bool factoryDefaults;
    [JsonProperty]
    private string fontResourceDir;
    [JsonProperty]
    private string genericResourceDir;
    [JsonProperty]
    private string genericResourcePathSep;

    [JsonProperty]
    private string licenseID;

    [JsonProperty]
    private int maxDisplayAndSourceList;
    [JsonProperty]
    private int maxDisplayList;
    [JsonProperty]
    private int maxFontCache;
    [JsonProperty]
    private int maxFormCache;
    [JsonProperty]
    private int maxImageBuffer;
    [JsonProperty]
    private int maxOutlineCache;
    [JsonProperty]
    private int maxPatternCache;
    [JsonProperty]
    private int maxScreenStorage;
    [JsonProperty]
    private int maxSourceList;
    [JsonProperty]
    private int maxStoredScreenCache;
    [JsonProperty]
    private int maxUPathCache;

    [JsonProperty]
    private int pageCount;
    [JsonProperty]
    private string printerName;

    [JsonProperty]
    private string realFormat;

    [JsonProperty]
    private int revision;

    [JsonProperty]
    private string startJobPassword;
    [JsonProperty]
    private int startupMode;

    [JsonProperty]
    private string systemParamsPassword;

    /// <summary>
    /// Builds a fresh dictionary on each call, adding values in field order with the same types the
    /// loader asks for, so a round trip restores each field provided the dictionary hands back what
    /// was added; a null string field is passed to Add as null, and LoadFromDictionary later skips
    /// that entry.
    /// </summary>
    public PropertyDictionary SaveToDictionary()
    {
        var data = new PropertyDictionary();
        data.Add("byteOrder", this.byteOrder);
        data.Add("buildTime", this.buildTime);
        data.Add("curDisplayList", this.curDisplayList);
        data.Add("curFontCache", this.curFontCache);
        data.Add("curFormCache", this.curFormCache);
        data.Add("curOutlineCache", this.curOutlineCache);
        data.Add("curPatternCache", this.curPatternCache);
        data.Add("curScreenStorage", this.curScreenStorage);
        data.Add("curSourceList", this.curSourceList);
        data.Add("curStoredScreenCache", this.curStoredScreenCache);
        data.Add("curUPathCache", this.curUPathCache);
        data.Add("factoryDefaults", this.factoryDefaults);
        data.Add("fontResourceDir", this.fontResourceDir);
        data.Add("genericResourceDir", this.genericResourceDir);
        data.Add("genericResourcePathSep", this.genericResourcePathSep);
        data.Add("licenseID", this.licenseID);
        data.Add("maxDisplayAndSourceList", this.maxDisplayAndSourceList);
        data.Add("maxDisplayList", this.maxDisplayList);
        data.Add("maxFontCache", this.maxFontCache);
        data.Add("maxFormCache", this.maxFormCache);
        data.Add("maxImageBuffer", this.maxImageBuffer);
        data.Add("maxOutlineCache", this.maxOutlineCache);
        data.Add("maxPatternCache", this.maxPatternCache);
        data.Add("maxScreenStorage", this.maxScreenStorage);
        data.Add("maxSourceList", this.maxSourceList);
        data.Add("maxStoredScreenCache", this.maxStoredScreenCache);
        data.Add("maxUPathCache", this.maxUPathCache);
        data.Add("pageCount", this.pageCount);
        data.Add("printerName", this.printerName);
        data.Add("realFormat", this.realFormat);
        data.Add("revision", this.revision);
        data.Add("startJobPassword", this.startJobPassword);
        data.Add("startupMode", this.startupMode);
        data.Add("systemParamsPassword", this.systemParamsPassword);
        return data;
    }

    /// <summary>
    /// Sets the serialization data.
    /// </summary>
    /// <param name="data">The data.</param>
    public void LoadFromDictionary(PropertyDictionary data)
    {
        // Guarding here makes a null argument fail with ArgumentNullException before any field
        // changes, instead of a NullReferenceException from the first TryGetValue inside
        // TrySetProperty.
        if (null == data)
            throw new System.ArgumentNullException(@"data");
        // Each call names the expected type explicitly; it must match the boxed type stored under
        // that key, since TrySetProperty does no conversion, and the lambdas capture this so the
        // helper can stay static.
        TrySetProperty<bool>(data, "byteOrder", (v) => this.byteOrder = v);
        TrySetProperty<int>(data, "buildTime", (v) => this.buildTime = v);
        TrySetProperty<int>(data, "curDisplayList", (v) => this.curDisplayList = v);
        TrySetProperty<int>(data, "curFontCache", (v) => this.curFontCache = v);
        TrySetProperty<int>(data, "curFormCache", (v) => this.curFormCache = v);
        TrySetProperty<int>(data, "curOutlineCache", (v) => this.curOutlineCache = v);
        TrySetProperty<int>(data, "curPatternCache", (v) => this.curPatternCache = v);
        TrySetProperty<int>(data, "curScreenStorage", (v) => this.curScreenStorage = v);
        TrySetProperty<int>(data, "curSourceList", (v) => this.curSourceList = v);
        TrySetProperty<int>(data, "curStoredScreenCache", (v) => this.curStoredScreenCache = v);
        TrySetProperty<int>(data, "curUPathCache", (v) => this.curUPathCache = v);
        TrySetProperty<bool>(data, "factoryDefaults", (v) => this.factoryDefaults = v);
        TrySetProperty<string>(data, "fontResourceDir", (v) => this.fontResourceDir = v);
        TrySetProperty<string>(data, "genericResourceDir", (v) => this.genericResourceDir = v);
        TrySetProperty<string>(data, "genericResourcePathSep", (v) => this.genericResourcePathSep = v);
        TrySetProperty<string>(data, "licenseID", (v) => this.licenseID = v);
        TrySetProperty<int>(data, "maxDisplayAndSourceList", (v) => this.maxDisplayAndSourceList = v);
        TrySetProperty<int>(data, "maxDisplayList", (v) => this.maxDisplayList = v);
        TrySetProperty<int>(data, "maxFontCache", (v) => this.maxFontCache = v);
        TrySetProperty<int>(data, "maxFormCache", (v) => this.maxFormCache = v);
        TrySetProperty<int>(data, "maxImageBuffer", (v) => this.maxImageBuffer = v);
        TrySetProperty<int>(data, "maxOutlineCache", (v) => this.maxOutlineCache = v);
        TrySetProperty<int>(data, "maxPatternCache", (v) => this.maxPatternCache = v);
        TrySetProperty<int>(data, "maxScreenStorage", (v) => this.maxScreenStorage = v);
        TrySetProperty<int>(data, "maxSourceList", (v) => this.maxSourceList = v);
        TrySetProperty<int>(data, "maxStoredScreenCache", (v) => this.maxStoredScreenCache = v);
        TrySetProperty<int>(data, "maxUPathCache", (v) => this.maxUPathCache = v);
        TrySetProperty<int>(data, "pageCount", (v) => this.pageCount = v);
        TrySetProperty<string>(data, "printerName", (v) => this.printerName = v);
        TrySetProperty<string>(data, "realFormat", (v) => this.realFormat = v);
        TrySetProperty<int>(data, "revision", (v) => this.revision = v);
        TrySetProperty<string>(data, "startJobPassword", (v) => this.startJobPassword = v);
        TrySetProperty<int>(data, "startupMode", (v) => this.startupMode = v);
        TrySetProperty<string>(data, "systemParamsPassword", (v) => this.systemParamsPassword = v);
    }

    /// <summary>
    /// A utility function that tries to set a property on an object using
    /// the dictionary being passed in.  Assumes that the delegate takes one type as a parameter and nothing else.
    /// </summary>
    /// <typeparam name="T">The type of the property</typeparam>
    /// <param name="data">Data dictionary</param>
    /// <param name="name">Name of item, case sensitive</param>
    /// <param name="setProperty">Delegate to set the property</param>
    private static void TrySetProperty<T>(PropertyDictionary data, string name, Action<T> setProperty)
    {
        // The type test is exact on boxed values, not a numeric conversion: an entry holding a
        // boxed long such as 5L under "pageCount" fails "value is int" and pageCount keeps its old
        // value, while a boxed int 5 passes. A null entry also fails the test, so a missing or
        // null key is skipped without error.
        if (data.TryGetValue(name, out var value) && value is T)
        {
            // The cast cannot fail here because the is-check above has already confirmed the
            // runtime type, so the setter delegate receives a value of type T.
            setProperty((T)value);
        }
    }
}
