/// <summary>
/// Walks a formula expression tree and replaces name references, with the lookup and the scope
/// bookkeeping left to subclasses through five abstract hooks. RewriteExpression swaps a name node
/// for whatever ResolveName returns. For LAMBDA and LET it captures the scope with GetScope, binds
/// each parameter or variable through BindName, rewrites the body unless IsLazy is true, and hands
/// the captured scope back to RestoreScope before returning. Every other node runs its own
/// traversal with this rewriter as the visitor.
/// </summary>
internal abstract class ExpressionRewriter : ExpressionBase, IVisitor2
{
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsActive() {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetActive(bool value) {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetIndexOffset() {
        return 0;
    }
    /// <summary>
    /// Returns the replacement for a name reference, or null to keep the original node.
    /// </summary>
    protected abstract Cell2 ResolveName(DataBlock name);
    protected abstract void BindName(DataBlock name);
    /// <summary>
    /// Every LAMBDA and LET path, including the early error returns, passes the value GetScope gave
    /// at its start back to RestoreScope.
    /// </summary>
    protected abstract BitArrayBase GetScope();
    /// <summary>
    /// When true, a LAMBDA or LET body is not rewritten, but its names are still bound and the
    /// scope is still restored.
    /// </summary>
    protected abstract bool IsLazy();
    protected abstract void RestoreScope(BitArrayBase scope);
    public Cell2 BuildResult() {
        Cell2 copy = this.host.pee(false);

        return copy.ped(this);
    }

    public Cell2 RewriteExpression(Cell2 expression) {
        if (expression.ped() == ValueKind4.Name)
        {
            DataBlock name = ((ResolvedReference)expression).GetDescriptor();
            // Names for which rrl() is true are never offered to ResolveName and come back
            // unchanged.
            if (!name.rrl())
            {
                Cell2 resolved = this.ResolveName(name);
                if (resolved != null)
                {
                    return resolved;
                }
            }
            return expression;
        }
        else
        {
            if (expression.ped() == ValueKind4.Function)
            {
                FormulaFunctionContext function = (FormulaFunctionContext)expression;
                if (function.bqnb().bupb() == FunctionId.LAMBDA)
                {
                    BitArrayBase scope = this.GetScope();
                    Cell2[] array = function.bqne();
                    // Every argument but the last is a parameter, bound from the last one back to
                    // the first, and the final argument is the body. If bqna returns null for any
                    // parameter, the whole LAMBDA becomes ErrorValue.aell.
                    for (int i = array.Length - 2; i > -1; i--)
                    {
                        DataBlock parameter = FormulaFunctionContext.bqna(array[i]);
                        if (parameter == null)
                        {
                            this.RestoreScope(scope);
                            return ErrorValue.aell;
                        }
                        this.BindName(parameter);
                    }
                    if (!this.IsLazy())
                    {
                        array[array.Length - 1] = this.RewriteExpression(array[array.Length - 1]);
                    }
                    this.RestoreScope(scope);
                    return expression;
                }
                if (function.bqnb().bupb() == FunctionId.LET)
                {
                    Cell2[] array2 = function.bqne();
                    // LET arguments alternate name and value and end with the body. For
                    // LET(x,1,y,2,body) the length is 5, so this loop rewrites indices 3 and 1 and
                    // the next loop binds indices 2 and 0. Values are rewritten before any LET
                    // name is bound, so they resolve in the enclosing scope.
                    for (int j = array2.Length - 2; j > 0; j -= 2)
                    {
                        array2[j] = this.RewriteExpression(array2[j]);
                    }
                    BitArrayBase scope2 = this.GetScope();
                    for (int k = array2.Length - 3; k > -1; k -= 2)
                    {
                        DataBlock variable = FormulaFunctionContext.bqna(array2[k]);
                        if (variable == null)
                        {
                            this.RestoreScope(scope2);
                            return ErrorValue.aell;
                        }
                        this.BindName(variable);
                    }
                    if (!this.IsLazy())
                    {
                        array2[array2.Length - 1] = this.RewriteExpression(array2[array2.Length - 1]);
                    }
                    this.RestoreScope(scope2);
                    return expression;
                }
            }
            // Functions other than LAMBDA and LET, and all other nodes, are traversed by their own
            // pee with this rewriter, and the same node is returned.
            expression.pee(this);
            return expression;
        }
    }
}
