using System.Collections.Generic;

internal sealed class ItemRegistry {
    /// <summary>
    /// The registered processors.
    /// </summary>
    private readonly List<IProcessor> items;

    /// <summary>
    /// The commands registered by name.
    /// </summary>
    private readonly System.Collections.IDictionary namedCommands;

    /// <summary>
    /// The commands registered by number.
    /// </summary>
    private readonly System.Collections.IDictionary indexedCommands;

    /// <summary>
    /// Initializes a new instance of the <see cref="ItemRegistry"/> class.
    /// </summary>
    internal ItemRegistry()
    {
        // Processors run in the order added; duplicates are kept and run each time.
        this.items = new List<IProcessor>();
        this.namedCommands = CollectionFactory.CreateCaseInsensitiveTable();
        // Keys here are boxed ints, so the case-insensitive comparer has no effect on them.
        this.indexedCommands = CollectionFactory.CreateCaseInsensitiveTable();
    }

    /// <summary>
    /// Adds the specified processor.
    /// </summary>
    /// <param name="processor">The processor.</param>
    internal void Add(IProcessor processor)
    {
        this.items.Add(processor);
    }

    /// <summary>
    /// Registers the command by name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="command">The command.</param>
    internal void Register(string name, TextDrawCommand command)
    {
        // A name that is already registered, in any letter case, is replaced.
        this.namedCommands[name] = command;
    }

    /// <summary>
    /// Registers the command by number.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="command">The command.</param>
    internal void Register(int id, TextDrawCommand command)
    {
        // The id is boxed because the table takes object keys; a repeated id replaces the command.
        this.indexedCommands[(object) id] = command;
    }

    /// <summary>
    /// Applies all registered processors to the writer.
    /// </summary>
    /// <param name="writer">The writer.</param>
    internal void ApplyAll(IndexWriter writer)
    {
        // Every processor gets the same two table instances, including any changes earlier
        // processors made.
        for (int i = 0; i < this.items.Count; i++)
        {
            this.items[i].Process(writer, this.namedCommands, this.indexedCommands);
        } 
    }

    /// <summary>
    /// Gets the registered processors.
    /// </summary>
    /// <returns>The registered processors.</returns>
    internal List<IProcessor> GetItems()
    {
        // Returns the live list, so a caller's edits change what ApplyAll runs.
        return this.items;
    }
}
