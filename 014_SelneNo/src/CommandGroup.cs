/*
 * Keeps a named, ordered list of triggers and runs one of them when Execute is called. With
 * exactly one trigger, that trigger is invoked directly. Otherwise the first trigger that reports
 * itself resolved is invoked. The public constructor rejects a null or empty name and creates an
 * empty list; the default constructor leaves both fields for the serializer to fill.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Represents a named group of triggers of which one is invoked.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class CommandGroup : DataNode
{
    [Serialized]
    private List<NamedTrigger> commands;

    private string groupName;

    public CommandGroup(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentException(StringTable.GetString(1522692970));
        }

        this.Name = name;
        this.commands = new List<NamedTrigger>();
    }

    [DefaultConstructor]
    private protected CommandGroup()
    {
    }

    [Serialized]
    public string Name
    {
        get { return this.groupName; }
        private set { this.groupName = value; }
    }

    public void AddCommand(NamedTrigger command)
    {
        if (command == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522692935));
        }

        this.commands.Add(command);
    }

    /// <summary>
    /// Copying always throws for this node type.
    /// </summary>
    public override DataNode CreateCopy()
    {
        throw new NotSupportedException(StringTable.GetString(1522692936));
    }

    public void Execute()
    {
        // A single command runs without checking IsResolved. An empty list falls through to
        // ExecuteFirstResolved, which then throws.
        if (this.commands.Count == 1)
        {
            this.commands[0].Invoke();
            return;
        }

        this.ExecuteFirstResolved();
    }

    private void ExecuteFirstResolved()
    {
        // List order sets priority: only the earliest resolved command runs, even if later ones
        // are also resolved.
        foreach (NamedTrigger command in this.commands)
        {
            if (command.IsResolved())
            {
                command.Invoke();
                return;
            }
        }

        throw new ApplicationException(string.Format(StringTable.GetString(1522692902), this.Name));
    }

    public override string ToString()
    {
        return this.Name;
    }
}
