/*
 * Immutable named entry that ties a SecurityLevel scope to a required primary ResourceKey2 and an
 * optional secondary one. It declares six static instances and dictionaries indexed by name and by
 * key for lookup, and ToString yields the name.
 */
using System;

sealed class CacheEntryData
{
    readonly string name;
readonly SecurityLevel scope;
readonly ResourceKey2 primary;
readonly ResourceKey2 secondary;

    /// <summary>
    /// Private, so instances are created only inside the class. A null name, scope or primary
    /// throws ArgumentNullException, while secondary may be null, which HasSecondary then reports
    /// as false.
    /// </summary>
    private CacheEntryData(string name,SecurityLevel scope,ResourceKey2 primary,ResourceKey2 secondary)
{
this.name=name??throw new ArgumentNullException(StringTable2.Lookup(-2077779658));this.scope=scope??throw new ArgumentNullException(StringTable2.Lookup(-2077779677));this.primary=primary??throw new ArgumentNullException(StringTable2.Lookup(-2077779624));this.secondary=secondary;}

    public static readonly CacheEntryData First;
    public static readonly CacheEntryData Second;
    public static readonly CacheEntryData Third;
    public static readonly CacheEntryData Fourth;
    public static readonly CacheEntryData Fifth;
    public static readonly CacheEntryData Sixth;

    internal static readonly System.Collections.Generic.IDictionary<string, CacheEntryData> ByName;
    internal static readonly System.Collections.Generic.IDictionary<ResourceKey2, CacheEntryData> ByKey;

    public bool HasSecondary()
{
return secondary!=null;}public string GetName()
{
return name;}internal ResourceKey2 GetPrimary()
{
return primary;}internal ResourceKey2 GetSecondary()
{
return secondary;}public SecurityLevel GetScope()
{
return scope;}public override string ToString()
{
return GetName();}}
