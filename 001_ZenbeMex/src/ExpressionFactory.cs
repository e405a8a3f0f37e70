/*
 * Builds expression nodes by forwarding every request to a static helper and returning that
 * helper's node. The class keeps no state and its constructor is private, so the shared Instance
 * is the only object of this type. Binary requests go to jup, unary and cast requests to vpg, and
 * member reads to tlf. The rest go to their own builder types, so a change to one node kind is
 * made in its helper and not here.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Default implementation of <see cref="IExpressionFactory" />.
/// </summary>
internal sealed class ExpressionFactory : IExpressionFactory
{
    /// <summary>
    /// Shared by all callers; the factory has no fields, so one instance serves every call.
    /// </summary>
    internal static readonly IExpressionFactory Instance = new ExpressionFactory();

    private ExpressionFactory()
    {
    }


    /// <summary>
    /// The only three-operand builder; its arguments reach bmb.aksr in the order they arrive.
    /// </summary>
    public IDataNode InvokeTernaryContext(IDataNode first, IDataNode second, IDataNode third, ISettingsSource settings)
    {
        return bmb.aksr(first, second, third, settings);
    }


    /// <summary>
    /// Every two-operand builder from here down to BuildIndex passes left, right and settings to a
    /// different method of jup, so swapping two of these calls changes which node kind is built.
    /// </summary>
    public IDataNode InvokeBinaryContext(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.chow(left, right, settings);
    }


    public IDataNode InvokeBinaryOperatorA(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.chop(left, right, settings);
    }


    public IDataNode InvokeBinaryOperatorB(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.choo(left, right, settings);
    }


    public IDataNode BuildAdd(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.chok(left, right, settings);
    }


    public IDataNode BuildSubtract(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.chol(left, right, settings);
    }


    public IDataNode BuildMultiply(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.choj(left, right, settings);
    }


    public IDataNode BuildDivide(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.choq(left, right, settings);
    }


    public IDataNode BuildModulo(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.chor(left, right, settings);
    }


    public IDataNode BuildAnd(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.chos(left, right, settings);
    }


    public IDataNode BuildOr(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.chot(left, right, settings);
    }


    public IDataNode BuildXor(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.chou(left, right, settings);
    }


    public IDataNode BuildShift(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.chov(left, right, settings);
    }


    public IDataNode BuildCompare(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.chom(left, right, settings);
    }


    public IDataNode BuildEqual(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.chon(left, right, settings);
    }


    public IDataNode BuildNotEqual(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.choe(left, right, settings);
    }


    public IDataNode BuildLess(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.chof(left, right, settings);
    }


    public IDataNode BuildGreater(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.choh(left, right, settings);
    }


    public IDataNode BuildCall(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.choi(left, right, settings);
    }


    public IDataNode BuildIndex(IDataNode left, IDataNode right, ISettingsSource settings)
    {
        return jup.chog(left, right, settings);
    }


    /// <summary>
    /// The three unary forms go to vpg. InvokeUnaryOperatorA shares the name epbx with
    /// InvokeCastContext, which picks the overload that takes a Type.
    /// </summary>
    public IDataNode InvokeUnaryContext(IDataNode operand, ISettingsSource settings)
    {
        return vpg.epbz(operand, settings);
    }


    public IDataNode InvokeUnaryOperatorA(IDataNode operand, ISettingsSource settings)
    {
        return vpg.epbx(operand, settings);
    }


    public IDataNode InvokeUnaryOperatorB(IDataNode operand, ISettingsSource settings)
    {
        return vpg.epby(operand, settings);
    }


    /// <summary>
    /// Wraps a plain value, and no ISettingsSource is involved.
    /// </summary>
    public IDataNode WrapObject(object value)
    {
        return ObjectValue.FromObject(value);
    }


    public IDataNode InvokeCastContext(IDataNode operand, Type type, ISettingsSource settings)
    {
        return vpg.epbx(operand, type, settings);
    }


    public IDataNode InvokeConstructor(Type type, IDataNode[] arguments, ISettingsSource settings)
    {
        return GenericTypeBinder.Create(type, arguments, settings);
    }


    public IDataNode InvokeNamedMethod(IDataNode target, string name, IDataNode[] arguments, ISettingsSource settings)
    {
        return BindingResult.Create(target, name, arguments, settings);
    }


    /// <summary>
    /// Mirrors InvokeNamedMethod, except that BindingResult.CreateFromType gets a Type in place of
    /// a target node.
    /// </summary>
    public IDataNode InvokeStaticNamedMethod(Type type, string name, IDataNode[] arguments, ISettingsSource settings)
    {
        return BindingResult.CreateFromType(type, name, arguments, settings);
    }


    public IDataNode ReadMember(IDataNode target, string name, ISettingsSource settings)
    {
        return tlf.efhj(target, name, settings);
    }


    /// <summary>
    /// Uses the same tlf.efhj name as ReadMember, but the overload taking a Type is chosen, so the
    /// member is read off the type instead of a node.
    /// </summary>
    public IDataNode ReadStaticMember(Type type, string name, ISettingsSource settings)
    {
        return tlf.efhj(type, name, settings);
    }


    public IDataNode InvokeIndexed(IDataNode target, IDataNode[] arguments, ISettingsSource settings)
    {
        return cwb.atir(target, arguments, settings);
    }


    /// <summary>
    /// The target is cast to GenericTypeBinder, so any other node type makes this throw
    /// InvalidCastException.
    /// </summary>
    public IDataNode InvokeWithArguments(IDataNode target, PropertyBinding[] bindings)
    {
        return ProcessorChain.Create((GenericTypeBinder)target, bindings);
    }


    /// <summary>
    /// Unlike the other builders, this one passes no settings.
    /// </summary>
    public IDataNode CreateInstance(Type type, IDataNode[] arguments)
    {
        return hqf.brkw(type, arguments);
    }


    /// <summary>
    /// Adds the built binding to the caller's list instead of returning it, so the order of the
    /// calls sets the order of the bindings in that list.
    /// </summary>
    public void AddParameterBinding(List<PropertyBinding> bindings, IDataNode target, string name, ISettingsSource settings, IDataNode value)
    {
        bindings.Add(PropertyBinding.Bind(target, name, settings, value));
    }
}
