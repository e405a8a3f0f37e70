/*
 * Formatter that writes a stored lowercase name to the visitor through anmk. TryCreate builds one
 * only when dvro matches a fixed string and dvrp holds exactly one argument whose GetKind is 0,
 * and returns null otherwise.
 */
using System;

internal sealed class LowerCaseName : FormatterBase
{
    private readonly string name;

    internal LowerCaseName(string name)
        : base()
    {
        this.name = name;
    }

    internal static LowerCaseName TryCreate(FieldCode2 functionInfo)
    {
        if (functionInfo.dvro() != jqq.cgza(1247643747) || functionInfo.dvrp().dkzk() != 1)
        {
            return null;
        }

        Value2 argument = functionInfo.dvrp()[0];
        if (argument.GetKind() != 0)
        {
            return null;
        }

        return new LowerCaseName(((EncodableObject)(object)argument).bvzj().ToLowerInvariant());
    }

    internal override void Apply(Emitter visitor)
    {
        visitor.anmk(name);
    }
}
