    /// <summary>
    /// Carries no state or behavior beyond a public parameterless constructor.
    /// </summary>
    internal sealed class OptionsMarker
    {
        public OptionsMarker()
        {
        }
    }
