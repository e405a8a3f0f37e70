/*
 * Settings for a serializer: a converter list, an owner sink, number format, wrap mode, culture, a
 * declaration flag, a root name and a start index. Unless changed, these are Default, Indented,
 * invariant culture and true. CreateFrom copies them from ConversionOptions. SerializeInternal
 * writes five of them into the ConversionContext, runs an eis serializer built on this object and
 * puts the context's previous values back. NotifyListener forwards to the owner when one is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal sealed class FormatSettings4
{
    /// <summary>
    /// Internal and null until GetEntries first runs, so code reading the field directly must allow
    /// null.
    /// </summary>
    internal List<ValueConverter6> mEntries;

    private int mStartIndex;

    private IDocumentSink mOwner;

    private ModeKind mNumberFormat = ModeKind.Default;

    private FormatKind4 mWrapMode = FormatKind4.Indented;

    private CultureInfo mCulture = Cultures.InvariantCulture;

    private bool mEmitDeclaration = true;

    private string mRootName = StringTable2.Lookup(-2076733821);

    public FormatSettings4()
    {
    }

    public IDocumentSink GetOwner()
    {
        return mOwner;
    }

    public void SetOwner(IDocumentSink owner)
    {
        mOwner = owner;
    }

    /// <summary>
    /// Created on first call; the live list is returned, so callers add converters straight into
    /// these settings.
    /// </summary>
    public List<ValueConverter6> GetEntries()
    {
        if (mEntries == null)
            mEntries = new List<ValueConverter6>();
        return mEntries;
    }

    public ModeKind GetNumberFormat()
    {
        return mNumberFormat;
    }

    public void SetNumberFormat(ModeKind numberFormat)
    {
        mNumberFormat = numberFormat;
    }

    public FormatKind4 GetWrapMode()
    {
        return mWrapMode;
    }

    public void SetWrapMode(FormatKind4 wrapMode)
    {
        mWrapMode = wrapMode;
    }

    public string GetRootName()
    {
        return mRootName;
    }

    public void SetRootName(string rootName)
    {
        mRootName = rootName;
    }

    public CultureInfo GetCulture()
    {
        return mCulture;
    }

    public void SetCulture(CultureInfo culture)
    {
        mCulture = culture;
    }

    public int GetStartIndex()
    {
        return mStartIndex;
    }

    public void SetStartIndex(int startIndex)
    {
        mStartIndex = startIndex;
    }

    public bool GetEmitDeclaration()
    {
        return mEmitDeclaration;
    }

    public void SetEmitDeclaration(bool emitDeclaration)
    {
        mEmitDeclaration = emitDeclaration;
    }

    public static FormatSettings4 Create()
    {
        return new FormatSettings4();
    }

    public static FormatSettings4 CreateFrom(ConversionOptions options, ValueConverter6 converter)
    {
        FormatSettings4 settings = Create();
        // Null options leave every default in place.
        if (options != null)
            ApplyOptions(settings, options, converter);
        return settings;
    }

    private static void ApplyOptions(FormatSettings4 settings, ConversionOptions options, ValueConverter6 converter)
    {
        // Inserted at the front, ahead of any converters already listed; on a fresh instance from
        // Create it becomes the only entry.
        if (converter != null)
            settings.GetEntries().Insert(0, converter);
        settings.mEmitDeclaration = options.autoDetectEnabled;
        // Owner and culture are replaced only when the options give one; the other values, root
        // name included, are copied even when null.
        if (options.Settings() != null)
            settings.SetOwner(options.Settings());
        settings.mNumberFormat = options.modeOption;
        settings.mWrapMode = options.ejud;
        settings.mRootName = options.outputFileName;
        if (options.ejue != null)
            settings.mCulture = options.ejue;
        settings.mStartIndex = options.ejug;
    }

    public object Serialize(ConversionContext context, Type type)
    {
        return SerializeInternal(context, type);
    }

    /// <summary>
    /// Overrides the context state for the call, then puts back the previous values, also when the
    /// serializer throws.
    /// </summary>
    internal object SerializeInternal(ConversionContext context, Type type)
    {
        ArgumentGuard.Require(context, StringTable2.Lookup(-2076737476));
        CultureInfo culture;
        ModeKind numberFormat;
        FormatKind4 wrapMode;
        int startIndex;
        string rootName;
        // The five values are captured before the try, so the finally restores exactly what the
        // context held on entry.
        SaveContextState(context, out culture, out numberFormat, out wrapMode, out startIndex, out rootName);
        try
        {
            eis serializer = new eis(this);
            // A new eis is built per call, so no serializer state carries over between calls.
            return serializer.batk(context, type, GetEmitDeclaration());
        }
        finally
        {
            RestoreContextState(context, culture, numberFormat, wrapMode, startIndex, rootName);
        }
    }

    private void SaveContextState(ConversionContext context, out CultureInfo culture, out ModeKind numberFormat, out FormatKind4 wrapMode, out int startIndex, out string rootName)
    {
        // Each pair reads the context's current value, then sets this object's value through the
        // atef overload matching its type, in the order culture, number format, wrap mode, start
        // index, root name.
        culture = context.ateq();
        context.atef(mCulture);
        numberFormat = context.atei();
        context.atef(mNumberFormat);
        wrapMode = context.atej();
        context.atef(mWrapMode);
        startIndex = context.atel();
        context.atef(mStartIndex);
        rootName = context.atek();
        context.atef(mRootName);
    }

    /// <summary>
    /// Writes back the captured values; static because it needs nothing from this instance.
    /// </summary>
    private static void RestoreContextState(ConversionContext context, CultureInfo culture, ModeKind numberFormat, FormatKind4 wrapMode, int startIndex, string rootName)
    {
        context.atef(culture);
        context.atef(numberFormat);
        context.atef(wrapMode);
        context.atef(startIndex);
        context.atef(rootName);
    }

    internal void NotifyListener(hwk listener)
    {
        // Does nothing when no owner was set through SetOwner or CreateFrom.
        if (GetOwner() != null)
            GetOwner().WriteTo(this, listener);
    }
}
