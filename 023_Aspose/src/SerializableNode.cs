/*
 * An abstract page base that leaves stream output to subclasses and carries one enabled flag with
 * a getter and a setter.
 */
using System;
using System.IO;

[Category(CategoryKind.Serializable)]
internal abstract class SerializableNode : IPage
{
	#region Fields

	[ArrayProperty]
	private bool enabled;

	#endregion Fields

	#region Methods

	public abstract void WriteTo(Stream stream);

	public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool flag)
    {
        enabled = flag;
    }

	#endregion Methods
}
