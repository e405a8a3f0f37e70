/*
 * Collects processors and two label tables, one keyed by string and one by int. Process passes
 * both tables to each processor's tnv call, in the order the processors were added. Registering an
 * id again replaces the earlier label.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class ProcessorRegistry
{
    private readonly List<cgd> processors;
    private readonly IDictionary labelsByName;
    private readonly IDictionary labelsById;

    internal ProcessorRegistry()
    {
        this.processors = new List<cgd>();
        this.labelsByName = TableFactory.CreateTable();
        this.labelsById = TableFactory.CreateTable();
    }

    internal void AddProcessor(cgd processor)
    {
        this.processors.Add(processor);
    }

    internal void Register(string id, PositionedLabel obj)
    {
        this.labelsByName[id] = obj;
    }

    internal void Register(int id, PositionedLabel obj)
    {
        this.labelsById[id] = obj;
    }

    internal void Process(IndexTableWriter writer)
    {
        for (int i = 0; i < this.processors.Count; i++)
        {
            // Processors see the tables as they are at call time, so registrations must be made
            // before Process.
            this.processors[i].tnv(writer, this.labelsByName, this.labelsById);
        }
    }

    internal List<cgd> GetProcessors()
    {
        return this.processors;
    }
}
