/*
 * Disposable session factory: builds layouts from a rectangle, name, style, callback and cache;
 * creates shape render contexts from either a style or an ApiResult; exposes state, config, cache,
 * logger, clock and scope; and takes extra disposables through Track.
 */
using System;

internal interface ISessionContext : IDisposable
{
    ISession CreateLayout(int left, int top, int width, int height, string name, CellStyle style, CallbackHandler callback, CacheRecord cache);

    IMatcher2 CreateContext();

    IRenderContext CreateShape(CellStyle style, IHandleHolder2 holder, IRenderContext parent, bool isVisible, int width, int height, LoadFlags2 flags);

    IRenderContext CreateShapeFromRme(ApiResult result, IHandleHolder2 holder, IRenderContext parent, bool isVisible, int width, int height, LoadFlags2 flags);

    Clock.TypeCache GetState();

    IFieldCatalog GetConfig();

    IGeometryProvider GetCache();

    DataTable2 GetLogger();

    IIdentifierLookup GetClock();

    ScopeInfo GetScope();

    void Track(IDisposable resource);
}
