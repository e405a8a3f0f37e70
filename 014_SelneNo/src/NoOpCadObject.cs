/*
 * A CadEntity5 whose WriteEntityData writes nothing to the DXF writer.
 */
using SelneNo;

[Label]
internal sealed class NoOpCadObject : CadEntity5
{
	internal override void WriteEntityData(CadDxfWriter writer, StreamContainer container)
	{
	}
}
