/*
 * Base for named entities that report to a host: each value change, event and registration is
 * added to the host's encoder as a record naming this entity. A local dictionary keeps the last
 * value per key so repeated sets are not sent again. An entity is named directly or, when built
 * from a context, may take a fresh name from the host's options.
 */
using System;
using System.Collections.Generic;

internal abstract class NamedEntityBase
{
    private readonly Dictionary<string, object> values;

    private string entityName;

    private ValueFormatter context;

    private ReportBuilder2 host;

    protected NamedEntityBase(string name, ReportBuilder2 host) : this(host)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923362971));
        }

        SetName(name);
    }

    protected NamedEntityBase(ValueFormatter context, ReportBuilder2 host, bool register) : this(host)
    {
        if (context == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923683193));
        }

        SetContext(context);
        if (register)
        {
            Register();
        }
    }

    /// <summary>
    /// Both constructors chain here first, so a null host throws before any name or context is set.
    /// </summary>
    private NamedEntityBase(ReportBuilder2 host)
    {
        if (host == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923683188));
        }

        // CreateValueStore is virtual and runs inside the base constructor, before a derived
        // constructor's body.
        values = CreateValueStore();
        SetHost(host);
    }

    public string GetName()
    {
        return entityName;
    }

    private void SetName(string value)
    {
        entityName = value;
    }

    public ValueFormatter GetContext()
    {
        return context;
    }

    private void SetContext(ValueFormatter value)
    {
        context = value;
    }

    protected ReportBuilder2 GetHost()
    {
        return host;
    }

    private void SetHost(ReportBuilder2 value)
    {
        host = value;
    }

    protected virtual Dictionary<string, object> CreateValueStore()
    {
        return new Dictionary<string, object>();
    }

    protected void ClearValues()
    {
        values.Clear();
    }

    protected void SetValue(string key, object value)
    {
        // A value equal to the stored one is skipped, so setting it again sends nothing; a stored
        // null equals only null.
        if (!(values.TryGetValue(key, out object current) && Equals(current, value)))
        {
            // Posted to the encoder before the store is updated, so a throwing Add leaves the old
            // value stored and the next set tries again.
            GetHost().GetEncoder().Add(new NamedValue5(GetName(), key, value));
            values[key] = value;
        }
    }

    protected T GetValue<T>(string key)
    {
        // A missing key gives default(T); a stored value of another type throws
        // InvalidCastException.
        return values.TryGetValue(key, out object value) ? (T)value : default(T);
    }

    protected TEntity CreateEntity<TEntity>(string eventName, bool register, object[] arguments) where TEntity : NamedEntityBase
    {
        FormattedError description = new FormattedError(GetName(), eventName, arguments);
        // TEntity needs a constructor taking a description, host and register flag, or Activator
        // throws.
        return (TEntity)Activator.CreateInstance(typeof(TEntity), new object[]{description, GetHost(), register});
    }

    protected void PostEvent(string eventName, object[] arguments)
    {
        GetHost().GetEncoder().Add(new FormattedError(GetName(), eventName, arguments));
    }

    private void Register()
    {
        // Replaces any earlier name with the next one from the host's options, then announces it
        // together with its context.
        SetName(GetHost().GetOptions().NextName());
        GetHost().GetEncoder().Add(new ObjectDescription(GetName(), GetContext()));
    }
}
