/*
 * Holds the settings used when reading a JSON value into an object and applies them around a
 * single read. FromSettings starts from the defaults and copies values from a
 * SerializationOptions. ReadObjectInternal pushes culture, date parsing, date format mode, depth
 * limit and date format string onto the reader, runs a JsonObjectDeserializer that receives these
 * options, and then writes the reader's earlier values back. Accept forwards an element to the
 * optional handler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal sealed class SerializerOptions
{
    #region Fields

    /// <summary>
    /// Created lazily by GetExtensions, so the field itself may still be null when read directly.
    /// </summary>
    internal List<SerializerBase2> extensions;

    /// <summary>
    /// Defaults to 0 and is written to the reader as its depth limit during a read.
    /// </summary>
    private int sizeLimit;


    /// <summary>
    /// Passed to JsonObjectDeserializer.ReadJson as its third argument on every read.
    /// </summary>
    private bool includeDefaults = true;

    private string dateFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK";

    private ConverterBase3 handler;
    #endregion

    #region Properties

    private DateParseHandling formatType = DateParseHandling.Auto;

    private DateFormatMode nullHandling = DateFormatMode.Iso;

    private CultureInfo culture = InvariantCultureHolder.Culture;

    #endregion

    #region Constructors

    public SerializerOptions()
    {

    }

    public ConverterBase3 GetHandler()
    {
        return this.handler;
    }

    public void SetHandler(ConverterBase3 a)
    {
        this.handler = a;
    }


    public List<SerializerBase2> GetExtensions()
    {
        if (this.extensions == null)
        {
            this.extensions = new List<SerializerBase2>();
        }

        return this.extensions;
    }

    public DateParseHandling GetFormatType()
    {
        return this.formatType;
    }

    public void SetFormatType(DateParseHandling a)
    {
        this.formatType = a;
    }

    public DateFormatMode GetNullHandling()
    {
        return this.nullHandling;
    }

    public void SetNullHandling(DateFormatMode a)
    {
        this.nullHandling = a;
    }

    public string GetDateFormat()
    {
        return this.dateFormat;
    }

    public void SetDateFormat(string a)
    {
        this.dateFormat = a;
    }

    public CultureInfo GetCulture()
    {
        return this.culture;
    }

    public void SetCulture(CultureInfo a)
    {
        this.culture = a;
    }


    public int GetSizeLimit()
    {
        return this.sizeLimit;
    }

    public void SetSizeLimit(int a)
    {
        this.sizeLimit = a;
    }

    public bool GetIncludeDefaults()
    {
        return this.includeDefaults;
    }

    public void SetIncludeDefaults(bool a)
    {
        this.includeDefaults = a;
    }

    #endregion

    #region Static Methods

    public static SerializerOptions CreateDefault()
    {
        return new SerializerOptions();
    }

    /// <summary>
    /// With null options the result is plain defaults, and df is not added to the extensions.
    /// </summary>
    public static SerializerOptions FromSettings(SerializationOptions options, SerializerBase2 df)
    {
        var val = SerializerOptions.CreateDefault();
        if (options != null)
        {
            ApplySettings(val, options, df);
        }

        return val;
    }

    private static void ApplySettings(SerializerOptions a, SerializationOptions b, SerializerBase2 c)
    {
        if (c != null)
        {
            // Inserting at index 0 puts the given extension ahead of any already in the list.
            a.GetExtensions().Insert(0, c);
        }

        // includeDefaults takes the source's assumeUtc value and nullHandling takes
        // numberHandling. Culture and the handler are replaced only when the source value is
        // non-null, while dateFormat is copied even when null.
        a.includeDefaults = b.assumeUtc;
        if (b.GetConverter() != null)
        {
            a.SetHandler(b.GetConverter());
        }

        a.formatType = b.dateParsing;
        a.nullHandling = b.numberHandling;

        a.dateFormat = b.dateFormat;


        if (b.culture != null)
        {
            a.culture = b.culture;
        }

        a.sizeLimit = b.maxDepth;
    }

    #endregion
    #region Methods

    public object Deserialize(JsonWriterBase reader, Type type)
    {
        return this.ReadObjectInternal(reader, type);
    }

    internal object ReadObjectInternal(JsonWriterBase reader, Type type)
    {
        JsonWriterBase pe = reader;
        ArgumentGuard.NotNull(pe, "reader");

        var cultureInfo = default(CultureInfo);
        var parserHandling = default(DateParseHandling);
        var validationEventHandling = default(DateFormatMode);
        var maxCharactersInDocument = default(int);
        var dateTimeFormat = default(string);
        // Captures the reader's current settings while installing this instance's, so they can be
        // put back after the read.
        SaveReaderSettings(pe, out cultureInfo, out parserHandling, out validationEventHandling, out maxCharactersInDocument, out dateTimeFormat);

        var deserializer = new JsonObjectDeserializer(this);
        object result = deserializer.ReadJson(reader, type, this.includeDefaults);

        var pe2 = reader;
        var cultureInfo2 = cultureInfo;
        var parserHandling2 = parserHandling;
        var validationEventHandling2 = validationEventHandling;
        var maxCharactersInDocument2 = maxCharactersInDocument;
        var dateTimeFormat2 = dateTimeFormat;
        // Puts the captured values back in the same order they were saved.
        RestoreReaderSettings(pe2, cultureInfo2, parserHandling2, validationEventHandling2, maxCharactersInDocument2, dateTimeFormat2);
        return result;
    }

    private void SaveReaderSettings(JsonWriterBase pe, out CultureInfo cultureInfo, out DateParseHandling parserHandling, out DateFormatMode validationEventHandling, out int maxCharactersInDocument, out string dateTimeFormat)
    {
        // Each getter runs before the matching Configure call, so the captured value is the
        // reader's own rather than the one just installed; the Configure overload is chosen by
        // argument type.
        cultureInfo = pe.GetCulture();
        pe.Configure(this.culture);
        parserHandling = pe.GetDateParseHandling();
        pe.Configure(this.formatType);
        validationEventHandling = pe.GetDateFormatMode();
        pe.Configure(this.nullHandling);
        maxCharactersInDocument = pe.GetMaxDepth();
        pe.Configure(this.sizeLimit);
        dateTimeFormat = pe.GetDateFormatString();
        pe.Configure(this.dateFormat);
    }

    private static void RestoreReaderSettings(JsonWriterBase pe, CultureInfo cultureInfo, DateParseHandling parserHandling, DateFormatMode validationEventHandling, int maxCharactersInDocument, string dateTimeFormat)
    {
        pe.Configure(cultureInfo);
        pe.Configure(parserHandling);
        pe.Configure(validationEventHandling);
        pe.Configure(maxCharactersInDocument);
        pe.Configure(dateTimeFormat);
    }
    internal void Accept(ElementHolder a)
    {
        // Without a handler this does nothing.
        if (this.GetHandler() != null)
        {
            this.GetHandler().Handle(this, a);
        }
    }
    #endregion
}
