/*
 * Reads the ShapeID, SpID, FieldLockedForEditing and FieldResult attributes of an Instruction
 * element, warning on any other attribute, then lets c(d) read the element's content. If that
 * content ends in a shape, the values become shape properties. Otherwise the nodes just added are
 * wrapped in a locked hyperlink field whose code run is built from the same values.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
namespace ZenbeMex.Instr.Ss;
internal sealed class SCo : bUO
{
	public SCo()
	{
	}

	internal override void bUOiFv(CUC d)
	{
		KUb reader = d.hUCiFv();
		string shapeId = string.Empty;
		string spId = string.Empty;
		string fieldLockedForEditing = string.Empty;
		string fieldResult = string.Empty;
		while (reader.I())
		{
			string text = reader.s();
			switch (text)
			{
			case "ShapeID":
				shapeId = reader.r();
				break;
			case "SpID":
				spId = reader.r();
				break;
			case "FieldLockedForEditing":
				fieldLockedForEditing = reader.r();
				break;
			case "FieldResult":
				fieldResult = reader.r();
				break;
			default:
				d.bK(WarningType.UnexpectedContent, WarningSource.WordML, string.Format("Unexpected {0} attribute was encountered on Instruction tag.", reader.s()));
				break;
			}
		}
		// Captured before c(d) adds nodes, as the anchor for inserting the field start ahead of
		// the new content.
		Node lastChild = d.Z3().LastChild;
		c(d);
		if (d.Z3().LastChild is ShapeBase shapeBase)
		{
			shapeBase.V3(898, IN.b(shapeId, spId));
			// The shape id pair is always stored; these two only when MN.t holds.
			if (MN.t(fieldLockedForEditing))
			{
				shapeBase.V3(4120, fieldLockedForEditing);
			}
			if (MN.t(fieldResult))
			{
				shapeBase.V3(909, fieldResult);
			}
			return;
		}
		FieldStart fieldStart = new FieldStart(d.hUCiFd(), new qCF(), FieldType.FieldHyperlink);
		d.i3(d.Z3(), fieldStart, lastChild);
		uUh uUh = new uUh(shapeId, spId, fieldResult, fieldLockedForEditing, string.Empty, false);
		Run run = new Run(d.hUCiFd(), uUh.u());
		d.i3(d.Z3(), run, fieldStart);
		FieldSeparator fieldSeparator = new FieldSeparator(d.hUCiFd(), new qCF(), FieldType.FieldHyperlink);
		d.i3(d.Z3(), fieldSeparator, run);
		FieldEnd fieldEnd = new FieldEnd(d.hUCiFd(), new qCF(), FieldType.FieldHyperlink, isLocked: true);
		d.F3(fieldEnd);
	}
}
