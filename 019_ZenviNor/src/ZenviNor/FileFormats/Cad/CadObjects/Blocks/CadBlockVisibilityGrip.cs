/*
 * Block grip subtype for visibility; its constructor tags it with its own type name, and visitors
 * get a dedicated callback.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks;

[System.Runtime.InteropServices.ComVisible(false)]
public class CadBlockVisibilityGrip : CadBlockGrip
{
	public CadBlockVisibilityGrip()
		: base()
	{
		fokl(CadConsts.CadObjectTypeName.BLOCKVISIBILITYGRIP);
	}

	/// <summary>
	/// The visitor must be a CadObjectVisitor2, or the cast throws InvalidCastException.
	/// </summary>
	internal override void Accept(ICadEntityVisitor visitor)
	{
		((CadObjectVisitor2)visitor).VisitBlockVisibilityGrip(this);
	}
}
