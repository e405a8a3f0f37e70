/*
 * Rewrites names relative to a current scope and gathers lowercased scope paths as it goes.
 * IsAllowedName accepts a name if PathCombiner.dkid matches it against basePath. Otherwise it
 * rejects one exact string and five prefixes, compared ignoring case. ResolveName normalizes the
 * name, then either formats it under the current scope or derives a scope from its head and joins
 * that to the current scope. In the second case it may append the lowercased path to
 * collectedNames. The scope set through CurrentScope(string) must be in place before ResolveName
 * or FormatName runs, since both read it.
 */
using System;
using System.Collections.Generic;

sealed class NameResolver : fsq
{
    string currentScope;
    readonly string basePath;
    readonly dvl filter;
    readonly UniqueSet<string> excludedNames;
    readonly okw formatter;
    /// <summary>
    /// Filled only by ResolveName and read by other code through internal access.
    /// </summary>
    internal readonly List<string> collectedNames = new List<string>();
    readonly UniqueSet<string> seenNames = new UniqueSet<string>();

    internal NameResolver(string basePath, dvl filter, UniqueSet<string> excludedNames, okw formatter)
    {
        this.basePath = basePath;
        this.filter = filter;
        this.excludedNames = excludedNames;
        this.formatter = formatter;
    }

    public bool IsAllowedName(string name)
    {
        // A dkid match returns true before any of the prefix tests below.
        if (PathCombiner.dkid(name, basePath))
            return true;

        return name != StringTable.cgza(1247086518) && !name.StartsWith(StringTable.cgza(1247608050), StringComparison.OrdinalIgnoreCase)
                             && !name.StartsWith(StringTable.cgza(1247608037), StringComparison.OrdinalIgnoreCase)
                             && !name.StartsWith(StringTable.cgza(1247608022), StringComparison.OrdinalIgnoreCase)
                             && !name.StartsWith(StringTable.cgza(1247608000), StringComparison.OrdinalIgnoreCase)
                             && !name.StartsWith(StringTable.cgza(1247607984), StringComparison.OrdinalIgnoreCase);
    }

    public string ResolveName(string name)
    {
        string combined = PathCombiner.dkib(name);
        // The normalized form replaces name only when StringHelper.dwlf accepts it. Otherwise the
        // input is kept.
        if (StringHelper.dwlf(combined))
            name = combined;

        // In this branch only the dnhy part of the name is formatted under the current scope, and
        // nothing is collected.
        if (UrlHelper.dnil(name))
            name = StringTable.cgza(1247086518) + formatter.ddew(CurrentScope(), UrlHelper.dnhy(name));
        else
        {
            string head = UrlHelper.dnhx(name);
            string tail = UrlHelper.dnhy(name);
            // The head is lowercased before awef and dnio turn it into a scope. The tail keeps its
            // case.
            string scope = CharacterScripts.awef(head.ToLowerInvariant());
            scope = UrlHelper.dnio(scope);
            if (StringHelper.dwlf(scope) && !UrlHelper.dniq(scope))
            {
                string path = PathCombiner.dkib(CurrentScope(), scope);
                name = StringHelper.dwlf(tail) ? formatter.ddew(path, tail) : formatter.ddew(path);
                name = StringTable.cgza(1247086518) + name;
                path = path.ToLowerInvariant();
                // Paths of length 0 or 1 are never collected. Because && short-circuits,
                // seenNames.eidy is called only after the filter and excludedNames checks pass.
                if (path.Length > 1 && filter.avgw(path) && !excludedNames.eiea(path) && seenNames.eidy(path))
                    collectedNames.Add(path);
            }
        }

        // If no scope was derived, the name comes back in its normalized form from the first step.
        return name;
    }

    public string FormatName(string name)
    {
        return formatter.ddew(CurrentScope(), name);
    }

    internal string CurrentScope()
    {
        return currentScope;
    }

    internal void CurrentScope(string value)
    {
        currentScope = value;
    }
}
