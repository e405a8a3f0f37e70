using System.Collections.Generic;

/// <summary>
/// Per-thread scope that makes a document node the current context.
/// </summary>
internal sealed class ContextScope : System.IDisposable
{
    /// <summary>
    /// The stack of open scopes.
    /// </summary>
    [System.ThreadStatic]
    private static Stack<ContextScope> scopes;

    /// <summary>
    /// The current scope.
    /// </summary>
    [System.ThreadStatic]
    private static ContextScope current;

    /// <summary>
    /// The context of this scope.
    /// </summary>
    private DocumentNode context;

    /// <summary>
    /// Initializes a new instance of the <see cref="ContextScope"/> class.
    /// </summary>
    /// <param name="context">The context.</param>
    public ContextScope(DocumentNode context)
    {
        // The stack is per thread, so each thread creates its own stack the first time it is used.
        if (scopes == null)
        {
            scopes = new Stack<ContextScope>();
        }

        scopes.Push(this);
        // The newest scope becomes current, and scopes must be disposed in the reverse order of
        // creation.
        current = this;
        this.context = context;
    }

    /// <summary>
    /// Gets the context.
    /// </summary>
    /// <value>The context of this scope.</value>
    public DocumentNode Context()
    {
        return this.context;
    }

    /// <summary>
    /// Gets the current scope if any started.
    /// </summary>
    /// <returns>
    /// Current scope.
    /// </returns>
    public static ContextScope Current()
    {
        return current;
    }

    /// <summary>
    /// Closes this scope and restores the previous one.
    /// </summary>
    public void Dispose()
    {
        current = null;

        if (scopes != null)
        {
            // Pop removes the top scope whatever it is, so disposing out of order leaves the wrong
            // scope current.
            scopes.Pop();

            if (scopes.Count != 0)
            {
                // The previous scope becomes current again; if none is left, current stays null.
                current = scopes.Peek();
            }
        }
    }
}
