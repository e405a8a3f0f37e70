/*
 * Reads a constraint-group object after clearing and reloading its buffer, taking object
 * references from GetHandle().aodh() and text as plain strings.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class HandleObjectWriterBase : Assoc2dConstraintGroupLoader
{
	public override void ReadBody()
	{
		ClearBuffer();
		LoadBuffer();
		base.ReadBody();
	}

	internal override HandleEntry ReadObjectRef()
	{
		return GetHandle().aodh();
	}

	internal override string ReadText()
	{
		return ReadString();
	}
}
