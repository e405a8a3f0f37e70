/*
 * Keeps an ordered list of field resolvers and asks them in the order they were added, returning
 * the first non-null answer. The list is null while empty: Add creates it, and Remove drops it
 * when the last resolver goes, so enumeration and lookups on an empty set return an empty
 * enumerator or null without allocating.
 */
using System.Collections;
using System.Collections.Generic;
using ZenbeMex.Fields;
using ZenbeMex.Tables;

internal sealed class FieldResolverList : IEnumerable<IFieldResolver>, IEnumerable
{
	public IEnumerator<IFieldResolver> GetEnumerator()
	{
		if (!this.HasResolvers())
		{
			return EmptyEnumerators<IFieldResolver>.bjun();
		}
		IEnumerator<IFieldResolver> enumerator = this.resolvers.GetEnumerator();
		return enumerator;
	}

	internal void Add(IFieldResolver resolver)
	{
		if (!this.HasResolvers())
		{
			this.resolvers = new List<IFieldResolver>();
		}
		// Duplicates are allowed, and a resolver added twice is asked twice.
		this.resolvers.Add(resolver);
	}

	internal void Remove(IFieldResolver resolver)
	{
		if (!this.HasResolvers())
		{
			return;
		}
		// List.Remove takes out only the first matching entry.
		this.resolvers.Remove(resolver);
		if (this.resolvers.Count == 0)
		{
			this.resolvers = null;
		}
	}

	internal FieldResult ResolveField(Field field)
	{
		if (this.HasResolvers())
		{
			foreach (IFieldResolver resolver in this.resolvers)
			{
				// Later resolvers are not called once one returns a result. Null means no resolver
				// answered.
				FieldResult result = resolver.axmw(field);
				if (result != null)
				{
					return result;
				}
			}
		}
		return null;
	}

	internal object ResolveValue(Field field)
	{
		if (this.HasResolvers())
		{
			foreach (IFieldResolver resolver in this.resolvers)
			{
				object result;
				if ((result = resolver.axmx(field)) != null)
				{
					return result;
				}
			}
		}
		return null;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	private bool HasResolvers()
	{
		return this.resolvers != null;
	}

	private List<IFieldResolver> resolvers;
}
