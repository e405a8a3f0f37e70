/*
 * An executable resource identified by a function name, with a flag for immediate evaluation,
 * where the name must not be null. Of this class's own members, only Name and EvaluateImmediately
 * are opted into JSON. CloneNode builds a new instance from the name and both flags.
 */
using System;

using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class NamedCommand : ExecutableResource
{
    public NamedCommand(string functionName, bool isExecutable = false, bool evaluateImmediately = false) : base(isExecutable)
    {
        if (functionName == null)
        {
            throw new ArgumentNullException(nameof(functionName));
        }

        Name = functionName;
        EvaluateImmediately = evaluateImmediately;
    }

    [JsonProperty]
    public string Name { get; private set; }

    [JsonProperty]
    public bool EvaluateImmediately { get; private set; }

    public override BaseValue CloneNode()
    {
        return new NamedCommand(Name, IsExecutable, EvaluateImmediately);
    }

    public override string ToString()
    {
        return Name;
    }
}
