/*
 * Decodes and encodes a leader entity's fields from the bit stream, and afterwards links the
 * leader to its style and annotation. HasExtendedData reads the fields into the CadLeader in a
 * fixed order, and HasExtraData writes them in that same order, so the two must change together.
 * ReadExtraData runs after all objects are loaded and turns code-5 references into a style name,
 * an annotation handle and a text width.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadLeaderHandler : CadEntityHandler2
{
	private CadLeader leader;

	public CadLeaderHandler(CadLeader entity, AcDbObjectType objectType, DimensionData data)
		: base(entity, objectType, data)
	{
		leader = entity;
	}

	protected CadLeader GetLeader()
	{
		return this.leader;
	}

	protected void SetLeader(CadLeader value)
	{
		leader = value;
	}

	public override bool HasExtendedData()
	{
		// The leading bit is read and dropped; when writing, false goes in its place.
		ReadBit();
		leader.AnnotType = ReadShort();
		leader.PathType = ReadShort();
		int count = ReadInt();
		for (int i = 0; i < count; i++)
		{
			Cad3DPoint cad3DPoint = new Cad3DPoint();
			Read3DPointInto(cad3DPoint);
			leader.Coordinates.Add(cad3DPoint);
		}
		// The count comes from the points actually read, so a count of 3 adds three points and
		// sets 3.
		leader.VerticesCount = (short)leader.Coordinates.Count;
		Read3DPointInto(leader.EndPointPrj);
		Read3DPointInto(leader.Extrusion);
		Read3DPointInto(leader.HorizontalDirection);
		Read3DPointInto(leader.OffsetBlock);
		ReadOptionalPoint();
		ReadExtensionData();
		ReadTextWidth();
		// The bit is stored as 1 or 0.
		leader.HookLineFlag = (short)(ReadBit() ? 1 : 0);
		leader.ArrowHeadFlag = (short)(ReadBit() ? 1 : 0);
		ReadTrailingData3();
		ReadFinalFlags();
		return true;
	}

	protected override bool HasExtraData(BitWriter5 output)
	{
		reader.WriteFlag(false);
		reader.WriteSmallInt(leader.AnnotType);
		reader.WriteSmallInt(leader.PathType);
		int count = leader.Coordinates.Count;
		reader.WriteInteger(count);
		foreach (Cad3DPoint coordinate in leader.Coordinates)
		{
			reader.WritePoint3D(coordinate);
		}
		// End point projection, extrusion and block offset are written from the leader, so their
		// read values are round-tripped.
		reader.WritePoint3D(leader.EndPointPrj);
		reader.WritePoint3D(leader.Extrusion);
		reader.WritePoint3D(leader.HorizontalDirection);
		reader.WritePoint3D(leader.OffsetBlock);
		WriteOptionalPoint();
		WriteExtensionData();
		WriteTextWidth();
		CadObjectWriter writer = reader;
		bool flag;
		// Any nonzero hook flag is written as true, but the arrowhead flag is true only when it
		// equals exactly 1.
		if (leader.HookLineFlag != 0)
		{
			flag = true;
		}
		else
		{
			flag = false;
		}
		writer.WriteFlag(flag);
		reader.WriteFlag(leader.ArrowHeadFlag == 1);
		WriteTrailingData3();
		WriteFinalFlags();
		return true;
	}

	public override void ReadExtraData(EntityCollection entities)
	{
		base.ReadExtraData(entities);
		// Later matching references overwrite earlier ones. An MText target also replaces the
		// width read from the stream, and 0 is used when HorizontalWidth is null.
		foreach (HandleEntry item in GetReferences())
		{
			if (item.GetCode() != 5)
			{
				continue;
			}
			DwgObjectReader target = entities.FindByHandle(item.GetHandle());
			if (target is DimensionStyleRecord)
			{
				leader.StyleType = ((DimensionStyleRecord)target).GetDimensionStyle().StyleName;
			}
			else
			{
				if (!(target is MTextEntityHandler) && !(target is CadBlockInsertHandler))
				{
					continue;
				}
				leader.AssociatedAnnotation = target.GetHandle2().ToString();
				if (target is MTextEntityHandler)
				{
					leader.TextWidth = ((MTextEntityHandler)target).GetEntity2().HorizontalWidth ?? 0.0;
				}
			}
		}
	}

	protected void ReadOptionalPoint()
	{
		// The extra point exists only when the encoding label differs from a fixed resource
		// string, and its value is discarded.
		if (GetEncoding().GetLabel() != ResourceStrings2.GetString(-923302609))
		{
			Cad3DPoint point = new Cad3DPoint();
			Read3DPointInto(point);
		}
	}

	protected virtual void ReadExtensionData()
	{
	}

	protected virtual void ReadTrailingData3()
	{
	}

	protected virtual void ReadFinalFlags()
	{
	}

	protected virtual void ReadTextWidth()
	{
		// The first double is skipped; WriteTextWidth puts 0.0 there.
		ReadDoubleField();
		GetLeader().TextWidth = ReadDoubleField();
	}

	internal override string ReadText()
	{
		return ReadLabel();
	}

	internal override void WriteText(string value)
	{
		WriteLabel(value);
	}

	protected void WriteOptionalPoint()
	{
		if (GetEncoding().GetLabel() != ResourceStrings2.GetString(-923302609))
		{
			Cad3DPoint point = new Cad3DPoint();
			reader.WritePoint3D(point);
		}
	}

	protected virtual void WriteExtensionData()
	{
	}

	protected virtual void WriteTrailingData3()
	{
	}

	protected virtual void WriteFinalFlags()
	{
	}

	protected virtual void WriteTextWidth()
	{
		reader.WriteDouble(0.0);
		reader.WriteDouble(GetLeader().TextWidth);
	}

	protected override void OnEntityAssigned(CadEntityBase entity)
	{
		// Keeps the typed field pointing at the same entity as the base when the entity is
		// reassigned.
		leader = (CadLeader)entity;
	}
}
