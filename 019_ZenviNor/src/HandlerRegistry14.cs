/*
 * Keeps a map from Type to ObjectMetadata that can be enumerated as pairs. It also carries small
 * helpers: one checks a metadata object's exact runtime type against a target type, and others
 * take a pair's key name, copy a pair, or filter methods by name and parameter count.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Collections;

internal sealed partial class HandlerRegistry14 : IEnumerable<KeyValuePair<Type, ObjectMetadata>>, IEnumerable
{
	private readonly Dictionary<Type, ObjectMetadata> entries;

	public HandlerRegistry14()
	{
		this.entries = new Dictionary<Type, ObjectMetadata>();
	}

	/// <summary>
	/// Forwards to the generic GetEnumerator, so both enumeration paths yield the same pairs.
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	private sealed class TypeMatcher
	{
		public Type TargetType;

		internal bool Matches(ObjectMetadata metadata)
		{
			// Requires exact type equality, so an instance of a subclass of TargetType does not
			// match.
			return metadata.GetType() == this.TargetType;
		}
	}

	[Serializable]
	private sealed class DelegateCache
	{
		public static Converter2<KeyValuePair<Type, ObjectMetadata>, string> KeyNameSelector;
		public static Converter2<KeyValuePair<Type, ObjectMetadata>, KeyValuePair<Type, ObjectMetadata>> PairCopier;
		public static Converter2<MethodInfo, bool> MethodFilter;
		public static readonly DelegateCache Instance = new DelegateCache();

		internal string SelectKeyName(KeyValuePair<Type, ObjectMetadata> pair)
		{
			// Uses FullName, so types with the same simple name in different namespaces give
			// different keys.
			return pair.Key.FullName;
		}

		internal KeyValuePair<Type, ObjectMetadata> CopyPair(KeyValuePair<Type, ObjectMetadata> pair)
		{
			return new KeyValuePair<Type, ObjectMetadata>(pair.Key, pair.Value);
		}

		internal bool IsParameterlessNamedMethod(MethodInfo method)
		{
			// The name check runs first, and the method passes only if it has zero parameters.
			if (method.Name != ResourceStrings2.GetString(-923560834))
				return false;

			return method.GetParameters().Length == 0;
		}
	}
}
