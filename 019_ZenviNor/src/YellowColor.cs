internal sealed partial class YellowColor
	: TypeDescriptor3
{
    /// <summary>
    /// The base receives the index, and the components are then set to 255, 255, 0.
    /// </summary>
    internal YellowColor(int index)
		: base(index)
	{
        SetComponents(255, 255, 0);
	}

    #region Overrides of Vertex

    internal override int GetKind()
    {
        // Returns 4, the value the factory method below matches against.
        return 4;
    }

    /// <summary>
    /// Creates a new YellowColor only when hash equals GetKind, passing length as its index. On any
    /// other value it leaves vertex null and returns false.
    /// </summary>
    protected override bool __n205d0db3cee535119fecb853(int hash, int length, out TypeDescriptor3 vertex)
    {
        vertex = null;
        if (hash != GetKind())
        {
            return false;
        }

        vertex = new YellowColor(length);
        return true;
    }

    /// <summary>Creates a copy of the vertex.</summary>
    /// <returns>A copy of the vertex.</returns>
    internal override TypeDescriptor3 Clone()
    {
        // Passes the current three components and the weight to another constructor, instead of
        // the index constructor that sets 255, 255, 0.
        return new YellowColor(componentOne, componentTwo, componentThree, weight);
    }


    #endregion
}
