/*
 * Holds the mutable state of one parse. This covers a state value, a depth, a key, pending text, a
 * symbol table, a constants collection and a current scope backed by an intern pool and a save
 * stack. Scopes are created lazily from the symbol found under the current key, interned so that
 * equal options share one instance, and saved or restored through PushScope and PopScope. Reset
 * returns all of this to its starting values.
 */
using System;
using System.Collections;

internal sealed class ParserContext3
{
	private ParseState state;

	private int depth;

	private string key;

	private string pendingText;

	private ConnectionOptions scope;

	private readonly DataStream symbols = new DataStream();

	private readonly HyhCollection constants = new HyhCollection();

	private readonly ItemCollection4 scopePool = new ItemCollection4();

	private readonly Stack scopeStack = new Stack();

	internal ParseState GetContext()
	{
		return state;
	}

	internal void SetContext(ParseState value)
	{
		state = value;
	}

	internal int GetDepth()
	{
		return depth;
	}

	internal void SetDepth(int value)
	{
		depth = value;
	}

	internal string GetKey()
	{
		return key;
	}

	internal void SetKey(string value)
	{
		key = value;
	}

	internal EncodingSpec FindSymbol()
	{
		// A missing key throws NotFoundException naming the key and the table's text. CreateScope
		// fails the same way when no symbol matches.
		EncodingSpec spec = symbols.bjuy(key);
		if (spec != null)
		{
			return spec;
		}
		throw new NotFoundException(StringFormatter.JoinThreeParts(key, symbols.ToString()));
	}

	internal DataStream GetSymbols()
	{
		return symbols;
	}

	/// <summary>
	/// Returns the same object as GetSymbols, just as GetLiterals returns the same object as
	/// GetConstants.
	/// </summary>
	internal DataStream GetSymbolTable()
	{
		return symbols;
	}

	internal HyhCollection GetConstants()
	{
		return constants;
	}

	internal HyhCollection GetLiterals()
	{
		return constants;
	}

	internal string GetPendingText()
	{
		return pendingText;
	}

	internal void SetPendingText(string value)
	{
		pendingText = value;
	}

	internal ItemCollection4 GetPool()
	{
		return scopePool;
	}

	internal ConnectionOptions GetScope()
	{
		return scope;
	}

	internal ConnectionOptions GetOrCreateScope()
	{
		return scope ?? CreateScope();
	}

	internal ConnectionOptions Intern(ConnectionOptions options)
	{
		if (options == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187773473));
		}
		// When an equal entry is already pooled, by IndexOf's comparison, the earlier instance is
		// returned. SetScope may therefore store that instance rather than the argument.
		int index = scopePool.IndexOf(options);
		if (index >= 0)
		{
			return scopePool[index];
		}
		scopePool.Append(options);
		return options;
	}

	internal ConnectionOptions CreateScope()
	{
		if (scope == null)
		{
			SetScope(new ConnectionOptions(FindSymbol(), 24));
		}
		return scope;
	}

	internal void SetScope(ConnectionOptions options)
	{
		scope = Intern(options);
	}

	internal void PushScope()
	{
		// Saves the current scope, creating it first if it is null, but leaves the current scope
		// unchanged. A later PopScope restores that saved instance.
		scopeStack.Push(CreateScope());
	}

	internal void PopScope()
	{
		// Popping with nothing pushed is reported as a syntax error.
		if (scopeStack.Count == 0)
		{
			throw new SyntaxException(StringFormatter.GetRoleText());
		}
		scope = (ConnectionOptions)scopeStack.Pop();
	}

	internal void Reset()
	{
		state = default(ParseState);
		// Depth restarts at 1, not 0, and the key returns to a fixed pooled default.
		depth = 1;
		key = StringPool.Lookup(-187773536);
		symbols.bjux();
		constants.RemoveAll();
		pendingText = null;
		scopePool.RemoveAll();
		scopeStack.Clear();
		scope = null;
	}
}
