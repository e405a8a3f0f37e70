/// <summary>
/// Implicit values run from Factory = 0 to Singleton = 7. An unset value reads as Factory, and
/// reordering members changes the numbers.
/// </summary>
internal enum RegistrationKind
{
    /// <summary>
    /// Creates an object with the factory.
    /// </summary>
    Factory,

    /// <summary>
    /// Creates an object with the class constructor.
    /// </summary>
    Constructor,

    /// <summary>
    /// Reads value from object's constant data member.
    /// </summary>
    Constant,

    /// <summary>
    /// Constant for type Collection.
    /// </summary>
    IEnumerable,

    /// <summary>
    /// Constant for type ServiceProvider.
    /// </summary>
    ServiceProvider,

    /// <summary>
    /// Constant instance will never be created. Scope service will be created on demand
    /// </summary>
    Scope,

    /// <summary>
    /// Constant instance will never be created. Transient service will be created on demand
    /// </summary>
    Transient,

    /// <summary>
    /// Instance of service will be created on first access. Same instance will be used for all other calls.
    /// </summary>
    Singleton
}
