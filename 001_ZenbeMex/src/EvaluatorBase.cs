/*
 * Holds one vls built from the BindingSource given at construction and hands every expression
 * compilation to its eofa method.
 */
using System;

internal abstract class EvaluatorBase : lyx
{
    private readonly vls evaluator;

    public EvaluatorBase(BindingSource source)
    {
        this.evaluator = new vls(source);
    }

    public vls GetEvaluator()
    {
        return this.evaluator;
    }

    public override Func<ArgumentContext, object> CompileExpression(BindingSource2 expression)
    {
        return this.GetEvaluator().eofa(expression);
    }
}
