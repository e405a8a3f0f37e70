/*
 * Tracks a per-thread stack of nested scopes, each carrying a config node. Constructing a scope
 * pushes it and makes it current; disposing pops the top and makes the scope below current, or
 * null when the stack empties.
 */
using System;
using System.Collections.Generic;

internal sealed class RenderScope : IDisposable
{
    [ThreadStatic]
    private static Stack<RenderScope> scopes;
    [ThreadStatic]
    private static RenderScope current;
    private ConfigNode context;

    public RenderScope(ConfigNode soEntries)
    {
        if (scopes == null)
            scopes = new Stack<RenderScope>();
        scopes.Push(this);
        current = this;
        context = soEntries;
    }

    public ConfigNode GetContext() => context;

    public static RenderScope GetCurrent() => current;

    public void Dispose()
    {
        current = null;
        if (scopes == null)
            return;
        // Pops whatever is on top, not necessarily this instance, so scopes must be disposed in
        // reverse order of creation.
        scopes.Pop();
        if (scopes.Count == 0)
            return;
        current = scopes.Peek();
    }
}
