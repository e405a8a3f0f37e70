/*
 * Defines a generic pair with two fields of the same type, and a registry that collects exporters
 * alongside two writer tables, one keyed by string and one by integer. ApplyAll hands both tables
 * and the target writer to each registered exporter.
 */
using System.Collections;
using System.Collections.Generic;
using ZenviNor;

internal struct Pair4<T>
{
    internal T First;
    internal T Second;

    public Pair4(T id, T value)
    {
        this.First = id;
        this.Second = value;
    }
}

internal sealed class ResourceRegistry3
{
    private readonly System.Collections.Generic.List<IObjectExporter> handlers;
    private readonly System.Collections.IDictionary namedWriters;
    private readonly System.Collections.IDictionary indexedWriters;

    internal ResourceRegistry3()
    {
        this.handlers = new System.Collections.Generic.List<IObjectExporter>();
        this.namedWriters = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
        this.indexedWriters = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
    }

    internal void Register(IObjectExporter exporter)
    {
        this.handlers.Add(exporter);
    }

    internal void SetValueWriter(string id, PropertyValueWriter obj)
    {
        // Assigning through the indexer replaces any writer already stored under this id instead
        // of throwing.
        this.namedWriters[id] = obj;
    }

    internal void SetValueWriter(int id, PropertyValueWriter obj)
    {
        // The integer is boxed as the key and kept in a table separate from the string-keyed
        // writers.
        this.indexedWriters[(object)id] = obj;
    }

    internal void ApplyAll(OffsetTableWriter dxf)
    {
        for (int i = 0; i < this.handlers.Count; i++)
        {
            // Exporters run in registration order and all receive the same two tables.
            this.handlers[i].__n7fe0e7567112dcee212e8ace(dxf, this.namedWriters, this.indexedWriters);
        }
    }

    internal System.Collections.Generic.List<IObjectExporter> GetHandlers()
    {
        // Returns the live list, so exporters added through it also take part in ApplyAll.
        return this.handlers;
    }
}
