using System.IO;
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpreterFactory;

/// <summary>
/// Finds the interpreter strategy that accepts a given file header.
/// </summary>
internal sealed class StrategyLocator : IStpStrategyFactory
{
    private IInterpreterLocator source;

    internal StrategyLocator(IInterpreterLocator source)
    {
        SetSource(source);
    }

    internal IInterpreterLocator GetSource()
    {
        return source;
    }

    internal void SetSource(IInterpreterLocator value)
    {
        source = value;
    }

    internal string GetFilePattern()
    {
        return ResourceStrings2.GetString(-923434683);
    }

    internal string GetSchemaDirectory()
    {
        return ResourceStrings2.GetString(-923434657);
    }

    /// <summary>
    /// Returns the first strategy found in the schema directory that accepts the header,
    /// or null when none does.
    /// </summary>
    public IStpInterpreterStrategy CreateInterpreter(string header)
    {
        // The folder is taken from the current working directory, so the result changes when the
        // process directory changes.
        string directory = Path.Combine(Directory.GetCurrentDirectory(), GetSchemaDirectory());
        foreach (IStpInterpreterStrategy strategy in GetSource().FindStrategies(directory, GetFilePattern()))
        {
            // A strategy is accepted only when the header check returns exactly its parameter
            // count; the first such strategy wins, in the order the locator finds them.
            if (strategy.ParameterCount == strategy.VerifyFileHeader(header))
            {
                return strategy;
            }
        }
        // Null when the folder holds no strategy that accepts the header.
        return null;
    }
}
