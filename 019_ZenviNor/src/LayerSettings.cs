/*
 * Holds a CommandKind and two int-keyed maps of doubles. By default the kind is CommandKind value
 * 19 and both maps are empty; the two-argument constructor replaces kind and primary, keeping the
 * caller's dictionary instance itself.
 */
using System.Collections.Generic;

internal sealed class LayerSettings
{
    internal CommandKind kind = (CommandKind)19;
    internal Dictionary<int, double> primary = new Dictionary<int, double>();
    internal Dictionary<int, double> secondary = new Dictionary<int, double>();

    public LayerSettings(CommandKind lineWeight, Dictionary<int, double> lineTypeParameters)
    {
        kind = lineWeight;
        primary = lineTypeParameters;
    }

    public LayerSettings()
    {
    }
}
