/*
 * Shared base for loaders that work from a JsonSerializer context. It keeps the serializer and its
 * trace writer, creates a two-way name/object cache on first use, picks a category by precedence,
 * and routes errors through ReportError. ReportError creates or reuses one pending OperationResult
 * and logs it at most once. It then lets the parent type's callback and the serializer's error
 * event flag the result, and returns that flag. ClearError must be called before a different
 * exception can be reported.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal abstract partial class ImageLoaderBase
{
    private OperationResult currentResult;
    /// <summary>
    /// Created on the first GetCache call, with default string equality on one side and
    /// ObjectComparer on the other.
    /// </summary>
    private BiDictionary<string, object> cache;

    internal readonly JsonSerializer Context;

    internal readonly ILogger TraceSource;

    protected ForwardingSettingsWrapper Target;

    protected ImageLoaderBase(JsonSerializer context)
    {
        ArgumentCheck.NotNull(context, StringTable.DecodeString(2109224169));
        this.Context = context;
        this.TraceSource = context.TraceWriter;
    }

    internal BiDictionary<string, object> GetCache()
    {
        if (cache == null)
        {
            cache = new BiDictionary<string, object>(EqualityComparer<string>.Default, new ObjectComparer(), StringTable.DecodeString(2109223966), StringTable.DecodeString(2109223980));
        }

        return cache;
    }

    protected ImageCategory ResolveOptions(ObjectContract converter, ConfigurationState reader)
    {
        // Precedence is the reader's mode, then the contract's member order, then the serializer's
        // default; a null contract skips its step.
        return reader.Mode() ?? converter?.GetMemberOrder() ?? Context.DefaultCategory;
    }

    /// <summary>
    /// Only one result is pending at a time. A later call with the same exception object returns
    /// that result, while a different exception throws until ClearError resets the slot. The first
    /// three arguments matter only when the result is created.
    /// </summary>
    private OperationResult GetOrCreateResult(object referenceResolver, object referenceValue, string referenceId, Exception innerException)
    {
        if (currentResult == null)
        {
            currentResult = new OperationResult(referenceResolver, referenceValue, referenceId, innerException);
        }

        if (!object.ReferenceEquals(currentResult.GetException(), innerException))
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109213451));
        }

        return currentResult;
    }

    /// <summary>
    /// Throws when nothing is pending, so each clear must follow a report.
    /// </summary>
    protected void ClearError()
    {
        if (currentResult == null)
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109213518));
        }

        currentResult = null;
    }

    protected bool ReportError(object currentObject, TypeMetadata parentReader, object reference, ErrorContext locationProvider, string message, Exception innerException)
    {
        var result = this.GetOrCreateResult(currentObject, reference, message, innerException);
        // The handled flag makes the log entry happen once, even if the same exception is reported
        // again from outer levels.
        if (this.TraceSource != null && this.TraceSource.GetTraceLevel() >= TraceLevel.Error && !result.IsHandled())
        {
            result.SetHandled(true);
            var text = (this.GetType() == typeof(ReaderImageLoader)) ? StringTable.DecodeString(2109213352) : StringTable.DecodeString(2109213362);
            if (parentReader != null)
            {
                text = text + StringTable.DecodeString(2109491798) + parentReader.GetOriginalType()?.ToString();
            }

            text = text + StringTable.DecodeString(2109701177) + innerException.Message;
            // Location details are added only for errors that are not Newtonsoft JsonExceptions.
            if (!(innerException is Newtonsoft.Json.JsonException))
            {
                text = PathSegment.BuildMessage(locationProvider, message, text);
            }

            this.TraceSource.Trace(TraceLevel.Error, text, innerException);
        }

        if (parentReader != null && currentObject != null)
        {
            parentReader.InvokeWithContext(currentObject, this.Context.GetStreamingContext(), result);
        }

        // The serializer-wide error event fires only if the parent callback left the result
        // unflagged.
        if (!result.IsFlagged())
        {
            this.Context.OnError(new PayloadEventArgs2(currentObject, result));
        }

        return result.IsFlagged();
    }

    private sealed partial class ObjectComparer : IEqualityComparer<object>
    {
        public ObjectComparer()
        {
        }
    }
}
