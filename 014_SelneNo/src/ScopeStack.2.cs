/*
 * Chains property dictionaries for name lookup. The constructor fills the caller's root dictionary
 * with fixed entries, then pushes the root, global and local scopes, leaving local on top. Lookups
 * and assignments walk the stack from top to bottom, and new names go into the top scope. The
 * system scope is not on the stack and is reached only through its entry in the root.
 */
using System;
using System.Collections.Generic;

internal sealed class ScopeStack : Stack<PropertyDictionary>
{
	private PropertyDictionary rootScope;

	/// <summary>
	/// Field initializers run before the constructor body, so these scopes already exist when
	/// PopulateRootScope stores them in the root.
	/// </summary>
	private readonly PropertyDictionary globalScope = new PropertyDictionary();

	private readonly PropertyDictionary systemScope = new PropertyDictionary();

	private readonly PropertyDictionary localScope = new PropertyDictionary();

	public ScopeStack(PropertyDictionary a)
	{
		InitializeRoot(a);
		GetLocalScope()[StringTable.GetString(1522688031)] = new PropertyDictionary();
		GetSystemScope()[StringTable.GetString(1522704289)] = new ObjectArrayList(new object[0]);
		Push(GetRootScope());
		Push(GetGlobalScope());
		Push(GetLocalScope());
	}

	public PropertyDictionary GetGlobalScope()
	{
		return globalScope;
	}

	public PropertyDictionary GetSystemScope()
	{
		return systemScope;
	}

	public PropertyDictionary GetRootScope()
	{
		return rootScope;
	}

	private void InitializeRoot(PropertyDictionary a)
	{
		if (rootScope == null)
		{
			rootScope = a;
			PopulateRootScope();
		}
	}

	public PropertyDictionary GetLocalScope()
	{
		return localScope;
	}

	public bool TryGetValueInScopes(object a, out object b)
	{
		if (a == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522704275));
		}
		// Stack enumeration starts at the top, so the innermost scope wins: a name in both local
		// and root resolves to local.
		foreach (PropertyDictionary item in this)
		{
			if (item.TryGetValue(a, out b))
			{
				return true;
			}
		}
		b = null;
		return false;
	}

	public bool TryFindScope(object a, out PropertyDictionary b)
	{
		if (a == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522704260));
		}
		foreach (PropertyDictionary item in this)
		{
			if (item.ContainsKey(a))
			{
				b = item;
				return true;
			}
		}
		b = null;
		return false;
	}

	public void SetValueInScopes(object a, object b)
	{
		if (a == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522704265));
		}
		foreach (PropertyDictionary item in this)
		{
			// The innermost scope that already holds the key is updated; otherwise the value is
			// added to the top scope, and an empty stack makes Peek throw.
			if (item.ContainsKey(a))
			{
				item[a] = b;
				return;
			}
		}
		Peek().Add(a, b);
	}

	private void PopulateRootScope()
	{
		PropertyDictionary kse2 = GetRootScope();
		// The root stores itself, and two keys below share one dictionary.
		kse2[StringTable.GetString(1522703986)] = kse2;
		kse2[StringTable.GetString(1522703981)] = GetGlobalScope();
		kse2[StringTable.GetString(1522703964)] = GetLocalScope();
		kse2[StringTable.GetString(1522703949)] = GetSystemScope();
		kse2[StringTable.GetString(1522703933)] = new PropertyDictionary();
		kse2[StringTable.GetString(1522703904)] = 1;
		kse2[StringTable.GetString(1522703901)] = 1;
		kse2[StringTable.GetString(1522703885)] = 3;
		PropertyDictionary kse3 = new PropertyDictionary();
		kse2[StringTable.GetString(1522688011)] = kse3;
		kse2[StringTable.GetString(1522704121)] = kse3;
		string text = StringTable.GetString(1522878114);
		// Tables are created only when the caller's root lacks the key, unlike the entries above,
		// which overwrite.
		if (!kse2.ContainsKey(text))
		{
			ObjectArrayList value = LookupTables3.CreateTable(text);
			kse2.Add(text, value);
		}
		text = StringTable.GetString(1522679883);
		if (!kse2.ContainsKey(text))
		{
			ObjectArrayList value2 = LookupTables3.CreateTable(text);
			kse2.Add(text, value2);
		}
	}
}
