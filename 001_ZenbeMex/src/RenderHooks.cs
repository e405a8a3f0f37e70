/*
 * Holds hooks for rendering values of type T: a factory, header and footer handlers, a cleanup
 * handler, and a callback that takes a WriteContext and a T.
 */
using System.ComponentModel;

/// <summary>
/// Hides the type from editor completion lists; it changes nothing about what code can call it.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
sealed internal class RenderHooks<T>
{
    private readonly System.Func<T> factory;

    private Descriptor2 headerHandler;

    private readonly Descriptor2 footerHandler;

    private ContentId cleanupHandler;

    private readonly System.Action<WriteContext, T> callback;

    public RenderHooks()
    {
    }

    /// <summary>
    /// Factory, FooterHandler and Callback can be set only in an object initializer, while the
    /// header and cleanup handlers can be replaced at any time.
    /// </summary>
    public System.Func<T> Factory
    {
        get
        {
            return factory;
        }
        init
        {
            factory = value;
        }
    }

    public Descriptor2 GetHeaderHandler()
    {
        return headerHandler;
    }

    public void SetHeaderHandler(Descriptor2 handler)
    {
        headerHandler = handler;
    }

    public Descriptor2 FooterHandler
    {
        get
        {
            return footerHandler;
        }
        init
        {
            footerHandler = value;
        }
    }

    public ContentId GetCleanupHandler()
    {
        return cleanupHandler;
    }

    public void SetCleanupHandler(ContentId handler)
    {
        cleanupHandler = handler;
    }

    public System.Action<WriteContext, T> Callback
    {
        get
        {
            return callback;
        }
        init
        {
            callback = value;
        }
    }
}
