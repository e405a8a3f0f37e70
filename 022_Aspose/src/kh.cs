/*
 * Holds two serialization helpers. ForwardingSettingsWrapper is a JsonSerializer built around
 * either a dln or an fjw source; it takes that source's Context as its inner serializer, forwards
 * every setting and its event to it, and routes value reads and writes to the source when one of
 * the matching kind is present, otherwise to the inner serializer. PenSerializer2 writes a
 * StrokeStyle as a presence flag followed by its fields in a fixed order and reads them back in
 * that same order.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;

internal sealed class ForwardingSettingsWrapper : JsonSerializer
{
    /// <summary>
    /// Each constructor sets exactly one of readSource and writeSource; the other stays null, and
    /// the methods below branch on which one is set.
    /// </summary>
    private readonly dln readSource;

    private readonly fjw writeSource;

    /// <summary>
    /// The source's Context, captured once in the constructor; a later change to the source's
    /// Context is not seen here.
    /// </summary>
    internal readonly JsonSerializer inner;

    /// <summary>
    /// Handlers are attached to the inner serializer's aosa event, so they are kept there and not
    /// on this wrapper.
    /// </summary>
    public override event EventHandler<PayloadEventArgs2> Notified
    {
        add
        {
            inner.aosa += value;
        }

        remove
        {
            inner.aosa -= value;
        }
    }

    /// <summary>
    /// Like every property below, this reads and writes the inner serializer, so a setting changed
    /// through the wrapper also changes the serializer the source held as Context when the wrapper
    /// was built.
    /// </summary>
    public override IPropertyAccessor Options
    {
        get
        {
            return inner.Options;
        }

        set
        {
            inner.Options = value;
        }
    }

    public override ILogger Context
    {
        get
        {
            return inner.Context;
        }

        set
        {
            inner.Context = value;
        }
    }

    public override System.Collections.IEqualityComparer Comparer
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

    /// <summary>
    /// Records has only a getter, so the collection can be read but not replaced through the
    /// wrapper.
    /// </summary>
    public override RecordCollection2 Records
    {
        get
        {
            return inner.Records;
        }
    }

    public override Strategy Reader
    {
        get
        {
            return inner.Reader;
        }

        set
        {
            inner.Reader = value;
        }
    }

    public override ITypeResolver Writer
    {
        get
        {
            return inner.Writer;
        }

        set
        {
            inner.Writer = value;
        }
    }

    public override ModeKind Filter
    {
        get
        {
            return inner.Filter;
        }

        set
        {
            inner.Filter = value;
        }
    }

    public override ImageCategory Handler
    {
        get
        {
            return inner.Handler;
        }

        set
        {
            inner.Handler = value;
        }
    }

    public override LayoutKind2 Provider
    {
        get
        {
            return inner.Provider;
        }

        set
        {
            inner.Provider = value;
        }
    }

    public override Direction Resolver
    {
        get
        {
            return inner.Resolver;
        }

        set
        {
            inner.Resolver = value;
        }
    }

    public override CollectionKind Mapper
    {
        get
        {
            return inner.Mapper;
        }

        set
        {
            inner.Mapper = value;
        }
    }

    public override LayoutKind Factory
    {
        get
        {
            return inner.Factory;
        }

        set
        {
            inner.Factory = value;
        }
    }

    public override elw Scheduler
    {
        get
        {
            return inner.Scheduler;
        }

        set
        {
            inner.Scheduler = value;
        }
    }

    public override FormatterAssemblyStyle AssemblyStyle
    {
        get
        {
            return inner.AssemblyStyle;
        }

        set
        {
            inner.AssemblyStyle = value;
        }
    }

    public override cdo Encoder
    {
        get
        {
            return inner.Encoder;
        }

        set
        {
            inner.Encoder = value;
        }
    }

    public override beg Decoder
    {
        get
        {
            return inner.Decoder;
        }

        set
        {
            inner.Decoder = value;
        }
    }

    public override SerializationBinder TypeBinder
    {
        get
        {
            return inner.TypeBinder;
        }

        set
        {
            inner.TypeBinder = value;
        }
    }

    public override ITypeBinder Context2
    {
        get
        {
            return inner.Context2;
        }

        set
        {
            inner.Context2 = value;
        }
    }

    public override StreamingContext StreamContext
    {
        get
        {
            return inner.StreamContext;
        }

        set
        {
            inner.StreamContext = value;
        }
    }

    public override ContainerKind Locator
    {
        get
        {
            return inner.Locator;
        }

        set
        {
            inner.Locator = value;
        }
    }

    public override DateFormatStyle Accessor
    {
        get
        {
            return inner.Accessor;
        }

        set
        {
            inner.Accessor = value;
        }
    }

    public override enr Observer
    {
        get
        {
            return inner.Observer;
        }

        set
        {
            inner.Observer = value;
        }
    }

    public override aer Validator
    {
        get
        {
            return inner.Validator;
        }

        set
        {
            inner.Validator = value;
        }
    }

    public override bo Converter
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

    public override dno Normalizer
    {
        get
        {
            return inner.Normalizer;
        }

        set
        {
            inner.Normalizer = value;
        }
    }

    public override bcs Sorter
    {
        get
        {
            return inner.Sorter;
        }

        set
        {
            inner.Sorter = value;
        }
    }

    public override string Label
    {
        get
        {
            return inner.Label;
        }

        set
        {
            inner.Label = value;
        }
    }

    public override CultureInfo Culture
    {
        get
        {
            return inner.Culture;
        }

        set
        {
            inner.Culture = value;
        }
    }

    /// <summary>
    /// Depth is nullable and forwarded unchanged, null included.
    /// </summary>
    public override int? Depth
    {
        get
        {
            return inner.Depth;
        }

        set
        {
            inner.Depth = value;
        }
    }

    public override bool Enabled
    {
        get
        {
            return inner.Enabled;
        }

        set
        {
            inner.Enabled = value;
        }
    }

    public ForwardingSettingsWrapper(dln source)
    {
        // Checks the source argument under a string-table name before it is stored.
        ArgumentCheck.agsu(source, StringTable.DecodeString(2109215068));
        this.readSource = source;
        this.inner = source.Context;
    }

    public ForwardingSettingsWrapper(fjw source)
    {
        ArgumentCheck.agsu(source, StringTable.DecodeString(2109215095));
        this.writeSource = source;
        this.inner = source.Context;
    }

    /// <summary>
    /// Returns readSource when set, otherwise writeSource; with the constructors above that is
    /// whichever source was given.
    /// </summary>
    internal ImageLoaderBase GetSource()
    {
        if (this.readSource != null)
        {
            return this.readSource;
        }

        return this.writeSource;
    }

    internal override object ReadValue(JsonReader reader, Type type)
    {
        // A read source handles the read itself with false as its third argument; a wrapper built
        // from fjw falls back to the inner serializer.
        if (this.readSource != null)
        {
            return this.readSource.zvx(reader, type, false);
        }

        return this.inner.hak(reader, type);
    }

    internal override void WriteValue(JsonReader reader, object target)
    {
        // Takes a JsonReader and a target object and, like ReadValue, prefers readSource, passing
        // both to its two-argument zvx; otherwise inner.hak gets them.
        if (this.readSource != null)
        {
            this.readSource.zvx(reader, target);
            return;
        }

        this.inner.hak(reader, target);
    }

    internal override void WriteTypedValue(JsonWriter writer, object value, Type type)
    {
        // Only the write source receives the type; the inner fallback gets the writer and value
        // alone.
        if (this.writeSource != null)
        {
            this.writeSource.ahag(writer, value, type);
            return;
        }

        this.inner.hak(writer, value);
    }
}

internal sealed class PenSerializer2 : IBinarySerializer
{
    public PenSerializer2()
    {
    }

    public object ReadObject(BinaryReader reader)
    {
        // A false flag is how WriteObject records null, so nothing else follows it.
        bool flag = reader.ReadBoolean();
        if (!flag)
        {
            return null;
        }

        // The float array serializer is looked up on each call and used for both pattern arrays.
        IBinarySerializer arraySerializer = FormatterRegistry.Resolve(typeof(float[]));
        // Fields are read in exactly the order WriteObject writes them, enums as Int32 values; a
        // change to one method must be mirrored in the other.
        Aspose.Drawing.DrPenAlignment alignment = (Aspose.Drawing.DrPenAlignment)reader.ReadInt32();
        float brushWidth = reader.ReadSingle();
        float scale = reader.ReadSingle();
        System.Drawing.Drawing2D.LineCap startCap = (System.Drawing.Drawing2D.LineCap)reader.ReadInt32();
        System.Drawing.Drawing2D.LineCap endCap = (System.Drawing.Drawing2D.LineCap)reader.ReadInt32();
        System.Drawing.Drawing2D.LineJoin lineJoin = (System.Drawing.Drawing2D.LineJoin)reader.ReadInt32();
        // The brush is read through ObjectSerializer.aaqh as a BrushBase, between the line join
        // and the miter limit.
        BrushBase brush = (BrushBase)ObjectSerializer.aaqh(typeof(BrushBase), reader);
        float miterLimit = reader.ReadSingle();
        float dashOffset = reader.ReadSingle();
        System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)reader.ReadInt32();
        float[] dashPattern = (float[])arraySerializer.ReadObject(reader);
        float[] compoundPattern = (float[])arraySerializer.ReadObject(reader);
        System.Drawing.Drawing2D.DashCap dashCap = (System.Drawing.Drawing2D.DashCap)reader.ReadInt32();

        // Width and brush go to the constructor; every other field is applied through its setter.
        StrokeStyle stroke = new StrokeStyle(brush, brushWidth);
        stroke.Alignment(alignment);
        stroke.Scale(scale);
        stroke.StartCap(startCap);
        stroke.EndCap(endCap);
        stroke.LineJoin(lineJoin);
        stroke.MiterLimit(miterLimit);
        stroke.DashOffset(dashOffset);
        stroke.DashPattern(dashPattern);
        stroke.DashStyle(dashStyle);
        stroke.CompoundPattern(compoundPattern);
        stroke.CapStyle(dashCap);
        return stroke;
    }

    public void WriteObject(object value, BinaryWriter writer)
    {
        // The presence flag is written even for null, so ReadObject can always read it first.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        IBinarySerializer arraySerializer = FormatterRegistry.Resolve(typeof(float[]));
        // A non-null value that is not a StrokeStyle throws InvalidCastException here, after the
        // flag has been written.
        StrokeStyle stroke = (StrokeStyle)value;
        writer.Write((int)stroke.Alignment());
        // Width is written second, matching ReadObject, which reads it as brushWidth.
        writer.Write(stroke.Width());
        writer.Write(stroke.Scale());
        writer.Write((int)stroke.StartCap());
        writer.Write((int)stroke.EndCap());
        writer.Write((int)stroke.LineJoin());
        ObjectSerializer.aaqh(stroke.Brush(), typeof(BrushBase), writer);
        writer.Write(stroke.MiterLimit());
        writer.Write(stroke.DashOffset());
        writer.Write((int)stroke.DashStyle());
        // Dash pattern then compound pattern, the order ReadObject reads them back.
        arraySerializer.WriteObject(stroke.DashPattern(), writer);
        arraySerializer.WriteObject(stroke.CompoundPattern(), writer);
        // The dash cap is the last field, and ReadObject reads it last too.
        writer.Write((int)stroke.CapStyle());
    }
}
