/*
 * Hands the data to a new ImageProbe and returns that probe as the entity only when it accepts the
 * string as a valid name.
 */
using System.Text;

internal sealed class JobFormatHandler : AttributeResolver
{
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923398813);
    }

    internal override bool TryResolve(string data, out NameValidator entity)
    {
        entity = null;

        var tolerance = new ImageProbe();
        if (tolerance.IsValidName(data))
        {
            entity = tolerance;
            return true;
        }

        return false;
    }
}
