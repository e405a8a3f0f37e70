/*
 * Abstract base for a JSON writer that holds shared settings and position state, while subclasses
 * implement TryAdvance. By default it uses the invariant culture, writes ISO dates with the
 * pattern below, and starts in the Start state. The constructor and Dispose each call an internal
 * method with true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Data.SqlTypes;
using System.Security;

internal abstract partial class JsonWriterBase : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CultureInfo culture = InvariantCultureHolder.Culture;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DateParseHandling dateParseHandling = DateParseHandling.RoundtripKind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal char quoteChar;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal WriterState state = WriterState.Start;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal DateFormatMode dateFormatMode = DateFormatMode.IsoDateFormat;

    /// <summary>
    /// A custom pattern. The quoted literals keep the separators fixed under any culture. FFFFFFF
    /// writes up to seven fractional-second digits and drops trailing zeros. K adds the offset or
    /// Z, depending on the DateTime kind.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string dateFormatString = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object currentValue;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private JsonTokenKind tokenKind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PathSegment2 currentPosition;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int level;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool hasPosition;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<PathSegment2> stack;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isClosing;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isCompleting;

    public abstract bool TryAdvance();
    
    internal enum WriterState
    {
        Start,
        Complete,
        Property,
        ObjectStart,
        Object,
        ArrayStart,
        Array,
        Closed,
        PostValue,
        ConstructorStart,
        Constructor,
        Error,
        Finished
    }

    protected JsonWriterBase()
    {
        boft(true);
    }

    public void Dispose()
    {
        __ncd44a50f0514173f2bb8e5fe(true);
        // Stops the runtime from finalizing this object once Dispose has run.
        GC.SuppressFinalize(this);
    }
}
