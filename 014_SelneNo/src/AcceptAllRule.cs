/// <summary>
/// Reports a match for every scoped configuration, whatever the config holds.
/// </summary>
internal sealed class AcceptAllRule : ComponentBase
    {
        public AcceptAllRule() { }
        public override bool Matches(IScopedConfig config) => true;
    }
