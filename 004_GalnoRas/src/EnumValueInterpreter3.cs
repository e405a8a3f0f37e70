using GalnoRas.Metadata.Common;

/// <summary>
/// Represents an enum value interpreter that takes its value range from the chained interpreter.
/// </summary>
/// <typeparam name="T">Enum type</typeparam>
internal class EnumValueInterpreter3<T> : ChainedValueInterpreter, IEnumValueInterpreter
    where T : struct 
{
    /// <summary>
    /// Gets property value interpretation possibilities.
    /// </summary>
    /// <value>The output value range.</value>
    public IReadOnlyList<string> OutputValueRange => ((EnumValueInterpreter<T>)(object)SecondInterpreter()).OutputValueRange;
}
