/*
 * Resolves a method call in an expression and marks the result as a method-call node. For a target
 * expression, it returns an empty accessor when the target is nullable. Otherwise it tries
 * TypeRegistry3, then the context's annotation collection. If both fail, it returns an empty
 * accessor when the context has items, and throws AggregationException when it does not. The
 * overload that takes a type uses only the registry lookup.
 */
using System;

internal sealed partial class MethodAccessor : DeferredInvocation
{
	internal static MethodAccessor ResolveMethod(ResolvableNode target, string name, ResolvableNode[] arguments, IPropertyContainer context)
	{
		if (target.IsNullable())
		{
			return new MethodAccessor();
		}
		InvocationBase invocation = TypeRegistry3.FindMethod(target, name, arguments, context);
		if (invocation != null)
		{
			return new MethodAccessor(target, invocation, arguments);
		}
		IAnnotationCollection collection = context.Collection();
		IObjectHolder holder = collection.AddWithArray(target, name, arguments);
		if (holder != null)
		{
			return new MethodAccessor(holder);
		}
		if (context.HasItems())
		{
			return new MethodAccessor();
		}
		throw CreateResolveException(target.GetNodeType(), name);
	}

	internal static MethodAccessor ResolveMethod(Type type, string name, ResolvableNode[] arguments, IPropertyContainer context)
	{
		InvocationBase invocation = TypeRegistry3.FindMethod(type, name, arguments, context);
		if (invocation != null)
		{
			// A null target marks a call resolved against the type alone, with no instance.
			return new MethodAccessor((ResolvableNode)null, invocation, arguments);
		}
		throw CreateResolveException(type, name);
	}

	private static AggregationException CreateResolveException(Type type, string name)
	{
		return new AggregationException(string.Format("Can not resolve method '{0}' on type '{1}'.", name, type));
	}

	internal override ExpressionKind CreateNode()
	{
		return ExpressionKind.MethodCall;
	}
}
