/*
 * Base class holding formatter settings, their logger and a single pending failure. ReportFailure
 * logs that failure once at Error level, lets the descriptor's error callbacks and then the
 * settings error event act on it, and returns whether it ended up completed. ClearFailure must run
 * before a different exception can be reported. GetProperties lazily creates a two-way map with
 * string keys and values compared by reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal abstract class ErrorReportingBase
{
    /// <summary>
    /// Holds the failure currently being reported; null when none is pending.
    /// </summary>
    private ExceptionHolder errorContext;
    private BiDictionary<string, object> mappings;
    internal readonly FormatterSettingsBase settings;
    internal readonly ILogger2 logger;
    protected FormatterSettingsForwarder forwarder;

    protected ErrorReportingBase(FormatterSettingsBase settings)
    {
        ArgumentGuard.RequireNotNull(settings, StringTable.GetString(1523564773));
        this.settings = settings;
        logger = settings.Converter;
    }

    internal BiDictionary<string, object> GetProperties()
    {
        if (mappings == null)
        {
            // Values are compared by identity, so two equal but distinct objects are kept as
            // separate entries.
            mappings = new BiDictionary<string, object>(
                EqualityComparer<string>.Default,
                new ObjectReferenceComparer(),
                StringTable.GetString(1523564756),
                StringTable.GetString(1523564710));
        }

        return mappings;
    }

    protected AccessMode ResolveDefault(TypeMetadata contract, MemberDescriptor member)
    {
        // Precedence is the member's own mode, then the contract's, then the settings default; a
        // null contract falls through to the default.
        return member.GetAccessMode() ?? contract?.GetAccess() ?? settings.DefaultAccessMode;
    }

    private ExceptionHolder GetFailure(object currentObject, object member, string path, Exception error)
    {
        if (errorContext == null)
        {
            errorContext = new ExceptionHolder(currentObject, member, path, error);
        }

        // Reporting a different exception while one is pending throws InvalidOperationException;
        // the same exception returns the existing holder.
        if (errorContext.GetException() != error)
        {
            throw new InvalidOperationException(StringTable.GetString(1523565531));
        }

        return errorContext;
    }

    protected void ClearFailure()
    {
        if (errorContext == null)
        {
            // Clearing with nothing pending throws, so each clear must follow a reported failure.
            throw new InvalidOperationException(StringTable.GetString(1523565444));
        }

        errorContext = null;
    }

    protected bool ReportFailure(object currentObject, BaseDescriptor descriptor, object member, IFlagSet flags, string path, Exception error)
    {
        ExceptionHolder context = GetFailure(currentObject, member, path, error);
        // The flag stops the same failure from being logged again when it is reported more than
        // once before being cleared.
        if (logger != null && logger.GetLevel() >= TraceLevel.Error && !context.IsFlagged())
        {
            context.SetFlagged(true);
            // The message prefix depends on whether the runtime type is exactly
            // ClientFormatterSource.
            string message = GetType() == typeof(ClientFormatterSource)
                ? StringTable.GetString(1523565114)
                : StringTable.GetString(1523565120);
            if (descriptor != null)
            {
                message = message + StringTable.GetString(1522931482) + descriptor.GetUnderlyingType()?.ToString();
            }

            message = message + StringTable.GetString(1522769234) + error.Message;
            // JsonException messages are kept as they are; other messages get the flags and path
            // added by MessageFormatter.
            if (!(error is Newtonsoft.Json.JsonException))
            {
                message = MessageFormatter.Format(flags, path, message);
            }

            logger.Log(TraceLevel.Error, message, error);
        }

        if (descriptor != null && currentObject != null)
        {
            descriptor.InvokeOnError(currentObject, settings.GetStreaming(), context);
        }

        // The settings event fires only when the descriptor callbacks left the context incomplete.
        if (!context.IsCompleted())
        {
            settings.RaiseError(new ValueChangedArgs(currentObject, context));
        }

        return context.IsCompleted();
    }

    private sealed class ObjectReferenceComparer : IEqualityComparer<object>
    {
        bool IEqualityComparer<object>.Equals(object x, object y)
        {
            return x == y;
        }

        int IEqualityComparer<object>.GetHashCode(object obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
