/*
 * Keeps one handler per concrete type and lets callers look handlers up or push field predicates
 * into them. Handlers come ready-made through RegisterHandler or are built by
 * RegisterGenericHandler from a MemberSerializer of the type. In both cases the first registration
 * for a type wins and later ones are silently ignored.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
internal sealed partial class TypeHandlerRegistry4 : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<System.Type, Binding3>>, System.Collections.IEnumerable {
    private readonly Dictionary<Type, Binding3> handlers = new Dictionary<Type, Binding3>();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<System.Type, Binding3>> enumerator = GetEnumerator();
        return enumerator;
    }
    internal void RegisterGenericHandler(Type type, Dictionary<Type, Binding> bindings) {
        if (type == null) {
            return;
        }
        if (!TypeExtensions2.IsInstantiable(type)) {
            return;
        }
        Binding3 existing;
        if (handlers.TryGetValue(type, out existing)) {
            return;
        }
        // MemberSerializer<type> is built by reflection, and its parameterless instance method
        // named by the resource string is run. When no such method is found, nothing is
        // registered.
        Type serializerType = typeof(MemberSerializer<>).MakeGenericType(new System.Type[] {type});
        object serializer = System.Activator.CreateInstance(serializerType);
        MethodInfo initMethod = serializerType.GetMethod(ResourceStrings2.GetString(-923561414), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (initMethod != (System.Reflection.MethodInfo)null) {
            initMethod.Invoke(serializer, System.Array.Empty<object>());
            handlers.Add(type, (Binding3)serializer);
            Binding existingBinding;
            // The serializer is also copied into bindings, when given, without overwriting an
            // entry already there. This happens only when the handler was newly created.
            if (bindings != null && !bindings.TryGetValue(type, out existingBinding)) {
                bindings[type] = (Binding)(Binding3)serializer;
            }
        }
    }
    internal void RegisterHandler(Type type, Binding3 handler) {
        if (type == null) {
            return;
        }
        if (handler == null) {
            return;
        }
        if (!TypeExtensions2.IsInstantiable(type)) {
            return;
        }
        if (handlers.ContainsKey(type)) {
            return;
        }
        handlers.Add(type, handler);
    }
    internal Binding3 FindHandler(Type type) {
        if (type == null) {
            return null;
        }
        // The lookup matches the exact type only, so a null or unregistered type, including a
        // subtype of a registered one, yields null.
        if (!handlers.ContainsKey(type)) {
            return null;
        }
        return handlers[type];
    }
    internal bool ContainsHandler(Type type) {
        // Unlike FindHandler, a null type reaches Dictionary.ContainsKey, which throws
        // ArgumentNullException.
        return handlers.ContainsKey(type);
    }
    internal void ApplyToFields(Type type, System.Func<System.Reflection.FieldInfo, bool> predicate) {
        Binding3 handler;
        // With an exact match, only that handler is filtered. Otherwise every registered type for
        // which TypeExtensions.IsAssignableTo(registered, type) holds gets the predicate, and
        // nothing happens if no type matches.
        if (!handlers.TryGetValue(type, out handler)) {
            foreach (Type registered in handlers.Keys) {
                if (!TypeExtensions.IsAssignableTo(registered, type)) {
                    continue;
                }
                handlers[registered].Filter(predicate);
            }
            return;
        }
        handler.Filter(predicate);
    }
    internal void ApplyToFieldValues(Type type, System.Func<System.Reflection.FieldInfo, bool> predicate, System.Action<object, object> action) {
        Binding3 handler;
        // The dispatch is the same as in ApplyToFields, but each chosen handler receives the
        // predicate together with the action through AddFilter.
        if (!handlers.TryGetValue(type, out handler)) {
            foreach (Type registered in handlers.Keys) {
                if (!TypeExtensions.IsAssignableTo(registered, type)) {
                    continue;
                }
                handlers[registered].AddFilter(predicate, action);
            }
            return;
        }
        handler.AddFilter(predicate, action);
    }
}
