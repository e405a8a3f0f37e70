/*
 * Evaluates a boolean test over the items an expression yields. The positive form answers whether
 * any item passes the condition, and the negated form whether every item passes. The factory
 * methods resolve the condition through FieldAccessors. Evaluation feeds each item into the
 * condition's first step, reads the condition's source as a bool, and stops at the first item that
 * flips the answer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class FilterCondition : System.Object, IObjectHolder, ExpressionTarget
{
    private FilterCondition(ResolvableNode expression, ResultBundle context, bool negated)
        : base()
    {
        this.expression = expression;
        this.context = context;
        this.negated = negated;
    }

    internal static IObjectHolder CreateNegated(ResolvableNode lhs, ResolvableNode rhs)
    {
        return Create(lhs, rhs, true);
    }

    internal static IObjectHolder CreateDefault(ResolvableNode expression)
    {
        return CreatePositive(expression, null);
    }

    internal static IObjectHolder CreatePositive(ResolvableNode lhs, ResolvableNode rhs)
    {
        return Create(lhs, rhs, false);
    }

    /// <summary>
    /// Returns null when a right-hand condition is given but FieldAccessors finds no valid field
    /// for it. With no right-hand side the context stays null.
    /// </summary>
    private static IObjectHolder Create(ResolvableNode lhs, ResolvableNode rhs, bool negated)
    {
        ResultBundle context = null;
        if (rhs != null)
        {
            context = FieldAccessors.GetValidField(rhs);
            if (context == null)
                return null;
        }

        return new FilterCondition(lhs, context, negated);
    }

    object IObjectHolder.Object()
    {
        System.Object result = null;
        bool states = this.negated;
        // states starts at negated. For example, take the positive form with items a and b where
        // only b passes: a leaves states false, then b makes Source read true, so states flips to
        // true and the loop stops. The negated form starts true and flips at the first failing
        // item. An empty sequence returns negated.
        foreach (System.Object item in (IEnumerable) this.expression.Object())
        {
            result = item;

            // Without a condition the first item alone decides, and it yields true even for the
            // negated form.
            if (this.context == null)
                return true;

            this.context.Steps()[0].__n60826abe47c375de0ebd2b06(result);

            if ((bool) this.context.Source().Object() != states)
            {
                states = !states;
                break;
            }
        }

        // Runs once after the loop whenever a condition exists, including after the break.
        if (this.context != null)
            this.context.Steps()[0].__n60826abe47c375de0ebd2b06();

        return states;
    }

    Type ExpressionTarget.__n4f6d35719f9a77244a2c6c2b()
    {
        return typeof(bool);
    }

    object ExpressionTarget.GetConstantValue()
    {
        return null;
    }

    object ExpressionTarget.GetDefaultValue()
    {
        return null;
    }

    bool ExpressionTarget.IsValid()
    {
        return false;
    }

    private readonly ResolvableNode expression;
    private readonly ResultBundle context;
    private readonly bool negated;
}
