/*
 * Looks up a member of the target type by feeding this resolver's reflected member set into a
 * selector object and reading back the descriptor the selector settles on. Each invocation entry
 * point builds a selector for one kind of request (by name, by object types, by named or listed
 * arguments), and some of them then filter the result. The constructor lets the member set visit
 * this resolver before anything else runs. The two-resolver overload also feeds in another
 * resolver's members, for conversion operators and typed name matches.
 */
using System;

internal abstract class BindingResolverBase : DynamicInvokerBase {
    private readonly Type targetType;
    private readonly ReflectedMemberSet memberSet;

    protected BindingResolverBase(Type targetType, ReflectedMemberSet memberSet) {
        this.targetType = targetType;
        this.memberSet = memberSet;
        // Visit runs from the base constructor, before any derived constructor body, so derived
        // fields are still unset if Visit calls back into this object.
        this.memberSet.Visit(this);
    }

    internal sealed override InvocationBase Invoke3(string name) {
        // The boolean is true for the entry points that take no target object and false for those
        // that do; the same holds for NamedArgsBindingRequest below.
        DescriptorBase descriptor = Resolve(new CandidateSelector(name, true));
        // Returns null both when nothing matched and when the match is not a collection; Invoke6
        // applies the same filter.
        if (descriptor == null || !descriptor.IsCollection()) return null;
        return descriptor;
    }

    internal sealed override InvocationBase Invoke6(object target, string name) {
        DescriptorBase descriptor = Resolve(new CandidateSelector(name, false));
        if (descriptor == null || !descriptor.IsCollection()) return null;
        return descriptor;
    }

    internal sealed override InvocationBase Invoke5(object target, string name, TypeMapping type) {
        DescriptorBase descriptor = Resolve(new CandidateSelector(name, false));
        // Unlike the two calls above, this one keeps a match only if it is nullable.
        if (descriptor == null || !descriptor.IsNullable()) return null;
        return descriptor;
    }

    internal sealed override InvocationBase Invoke7(object target, TypeMapping[] types) {
        return Resolve(new ObjectTypeFilter(types));
    }

    internal sealed override InvocationBase Invoke2(string name, TypeMapping[] arguments) {
        return Resolve(new NamedArgsBindingRequest(name, true, arguments));
    }

    internal sealed override InvocationBase Invoke4(object target, string name, TypeMapping[] arguments) {
        return Resolve(new NamedArgsBindingRequest(name, false, arguments));
    }

    internal sealed override InvocationBase Invoke8(TypeMapping[] arguments) {
        return Resolve(new ListBindingRequest(arguments));
    }

    internal InvocationBase Bind(TypeMapping sourceType, TypeMapping resultType, BindingResolverBase other) {
        return Resolve(new ConversionOperatorSelector(sourceType, resultType), other);
    }

    internal InvocationBase Bind(string name, TypeMapping type) {
        return Resolve(new NameMatchFilter(name, type));
    }

    internal InvocationBase Bind(string name, TypeMapping type, TypeMapping resultType, BindingResolverBase other) {
        return Resolve(new NameMatchFilter(name, type, resultType), other);
    }

    /// <summary>
    /// The holder gathers its choice while the member set writes into it; GetValue returns that
    /// choice, which may be null.
    /// </summary>
    private DescriptorBase Resolve(IHolder holder) {
        this.memberSet.WriteTo(holder);
        return holder.GetValue();
    }

    private DescriptorBase Resolve(TypeFilteredResolver resolver, BindingResolverBase other) {
        this.memberSet.WriteTo(resolver);
        // The object cast forces a reference comparison, so passing this resolver as other does
        // not feed the same members twice. SetTargetType is called only when a distinct other
        // exists, and before that resolver's members are written.
        if (other != null && (object)other != this) {
            resolver.SetTargetType(this.targetType);
            other.memberSet.WriteTo(resolver);
        }
        return resolver.GetValue();
    }

    internal Type GetTargetType() {
        return this.targetType;
    }
}
