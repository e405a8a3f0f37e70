/*
 * Keeps a per-thread stack of nested scopes, each holding a NodeContext. Constructing a scope
 * pushes it and makes it current, and disposing it restores the enclosing one. Scopes must be
 * disposed in reverse creation order, as nested using blocks do.
 */
using System.Collections.Generic;

internal sealed class ExecutionScope : System.IDisposable {
    [System.ThreadStaticAttribute]
    private static System.Collections.Generic.Stack<ExecutionScope> scopes;
    [System.ThreadStaticAttribute]
    private static ExecutionScope current;
    private NodeContext context;

    public ExecutionScope(NodeContext context) {
        if (ExecutionScope.scopes == null) {
            ExecutionScope.scopes = new Stack<ExecutionScope>();
        }

        ExecutionScope.scopes.Push(this);
        ExecutionScope.current = this;
        this.context = context;
    }

    public NodeContext GetContext() {
        return this.context;
    }

    public static ExecutionScope GetCurrent() {
        return ExecutionScope.current;
    }

    /// <summary>
    /// Pops the top entry, whichever scope it is, and leaves current null when the stack empties.
    /// </summary>
    public void Dispose() {
        ExecutionScope.current = null;
        if (ExecutionScope.scopes != null) {
            ExecutionScope.scopes.Pop();
            if (ExecutionScope.scopes.Count != 0) {
                ExecutionScope.current = ExecutionScope.scopes.Peek();
            }
        }
    }
}
