/*
 * Builds IDataNode expressions: each operator method takes operand nodes and returns a node, and
 * most also take an ISettingsSource. Binary operators share one left/right signature, and unary
 * ones take a single operand. Member, method, indexer, cast and constructor forms name their
 * target either by node or by Type. WrapObject lifts a plain object into a node,
 * InvokeWithArguments and CreateInstance take no settings, and AddParameterBinding returns
 * nothing.
 */
using System;
using System.Collections.Generic;

internal interface IExpressionFactory
{
    /// <summary>
    /// The condition comes first, followed by the two branch nodes.
    /// </summary>
    IDataNode InvokeTernaryContext(IDataNode condition, IDataNode whenTrue, IDataNode whenFalse, ISettingsSource settings);

    IDataNode InvokeBinaryContext(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode InvokeBinaryOperatorA(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode InvokeBinaryOperatorB(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildAdd(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildSubtract(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildMultiply(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildDivide(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildModulo(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildAnd(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildOr(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildXor(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildShift(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildCompare(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildEqual(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildNotEqual(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildLess(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildGreater(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildCall(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode BuildIndex(IDataNode left, IDataNode right, ISettingsSource settings);

    IDataNode InvokeUnaryContext(IDataNode operand, ISettingsSource settings);

    IDataNode InvokeUnaryOperatorA(IDataNode operand, ISettingsSource settings);

    IDataNode InvokeUnaryOperatorB(IDataNode operand, ISettingsSource settings);

    IDataNode WrapObject(object value);

    IDataNode InvokeCastContext(IDataNode operand, Type type, ISettingsSource settings);

    /// <summary>
    /// Unlike CreateInstance further down, this constructor form also receives settings.
    /// </summary>
    IDataNode InvokeConstructor(Type type, IDataNode[] arguments, ISettingsSource settings);

    IDataNode InvokeNamedMethod(IDataNode target, string name, IDataNode[] arguments, ISettingsSource settings);

    IDataNode InvokeStaticNamedMethod(Type type, string name, IDataNode[] arguments, ISettingsSource settings);

    IDataNode ReadMember(IDataNode target, string name, ISettingsSource settings);

    IDataNode ReadStaticMember(Type type, string name, ISettingsSource settings);

    IDataNode InvokeIndexed(IDataNode target, IDataNode[] indexes, ISettingsSource settings);

    /// <summary>
    /// Takes prepared PropertyBinding values instead of argument nodes.
    /// </summary>
    IDataNode InvokeWithArguments(IDataNode target, PropertyBinding[] bindings);

    IDataNode CreateInstance(Type type, IDataNode[] arguments);

    /// <summary>
    /// Returns void. Its only visible output is the caller-owned bindings list, so one list can
    /// collect entries across several calls.
    /// </summary>
    void AddParameterBinding(List<PropertyBinding> bindings, IDataNode target, string name, ISettingsSource settings, IDataNode value);
}
