/// <summary>
/// Pairs a key container with its parameter holder; both are set once in the constructor and
/// returned as-is, without null checks.
/// </summary>
internal sealed class KeyParameterPair
{
    
    internal KeyParameterPair(IValueContainer key, IObjectHolder parameters) {
      this.key = key;
      this.parameters = parameters;
    }

    
    /// <returns>the key.</returns>
    internal IValueContainer GetKey() {
      return this.key;
    }

    
    /// <returns>the parameters.</returns>
    internal IObjectHolder GetParameters() {
      return this.parameters;
    }

    private readonly IValueContainer key;
    private readonly IObjectHolder parameters;
}
