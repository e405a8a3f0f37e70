/*
 * Maps numeric FormatCode values to handler instances that the static constructor builds once,
 * with lookups going through GetHandler. Every caller gets the same shared instance for a given
 * code. Codes with no entry fall back to a single shared DefaultFormatHandler.
 */
using System.Collections.Generic;

internal sealed class HandlerRegistry {
    private static Dictionary<FormatCode, FormatHandler> handlers;
    private static DefaultFormatHandler defaultHandler;

    static HandlerRegistry() {
        // Runs once, before the type is first used. Each code can be added only once, because
        // Dictionary.Add throws on a duplicate key, and that would make the type initializer fail
        // for every later access.
        handlers = new Dictionary<FormatCode, FormatHandler>();
        defaultHandler = new DefaultFormatHandler();
        handlers.Add((FormatCode)2, new Format2Handler());
        handlers.Add((FormatCode)4096, new Format4096Handler());
        handlers.Add((FormatCode)4119, new Format4119Handler());
        handlers.Add((FormatCode)4120, new Format4120Handler());
        handlers.Add((FormatCode)4097, new Format4097Handler());
        handlers.Add((FormatCode)4112, new Format4112Handler());
        handlers.Add((FormatCode)514, new Format514Handler());
        handlers.Add((FormatCode)4111, new Format4111Handler());
        handlers.Add((FormatCode)25, new Format25Handler());
        handlers.Add((FormatCode)4116, new Format4116Handler());
        handlers.Add((FormatCode)4098, new Format4098Handler());
        handlers.Add((FormatCode)11, new Format11Handler());
        handlers.Add((FormatCode)33, new Format33Handler());
        handlers.Add((FormatCode)512, new Format512Handler());
        handlers.Add((FormatCode)5, new Format5Handler());
        handlers.Add((FormatCode)42, new Format42Handler());
        handlers.Add((FormatCode)256, new Format256Handler());
        handlers.Add((FormatCode)513, new Format513Handler());
        handlers.Add((FormatCode)258, new Format258Handler());
        handlers.Add((FormatCode)12, new Format12Handler());
        handlers.Add((FormatCode)13, new Format13Handler());
        handlers.Add((FormatCode)4121, new Format4121Handler());
        handlers.Add((FormatCode)14, new Format14Handler());
        handlers.Add((FormatCode)15, new Format15Handler());
        handlers.Add((FormatCode)2049, new Format2049Handler());
        handlers.Add((FormatCode)1, new Format1Handler());
        handlers.Add((FormatCode)3, new Format3Handler());
        handlers.Add((FormatCode)19, new Format19Handler());
        handlers.Add((FormatCode)37, new Format37Handler());
        handlers.Add((FormatCode)4117, new Format4117Handler());
        handlers.Add((FormatCode)38, new Format38Handler());
        handlers.Add((FormatCode)4118, new Format4118Handler());
        handlers.Add((FormatCode)4115, new Format4115Handler());
        handlers.Add((FormatCode)4110, new Format4110Handler());
        handlers.Add((FormatCode)3073, new Format3073Handler());
        handlers.Add((FormatCode)8, new Format8Handler());
        handlers.Add((FormatCode)4, new Format4Handler());
        handlers.Add((FormatCode)17, new Format17Handler());
        handlers.Add((FormatCode)21, new Format21Handler());
        handlers.Add((FormatCode)22, new Format22Handler());
        handlers.Add((FormatCode)23, new Format23Handler());
        handlers.Add((FormatCode)4568, new Format4568Handler());
        handlers.Add((FormatCode)10, new Format10Handler());
    }

    public HandlerRegistry() { }

    /// <summary>
    /// Returns the handler registered for code, or the default handler for any unregistered value,
    /// including values outside the enum's named members. The dictionary is only read here.
    /// </summary>
    internal static FormatHandler GetHandler(FormatCode code) {
        FormatHandler handler = defaultHandler;
        if (handlers.ContainsKey(code)) {
            handler = handlers[code];
        }

        return handler;
    }
}
