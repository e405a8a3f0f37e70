/*
 * Base for record strategies that hand drawing to an inner shape renderer: subclasses supply the
 * renderer through GetInner, and the sealed ApplyCore passes each header and render state to its
 * DrawPath.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.CadObjects.Solid;
using ZenviNor.FileFormats.Cad.CadObjects.Spline;
using ZenviNor.FileFormats.Cad.CadObjects.Entities;
using ZenviNor.FileFormats.Cad.CadObjects.Tables;
using ZenviNor.FileFormats.Cad.CadObjects.Tables.Classes;
using ZenviNor.FileFormats.Cad.CadObjects.Clasees;
using ZenviNor.FileFormats.Cad.CadObjects.HatchEdgePaths;
using ZenviNor.FileFormats.Cad.CadObjects.HatchPatternDefinitionLines;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.Common.Utils;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Cad.CadEntities;
using ZenviNor.FileFormats.Cad.CadSupportedObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionaries;
using ZenviNor.FileFormats.Cad.CadObjects.Image;

internal abstract class DelegatingRecordVisitor : StrategyBase
{
	/// <summary>
	/// Called on every ApplyCore, so a null result there makes ApplyCore throw
	/// NullReferenceException.
	/// </summary>
	public abstract ShapeRenderer9 GetInner();

	public abstract void Process(PacketHeader3 header, RenderState11 state);

	/// <summary>
	/// Sealed so subclasses cannot replace the forwarding to the inner renderer.
	/// </summary>
	protected sealed override void ApplyCore(PacketHeader3 header, RenderState11 state)
	{
		GetInner().DrawPath(header, state);
	}
}
