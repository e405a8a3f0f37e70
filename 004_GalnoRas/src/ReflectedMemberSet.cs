/*
 * Builds a fixed array of member descriptors for a type by reflection. CollectMembers registers
 * constructors, methods, static methods, properties, indexed properties and fields in that order,
 * then the type itself when it is a struct. GetAttributes decides for each member whether it is
 * kept; null means skip, and ArgumentBinding.Empty marks a kept member with no parameters. Each
 * kept member becomes a DescriptorBase, which is reported to the optional ProxyBase through Track
 * before it is added. Visit and WriteTo then walk the array in that same registration order.
 */
using System;
using System.Reflection;

internal sealed class ReflectedMemberSet
{
	private readonly DescriptorBase[] members;

	private ReflectedMemberSet(DescriptorBase[] mapping)
	{
		members = mapping;
	}

	internal static ReflectedMemberSet CollectMembers(Type t, ProxyBase s)
	{
		var list = new System.Collections.Generic.List<DescriptorBase>();

		// The order of these calls fixes the order of the array. The filters keep the groups
		// apart: plain methods exclude special-name methods and static methods require them, while
		// properties exclude indexed ones and instance properties require them. A method or
		// property therefore appears at most once.
		Register(list, t, BindingKind.Constructors, s);
		Register(list, t, BindingKind.Methods, s);
		Register(list, t, BindingKind.StaticMethods, s);
		Register(list, t, BindingKind.Properties, s);
		Register(list, t, BindingKind.InstanceProperties, s);
		Register(list, t, BindingKind.Fields, s);
		// The struct entry comes last and has no member info. Without stats, its context is
		// therefore null.
		Register(list, t, s);

		return new ReflectedMemberSet(list.ToArray());
	}

	private static void Register(System.Collections.Generic.List<DescriptorBase> list, Type type, BindingKind memberType, ProxyBase stats)
	{
		foreach (var memberInfo in GetMembers(type, memberType))
		{
			var attrs = GetAttributes(memberInfo, memberType);
			// A null result drops the member; no descriptor is created and Track is not called for
			// it.
			if (attrs == null)
				continue;

			var context = GetStatsContext(stats, memberInfo);

			var mapping = new DescriptorBase(context, memberInfo, memberType, attrs);
			Register(list, mapping, context, memberInfo, stats);
		}
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "Not fully documented.")]
	[LabelAttribute2("Do not need this method on Java.")]
	private static void Register(System.Collections.Generic.List<DescriptorBase> list, Type type, ProxyBase stats)
	{
		if (!ReflectionHelper3.IsStructType(type))
			return;
		var context = GetStatsContext(stats, null);
		var mapping = new DescriptorBase(context, type);
		Register(list, mapping, context, null, stats);
	}

	private static object GetStatsContext(ProxyBase stats, System.Reflection.MemberInfo memberInfo)
	{
		// With stats, every descriptor shares the one context from GetContext; without stats, each
		// uses its own member info, or null for the struct entry.
		return stats == null ? memberInfo : stats.GetContext();
	}

	private static void Register(System.Collections.Generic.List<DescriptorBase> list, DescriptorBase mapping, object context, System.Reflection.MemberInfo memberInfo, ProxyBase stats)
	{
		// Track runs before the add, so a tracker sees each descriptor exactly when it joins the
		// list.
		if (stats != null)
			stats.Track(mapping, context, memberInfo);

		list.Add(mapping);
	}

	private static System.Reflection.MemberInfo[] GetMembers(Type type, BindingKind memberType)
	{
		switch (memberType)
		{
			case BindingKind.Constructors:
				return type.GetConstructors();
			case BindingKind.Methods:
				return type.GetMethods();
			case BindingKind.StaticMethods:
				// FlattenHierarchy also returns public static methods declared on base types, so
				// inherited operators are picked up.
				return type.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.FlattenHierarchy);
			case BindingKind.Properties:
				return type.GetProperties();
			case BindingKind.InstanceProperties:
				return type.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			case BindingKind.Fields:
				return type.GetFields();
			// Only reached for a BindingKind value not listed above.
			default:
				throw new ArgumentOutOfRangeException("memberType");
		}
	}

	private static ArgumentBinding[] GetAttributes(System.Reflection.MemberInfo memberInfo, BindingKind memberType)
	{
		switch (memberType)
		{
			case BindingKind.Constructors:
				return GetConstructorAttributes((System.Reflection.ConstructorInfo)memberInfo);
			case BindingKind.Methods:
				return GetMethodAttributes((System.Reflection.MethodInfo)memberInfo);
			case BindingKind.StaticMethods:
				return GetStaticMethodAttributes((System.Reflection.MethodInfo)memberInfo);
			case BindingKind.Properties:
				return GetPropertyAttributes((System.Reflection.PropertyInfo)memberInfo);
			case BindingKind.InstanceProperties:
				return GetInstancePropertyAttributes((System.Reflection.PropertyInfo)memberInfo);
			case BindingKind.Fields:
				return GetFieldAttributes((System.Reflection.FieldInfo)memberInfo);
		}

		throw new System.ArgumentOutOfRangeException("memberType");
	}

	private static ArgumentBinding[] GetConstructorAttributes(System.Reflection.ConstructorInfo ctorInfo)
	{
		if (ReflectionHelper3.IsOpenGenericConstructor(ctorInfo))
			return null;

		return ReflectionHelper3.GetConstructorParameters(ctorInfo);
	}

	private static ArgumentBinding[] GetMethodAttributes(System.Reflection.MethodInfo methodInfo)
	{
		// Special-name methods such as property accessors and operators are dropped here; public
		// static operators are kept by GetStaticMethodAttributes instead.
		if (ReflectionHelper3.IsSpecialNameMethod(methodInfo))
			return null;

		// only process methods with return types
		if (TypeHelpers.IsVoidType(methodInfo.ReturnType))
			return null;

		if (ReflectionHelper3.IsOpenGenericMethod(methodInfo))
			return null;

		return ReflectionHelper3.GetMethodParameters(methodInfo);
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "Not fully documented.")]
	[LabelAttribute2("Do not need this method on Java.")]
	private static ArgumentBinding[] GetStaticMethodAttributes(System.Reflection.MethodInfo methodInfo)
	{
		// only process public static methods
		if (!methodInfo.IsPublic || !methodInfo.IsStatic)
			return null;

		// This is the reverse of the test in GetMethodAttributes, so only special-name statics go
		// on to the op_ name check.
		if (!ReflectionHelper3.IsSpecialNameMethod(methodInfo))
			return null;

		// only target operators
		if (!methodInfo.Name.StartsWith("op_"))
			return null;

		return ReflectionHelper3.GetMethodParameters(methodInfo);
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "Not fully documented.")]
	[LabelAttribute2("Do not need this method on Java.")]
	private static ArgumentBinding[] GetPropertyAttributes(System.Reflection.PropertyInfo propertyInfo)
	{
		if (ReflectionHelper3.IsOpenGenericType(propertyInfo.PropertyType))
			return null;

		// ignore indexed properties
		if (propertyInfo.GetIndexParameters().Length > 0)
			return null;

		return ArgumentBinding.Empty;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "Not fully documented.")]
	[LabelAttribute2("Do not need this method on Java.")]
	private static ArgumentBinding[] GetInstancePropertyAttributes(System.Reflection.PropertyInfo propertyInfo)
	{
		// ignore properties that cannot be read
		var getMethodInfo = propertyInfo.GetGetMethod();
		if (getMethodInfo == null)
			return null;
		if (ReflectionHelper3.IsOpenGenericMethod(getMethodInfo))
			return null;

		// only process indexed properties
		if (propertyInfo.GetIndexParameters().Length == 0)
			return null;

		return ReflectionHelper3.GetMethodParameters(getMethodInfo);
	}

	private static ArgumentBinding[] GetFieldAttributes(System.Reflection.FieldInfo fieldInfo)
	{
		if (ReflectionHelper3.IsOpenGenericType(fieldInfo.FieldType))
			return null;

		return ArgumentBinding.Empty;
	}

	internal void Visit(BindingResolverBase resolver)
	{
		// Every descriptor gets the same resolver as owner, in registration order.
		for (var i = 0; i < members.Length; ++i)
			members[i].SetOwner(resolver);
	}

	internal void WriteTo(IHolder writer)
	{
		// Each descriptor is passed to SetValue in array order, the struct entry last when there
		// is one.
		for (var i = 0; i < members.Length; ++i)
			writer.SetValue(members[i]);
	}
}
