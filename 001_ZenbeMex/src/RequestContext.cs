/*
 * A mutable per-request holder for an identity, user, retry and timeout values, a session config,
 * a resource key and two lookup dictionaries.
 */
using System;
using System.Collections.Generic;

internal sealed class RequestContext
{
    public Guid Id;
    public string UserName;
    public int RetryCount;
    public int TimeoutSeconds;
    public SessionConfig Config;
    public LevelKey Resource;
    /// <summary>
    /// readonly fixes only the dictionary reference; callers still add and remove entries directly.
    /// </summary>
    public readonly Dictionary<ButtonId, SlotPair> CacheEntries = new Dictionary<ButtonId, SlotPair>();
    public readonly Dictionary<StatusCode3, SlotIndex> LookupTable = new Dictionary<StatusCode3, SlotIndex>();
}
