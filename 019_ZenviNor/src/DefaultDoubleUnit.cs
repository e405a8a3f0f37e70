    /// <summary>
    /// A registered entity whose value is always the constant 80 and whose label comes from the
    /// resource strings.
    /// </summary>
    internal sealed class DefaultDoubleUnit : RegisteredEntity
    {
        internal override double GetValue()
        {
            return 80d;
        }

        internal override string GetLabel()
        {
            return ResourceStrings2.GetString(-923452217);
        }
    }
