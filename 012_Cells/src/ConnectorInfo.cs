    /// <summary>
    /// Carries a source and a target name, and reports dsy.Connector as its provider kind.
    /// </summary>
    internal sealed class ConnectorInfo : ProviderBase
    {
        internal string SourceName;

        internal string TargetName;

        [System.Runtime.CompilerServices.SpecialName]
        internal override dsy GetProvider()
        {
            return dsy.Connector;
        }
    }
