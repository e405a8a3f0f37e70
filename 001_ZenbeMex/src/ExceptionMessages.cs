/*
 * Builds ConfigurationException messages that name a scope type. A ScopeKind goes through ToType
 * to a Type, GetTypeNameOf maps that Type to a display name from StringTable, and the name fills
 * the {0} slot of the given format.
 */
using System;

internal static class ExceptionMessages {
    internal static ConfigurationException FormatMessage(string format, ScopeKind scope) {
        string name = GetTypeName(scope);
        return new ConfigurationException(string.Format(format, name));
    }

    internal static ConfigurationException FormatMessageForType(string format, Type type) {
        string name = GetTypeNameOf(type);
        return new ConfigurationException(string.Format(format, name));
    }

    internal static string GetTypeName(ScopeKind scope) {
        return GetTypeNameOf(ToType(scope));
    }

    /// <summary>
    /// Recognizes six types; any other type throws InvalidOperationException.
    /// </summary>
    internal static string GetTypeNameOf(Type type) {
        if (type == typeof(BlockFrame)) {
            return StringTable.cgza(1247184088);
        }
        if (type == typeof(ChangeTracker2)) {
            return StringTable.cgza(1247184072);
        }
        if (type == typeof(ConditionalStep)) {
            return StringTable.cgza(1247184048);
        }
        if (type == typeof(LoopFrame)) {
            return StringTable.cgza(1247184026);
        }
        if (type == typeof(ShadingApplier)) {
            return StringTable.cgza(1247184005);
        }
        if (type == typeof(SourceNameCommand)) {
            return StringTable.cgza(1247183982);
        }
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Only three ScopeKind values map to a type, and any other value throws
    /// InvalidOperationException. The names for LoopFrame, ShadingApplier and SourceNameCommand are
    /// therefore reachable only by passing a Type, not a ScopeKind.
    /// </summary>
    internal static Type ToType(ScopeKind scope) {
        switch (scope) {
        case ScopeKind.eypj: return typeof(BlockFrame);
        case ScopeKind.eypk: return typeof(ChangeTracker2);
        case ScopeKind.eypl: return typeof(ConditionalStep);
        default: throw new InvalidOperationException();
        }
    }
}
