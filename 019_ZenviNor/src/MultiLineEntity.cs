/*
 * Writes a multiline entity. HasExtraData emits the scale, justification, start point, extrusion,
 * open/closed value, counts and then every vector block with its per-element parameters.
 * CollectReferences adds the style handle as a code-5 reference, but only when that handle
 * resolves in the item collection.
 */
using System;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class MultiLineEntity : EntityHandlerBase
{
	private readonly CadMultiLine multiLine;

	public MultiLineEntity(BitWriter5 writer, CadMultiLine entity, DimensionData data)
		: base(writer, entity, AcDbObjectType.MLINE, data)
	{
		multiLine = entity;
	}

	protected override bool HasExtraData()
	{
		WriteDouble(multiLine.Scale);
		WriteByte((byte)multiLine.Justification);
		WritePoint3D(multiLine.StartPoint);
		WritePoint3D(multiLine.ExtrusionDirection);
		WriteSmallInt(multiLine.OpenClosed);
		WriteByte((byte)multiLine.NumberOfStyleElements);
		WriteSmallInt(multiLine.NumberOfVertices);
		var vectorBlocks = multiLine.VectorBlocks;
		foreach (CadMultiLineVectorBlock vectorBlock in vectorBlocks)
		{
			WritePoint3D(vectorBlock.Vertex);
			WritePoint3D(vectorBlock.SegmentDirection);
			WritePoint3D(vectorBlock.MilterVector);
			// Both indexes run across all style elements of one block, because the parameters sit
			// in flat arrays. With counts 2 and 1, element 0 writes parameters 0–1 and element 1
			// writes parameter 2.
			int elementIndex = 0;
			int areaIndex = 0;
			// The count arrays must hold at least NumberOfStyleElements entries, and the parameter
			// arrays must hold at least the sum of those counts.
			for (int j = 0; j < multiLine.NumberOfStyleElements; j++)
			{
				short limit = vectorBlock.ElementParametersCount[j];
				WriteSmallInt(limit);
				limit += (short)elementIndex;
				while (elementIndex < limit)
				{
					WriteDouble(vectorBlock.ElementParameters[elementIndex]);
					elementIndex++;
				}
				limit = vectorBlock.AreaParametersCount[j];
				WriteSmallInt(limit);
				limit += (short)areaIndex;
				while (areaIndex < limit)
				{
					WriteDouble(vectorBlock.AreaParameters[areaIndex]);
					areaIndex++;
				}
			}
		}
		return true;
	}

	public override void CollectReferences(ItemCollection12 items)
	{
		base.CollectReferences(items);
		if (!string.IsNullOrEmpty(multiLine.StyleHandle))
		{
			// StyleHandle is parsed as hex, so a non-hex string throws FormatException.
			int handle = Convert.ToInt32(multiLine.StyleHandle, 16);
			if (items.Find(handle) != null)
			{
				HandleEntry item = new HandleEntry();
				item.SetCode(5);
				item.SetIndex(CountSignificantBytes(handle));
				item.SetHandle(handle);
				handleReferences.Add(item);
			}
		}
	}

	public override void WriteString(string text)
	{
		WriteStringField(text);
	}
}
