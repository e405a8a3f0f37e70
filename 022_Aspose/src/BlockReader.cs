/*
 * Keeps one static list of fifteen builder instances, which the static constructor creates once
 * before the class is first used.
 */
using System.Collections.Generic;

internal static class BlockReader
{
    /// <summary>
    /// The builders
    /// </summary>
    private static readonly List<BuilderBase> builders;

    /// <summary>
    /// The Add order fixes each builder's position in the list, so inserting or reordering an entry
    /// shifts every later index.
    /// </summary>
    static BlockReader()
    {
        builders = new List<BuilderBase>();
        builders.Add(new DefaultRecord());
        builders.Add(new bme());
        builders.Add(new PlaceholderSix());
        builders.Add(new dcj());
        builders.Add(new SentinelRecord());
        builders.Add(new pz());
        builders.Add(new ModuleStub());
        builders.Add(new ExtendedRenderer());
        builders.Add(new ExtensionPlaceholder());
        builders.Add(new bya());
        builders.Add(new dnx());
        builders.Add(new ehd());
        builders.Add(new GroupBuilder());
        builders.Add(new DefaultCollection());
        builders.Add(new PlaceholderOptions());
    }
}
