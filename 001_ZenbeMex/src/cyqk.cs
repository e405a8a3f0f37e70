/*
 * Holds two types. LengthRangeFilter reads a minimum and a maximum length from named context
 * items, takes a scale from its parent's width, and builds a float source over its width table
 * with that scale; each configuring step returns this, so the calls can be chained. ApiException
 * carries an error code, an HTTP status and a description.
 */
using System;
using System.Collections.Generic;

internal sealed class LengthRangeFilter: FormattedBoundsBase
{
    bool isValidRange;
    long minLength;
    long maxLength;
    Dictionary<long, float> widths;
    float scale;

    internal LengthRangeFilter(NamedItemCollection items, DocumentLoader loader, LayoutState2 state): base(items,loader,state)
    {
        widths = new Dictionary<long, float>();
    }

    protected float Scale() {return scale;}
    protected void Scale(float value) {scale = value;}

    /// <summary>
    /// The bounds change only when both items exist; otherwise minLength, maxLength and
    /// isValidRange keep their earlier values. A minimum of 5 with a maximum of 3 sets isValidRange
    /// to false.
    /// </summary>
    internal LengthRangeFilter LoadRangeBounds()
    {
        FrameMarker minMarker, maxMarker;
        bool hasMin = GetContext().TryGetItem(StringTable2.Lookup(-2077087221), out minMarker);
        bool hasMax = GetContext().TryGetItem(StringTable2.Lookup(-2077087173), out maxMarker);

        if (hasMin && hasMax)
        {
            minLength = (int)minMarker.GetValue();
            maxLength = (int)maxMarker.GetValue();
            isValidRange = minLength <= maxLength;
        }
        return this;
    }

    /// <summary>
    /// Without a parent the scale stays as it was, which is 0 on a new instance.
    /// </summary>
    internal LengthRangeFilter ApplyScale()
    {
        if (GetParent() != null)
        {
            Scale(ScaleHeight(GetParent().GetWidth()));
        }

        return this;
    }

    /// <summary>
    /// The scale is read at call time, so ApplyScale must run first for it to take effect.
    /// </summary>
    internal IFloatSource CreateWidthProvider()
    {
        return new FallbackFloatMap(widths, Scale());
    }
}

internal sealed class ApiException : Exception
{
    public ApiException() { }

    public ApiException(string message, ErrorInfo error)
        : base(message)
    {
        Code = error.Code;
        HttpStatusCode = error.HttpStatusCode;
        Description = error.Description;
    }

    public ApiException(string message, string code, System.Net.HttpStatusCode statusCode, string description = null)
        : base(message)
    {
        Code = code;
        HttpStatusCode = statusCode;
        // A non-empty description that contains the looked-up marker text is kept as is; anything
        // else, null and empty included, gets the looked-up prefix, which is all that remains for
        // a null description.
        Description = !string.IsNullOrEmpty(description) && description.Contains(StringTable2.Lookup(-2076537214))
            ? description
            : StringTable2.Lookup(-2076537173) + description;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    string code;

    public string Code
    {
        get
        {
            return code;
        }

        set
        {
            code = value;
        }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    System.Net.HttpStatusCode httpStatusCode;

    public System.Net.HttpStatusCode HttpStatusCode
    {
        get
        {
            return httpStatusCode;
        }

        set
        {
            httpStatusCode = value;
        }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    string description;

    public string Description
    {
        get
        {
            return description;
        }

        set
        {
            description = value;
        }
    }
}
