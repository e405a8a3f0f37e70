/*
 * Keeps a per-thread stack of scopes, each holding an ElementNode, so code deep in a call chain
 * can reach the innermost active context through Current(). The fields are ThreadStatic, so each
 * thread starts with no stack and sees only its own scopes.
 */
using System;
using System.Collections.Generic;

internal sealed class ContextScope : IDisposable
{
    #region Constructors and Destructors

    public ContextScope(ElementNode context)
    {
        if (ContextScope.scopes == null)
        {
            ContextScope.scopes = new Stack<ContextScope>();
        }

        ContextScope.scopes.Push(this);
        ContextScope.current = this;
        this.context = context;
    }
    #endregion

    #region Public Methods and Operators

    public ElementNode GetContext()
    {
        return this.context;
    }

    public static ContextScope Current()
    {
        return ContextScope.current;
    }

    /// <summary>
    /// Pops whatever is on top, not necessarily this instance, so scopes must be disposed once each
    /// and in reverse order of creation, as nested using blocks do.
    /// </summary>
    public void Dispose()
    {
        ContextScope.current = null;
        if (ContextScope.scopes != null)
        {
            ContextScope.scopes.Pop();
            if (ContextScope.scopes.Count > 0)
            {
                ContextScope.current = ContextScope.scopes.Peek();
            }
        }
    }
    #endregion

    #region Fields

    [ThreadStatic]
    private static Stack<ContextScope> scopes;

    [ThreadStatic]
    private static ContextScope current;

    private ElementNode context;
    #endregion
}
