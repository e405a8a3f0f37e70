using System;
using System.Collections.Generic;

/// <summary>
/// Scopes are searched top-down because enumerating a Stack&lt;T&gt; yields the most recently
/// pushed item first. With the constructor's push order, lookups check User, then Global, then
/// System.
/// </summary>
internal sealed class ScopeStack : Stack<PropertyDictionary>
{
    /// <summary>
    /// The system
    /// </summary>
    private PropertyDictionary systemDictionary;

    /// <summary>
    /// The global
    /// </summary>
    private readonly PropertyDictionary globalDictionary = new PropertyDictionary();

    /// <summary>
    /// The error
    /// </summary>
    private readonly PropertyDictionary errorDictionary = new PropertyDictionary();

    /// <summary>
    /// The user
    /// </summary>
    private readonly PropertyDictionary userDictionary = new PropertyDictionary();

    /// <summary>
    /// Initializes a new instance of the <see cref="ScopeStack"/> class.
    /// </summary>
    public ScopeStack(PropertyDictionary system)
    {
        // System is assigned first so its setter can fill it with references to Global, User and
        // Error. Those fields are already built by their initializers when the constructor body
        // runs.
        System = system;

        User[StringDecoder.DecodeString(312949655)] = new PropertyDictionary();
        Error[StringDecoder.DecodeString(312950285)] = new ArrayValue();

        // This push order makes User the top scope. Peek() returns it, so SetInScopes adds new
        // keys to User unless more scopes are pushed later.
        Push(System);
        Push(Global);
        Push(User);
    }
    /// <summary>
    /// Gets the global.
    /// </summary>
    public PropertyDictionary Global => globalDictionary;

    /// <summary>
    /// Gets the error.
    /// </summary>
    public PropertyDictionary Error => errorDictionary;

    /// <summary>
    /// Gets or sets the system.
    /// </summary>
    public PropertyDictionary System
    {
        get
        {
            return systemDictionary;
        }
        private set
        {
            // Only the first assignment takes effect. Later assignments are ignored and do not run
            // the initialization again.
            if (systemDictionary == null)
            {
                systemDictionary = value;

                InitializeSystemDictionary();
            }
        }
    }

    /// <summary>
    /// Gets the user.
    /// </summary>
    public PropertyDictionary User => userDictionary;

    /// <summary>
    /// try to get the requested keys value from all context dictionaries
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool TryGetInScopes(object key, out object value)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312950299));
        }

        // The first scope holding the key wins, so a key in User hides the same key in Global or
        // System.
        foreach (PropertyDictionary dict in this)
        {
            if (dict.TryGetValue(key, out value))
            {
                return true;
            }
        }

        value = null;
        return false;
    }

    /// <summary>
    /// try to find the context dictionary that contains the requested key
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool TryFindScope(object key, out PropertyDictionary value)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312950318));
        }

        foreach (PropertyDictionary dict in this)
        {
            if (dict.ContainsKey(key))
            {
                value = dict;
                return true;
            }
        }

        value = null;
        return false;
    }

    /// <summary>
    /// Set the value of a key in the first dict that contains the given key
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void SetInScopes(object key, object value)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312950309));
        }

        foreach (PropertyDictionary dict in this)
        {
            if (dict.ContainsKey(key))
            {
                dict[key] = value;
                return;
            }
        }

        // When no scope has the key, it is added to the current top scope only.
        Peek().Add(key, value);
    }

    private void InitializeSystemDictionary()
    {
        var sys = System;
        // The system dictionary stores itself as a value, so the dictionary graph contains a
        // cycle.
        sys[StringDecoder.DecodeString(312950328)] = sys;
        sys[StringDecoder.DecodeString(312984009)] = Global;
        sys[StringDecoder.DecodeString(312984022)] = User;
        sys[StringDecoder.DecodeString(312984041)] = Error;
        sys[StringDecoder.DecodeString(312984057)] = new PropertyDictionary();

        sys[StringDecoder.DecodeString(312983946)] = 1;
        sys[StringDecoder.DecodeString(312983961)] = 1;
        sys[StringDecoder.DecodeString(312983977)] = 3;

        var systemDict = new PropertyDictionary();
        // One dictionary instance is stored under two keys, so a change made through either key is
        // seen through both.
        sys[StringDecoder.DecodeString(312949667)] = systemDict;
        sys[StringDecoder.DecodeString(312983989)] = systemDict;

        string name = StringDecoder.DecodeString(312482373);
        // Entries already present in the passed-in dictionary are kept here. This differs from the
        // indexer assignments above, which overwrite existing values.
        if (!sys.ContainsKey(name))
        {
            var exec = SymbolTables.CreateNameTable(name);
            sys.Add(name, exec);
        }

        name = StringDecoder.DecodeString(312941451);
        if (!sys.ContainsKey(name))
        {
            var exec = SymbolTables.CreateNameTable(name);
            sys.Add(name, exec);
        }
    }
}
