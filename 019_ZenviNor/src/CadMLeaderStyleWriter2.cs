/*
 * Writes a CadMLeaderStyle as tagged attributes, following the common entity fields that the base
 * writer emits. The method casts the entity, lets the base write its part and adds a subclass
 * marker. It then writes every style property in one fixed sequence: leader lines, landing and
 * dogleg, arrowhead, text, block content, scaling and attachment directions.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadMLeaderStyleWriter2 : EntityWriterBase2
{
	protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
	{
		// The cast comes before the base call, so passing any other entity type throws before
		// anything is written.
		CadMLeaderStyle cadMLeaderStyle = (CadMLeaderStyle)entity;
		base.WriteCommonFields(entity, writer);
		// This marker uses the plain number 100 rather than a CadEntityAttribute member. It must
		// come after the base fields and before the style-specific attributes.
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923318855));
		// The written record follows the order of these calls, so moving a line moves that
		// attribute in the output.
		writer.WriteAttribute(CadEntityAttribute.Cad170, cadMLeaderStyle.ContentType);
		writer.WriteAttribute(CadEntityAttribute.Cad171, cadMLeaderStyle.DrawMLeaderOrderType);
		writer.WriteAttribute(CadEntityAttribute.Cad172, cadMLeaderStyle.DrawLeaderOrderType);
		writer.WriteAttribute(CadEntityAttribute.Cad090, cadMLeaderStyle.MaxLeaderSegmentsPoints);
		// The calls that pass false as a third argument are the angle, gap, length, size, height,
		// spacing, scale, rotation and break-gap values. All other fields use the two-argument
		// overload.
		writer.WriteAttribute(CadEntityAttribute.Cad040, cadMLeaderStyle.FirstSegmentAngleConstraint, false);
		writer.WriteAttribute(CadEntityAttribute.Cad041, cadMLeaderStyle.SecondSegmentAngleConstraint, false);
		writer.WriteAttribute(CadEntityAttribute.Cad173, cadMLeaderStyle.LeaderLineType);
		writer.WriteAttribute(CadEntityAttribute.Cad091, cadMLeaderStyle.LeaderLineColor);
		// This id is written as stored in the style, as are ArrowheadId, MTextStyleId and
		// BlockContentId; nothing here resolves them.
		writer.WriteAttribute(CadEntityAttribute.Cad340, cadMLeaderStyle.LeaderLineTypeId);
		writer.WriteAttribute(CadEntityAttribute.Cad092, cadMLeaderStyle.LeaderLineWeight);
		// Each enable flag is written just before its value, and the value is written whether or
		// not the flag is set. The same holds for EnableDogleg and DoglegLength.
		writer.WriteAttribute(CadEntityAttribute.Cad290, cadMLeaderStyle.EnableLanding);
		writer.WriteAttribute(CadEntityAttribute.Cad042, cadMLeaderStyle.LandingGap, false);
		writer.WriteAttribute(CadEntityAttribute.Cad291, cadMLeaderStyle.EnableDogleg);
		writer.WriteAttribute(CadEntityAttribute.Cad043, cadMLeaderStyle.DoglegLength, false);
		writer.WriteAttribute(CadEntityAttribute.Cad003, cadMLeaderStyle.MleaderStyleDescription);
		writer.WriteAttribute(CadEntityAttribute.Cad341, cadMLeaderStyle.ArrowheadId);
		writer.WriteAttribute(CadEntityAttribute.Cad044, cadMLeaderStyle.ArrowheadSize, false);
		writer.WriteAttribute(CadEntityAttribute.Cad300, cadMLeaderStyle.DefaultMTextContents);
		writer.WriteAttribute(CadEntityAttribute.Cad342, cadMLeaderStyle.MTextStyleId);
		writer.WriteAttribute(CadEntityAttribute.Cad174, cadMLeaderStyle.TextLeftAttachmentType);
		writer.WriteAttribute(CadEntityAttribute.Cad175, cadMLeaderStyle.TextAngleType);
		writer.WriteAttribute(CadEntityAttribute.Cad176, cadMLeaderStyle.TextAlignmentType);
		writer.WriteAttribute(CadEntityAttribute.Cad178, cadMLeaderStyle.TextRightAttachmentType);
		writer.WriteAttribute(CadEntityAttribute.Cad093, cadMLeaderStyle.TextColor);
		writer.WriteAttribute(CadEntityAttribute.Cad045, cadMLeaderStyle.TextHeight, false);
		writer.WriteAttribute(CadEntityAttribute.Cad292, cadMLeaderStyle.EnableFrameText);
		writer.WriteAttribute(CadEntityAttribute.Cad297, cadMLeaderStyle.TextAlignAlwaysLeft);
		writer.WriteAttribute(CadEntityAttribute.Cad046, cadMLeaderStyle.AlignSpace, false);
		writer.WriteAttribute(CadEntityAttribute.Cad343, cadMLeaderStyle.BlockContentId);
		writer.WriteAttribute(CadEntityAttribute.Cad094, cadMLeaderStyle.BlockContentColor);
		// The three block scales are written before EnableBlockContentScale, and the rotation
		// before its enable flag. This is the reverse of the landing and dogleg order above.
		writer.WriteAttribute(CadEntityAttribute.Cad047, cadMLeaderStyle.BlockContentScaleX, false);
		writer.WriteAttribute(CadEntityAttribute.Cad049, cadMLeaderStyle.BlockContentScaleY, false);
		writer.WriteAttribute(CadEntityAttribute.Cad140, cadMLeaderStyle.BlockContentScaleZ, false);
		writer.WriteAttribute(CadEntityAttribute.Cad293, cadMLeaderStyle.EnableBlockContentScale);
		writer.WriteAttribute(CadEntityAttribute.Cad141, cadMLeaderStyle.BlockContentRotation, false);
		writer.WriteAttribute(CadEntityAttribute.Cad294, cadMLeaderStyle.EnableBlockContentRotation);
		writer.WriteAttribute(CadEntityAttribute.Cad177, cadMLeaderStyle.BlockContentConnectionType);
		writer.WriteAttribute(CadEntityAttribute.Cad142, cadMLeaderStyle.Scale, false);
		writer.WriteAttribute(CadEntityAttribute.Cad295, cadMLeaderStyle.OverwritePropertyValue);
		writer.WriteAttribute(CadEntityAttribute.Cad296, cadMLeaderStyle.IsAnnotative);
		writer.WriteAttribute(CadEntityAttribute.Cad143, cadMLeaderStyle.BreakGapSize, false);
		writer.WriteAttribute(CadEntityAttribute.Cad271, cadMLeaderStyle.TextAttachmentDirection);
		writer.WriteAttribute(CadEntityAttribute.Cad272, cadMLeaderStyle.BottomTextAttachmentDirection);
		writer.WriteAttribute(CadEntityAttribute.Cad273, cadMLeaderStyle.TopTextAttachmentDirection);
	}
}
