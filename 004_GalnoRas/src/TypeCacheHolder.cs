/*
 * Holds static state shared by subclasses: a dictionary keyed by Type and a shared object. Both
 * are created once in the static constructor and are exposed only through protected getters, while
 * their setters stay private.
 */
using System;
using System.Collections.Generic;

internal class TypeCacheHolder {
    private static Dictionary<Type, object> typeCache;
    private static object sharedInstance;
    static TypeCacheHolder() {
        SetTypeCache(new Dictionary<Type, object>());
        SetSharedInstance(new object());
    }
    protected static Dictionary<Type, object> GetTypeCache() {
        return typeCache;
    }
    private static void SetTypeCache(Dictionary<Type, object> cache) {
        typeCache = cache;
    }
    protected static object GetSharedInstance() {
        return sharedInstance;
    }
    private static void SetSharedInstance(object instance) {
        sharedInstance = instance;
    }
}
