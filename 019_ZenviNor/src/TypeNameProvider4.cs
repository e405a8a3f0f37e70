using System.Runtime.CompilerServices;

/// <summary>
/// Resolves names to validators.
/// </summary>
internal sealed class TypeNameProvider4 : AttributeResolver
{
    /// <summary>
    /// Gets the attribute name.
    /// </summary>
    [SpecialName]
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395284);
    }

    /// <summary>
    /// Tries to resolve a validator for the specified name.
    /// </summary>
    /// <param name="name">The name to check.</param>
    /// <param name="validator">When this methods returns contains the validator instance.</param>
    /// <returns>Returns <value>true</value> if the name was accepted.</returns>
    internal override bool TryResolve(string name, out NameValidator validator)
    {
		validator = null;
		// A new validator is made on every call and is returned only when it accepts the name;
		// otherwise the out value is null.
		StringValidator candidate = new StringValidator();
		if (candidate.IsValidName(name))
		{
			validator = candidate;
			return true;
		}
		return false;
	}
}
