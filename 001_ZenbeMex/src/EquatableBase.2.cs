    /// <summary>
    /// Abstract base whose subclasses implement Validate and a compatibility check against another
    /// instance.
    /// </summary>
    internal abstract class EquatableBase
    {
        internal abstract void Validate();

        internal abstract bool IsCompatibleWith(EquatableBase obj);
    }
