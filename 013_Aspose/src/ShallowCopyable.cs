internal class ShallowCopyable
{

	public ShallowCopyable()
	{
	}

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>Cloned object.</returns>
    internal ShallowCopyable Clone()
    {
        // Fields are copied as is; reference members stay shared between the copy and the source.
        return (ShallowCopyable)this.MemberwiseClone();
    }
}
