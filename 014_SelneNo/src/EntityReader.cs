/*
 * Parses a run of tagged values into boundary data. ReadEntities takes the flags tag, then either
 * reads a vertex list through ReadPolyline when flag bit 2 is set, or reads an edge-count tag
 * followed by that many typed edges through ReadEdges. Each branch appends one container to the
 * item list, which ReadEntities replaces with a fresh list on every call, so the helpers must run
 * only after it. After that, an optional Cad097 value and any Cad330 strings are collected. Each
 * reader pulls tags one at a time from the IPageContainer and returns the first tag it did not
 * consume, so the caller continues from there.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed class EntityReader : IListStore
{
	private List<EntityBlockList> unusedPlaceholder;

	/// <summary>
	/// The constructor leaves this null; ReadEntities or SetItems sets it before anything is added.
	/// </summary>
	private List<ObjectListContainer> items;

	/// <summary>
	/// Cad097 value behind GetCount/SetCount. ReadEntities fills it, or ReadEdges does during a
	/// spline edge when a positive Cad097 is not followed by Cad011.
	/// </summary>
	private CadInt32EntityProperty handleCounter;

	/// <summary>
	/// Strings from consecutive Cad330 tags; ReadEntities appends to it without clearing earlier
	/// entries.
	/// </summary>
	private List<string> names;

	/// <summary>
	/// Cad093 value behind GetCounter/SetCounter; the readers in this class do not write it.
	/// </summary>
	private CadInt32EntityProperty countCounter;

	private List<CadObjectBase> styles;

	/// <summary>
	/// Cad092 flags behind GetCapacity/SetCapacity; ReadEntities stores the incoming tag here and
	/// tests the bit with value 2.
	/// </summary>
	private CadInt32EntityProperty flagsCounter;

	public EntityReader()
	{
		flagsCounter = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad092);
		styles = new List<CadObjectBase>();
		countCounter = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad093);
		handleCounter = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad097);
		names = new List<string>();
	}

	public List<CadObjectBase> GetStyles()
	{
		return styles;
	}

	public void SetStyles(List<CadObjectBase> value)
	{
		styles = value;
	}

	public List<ObjectListContainer> GetItems()
	{
		return items;
	}

	public void SetItems(List<ObjectListContainer> value)
	{
		items = value;
	}

	public int GetCount()
	{
		return handleCounter.GetValue52();
	}

	public void SetCount(int value)
	{
		List<string> c = names;
		int b;
		// Stores the value and also sets the names capacity to it; List.Capacity throws
		// ArgumentOutOfRangeException below the current Count, e.g. SetCount(1) while three names
		// are held.
		handleCounter.SetValue(b = value);
		c.Capacity = b;
	}

	public List<string> GetNames()
	{
		return names;
	}

	public void SetNames(List<string> value)
	{
		names = value;
	}

	public int GetCounter()
	{
		return countCounter.GetValue52();
	}

	public void SetCounter(int value)
	{
		countCounter.SetValue(value);
	}

	public int GetCapacity()
	{
		return flagsCounter.GetValue52();
	}

	public void SetCapacity(int value)
	{
		flagsCounter.SetValue(value);
	}

	internal CadEntityValue ReadEntities(IPageContainer drawingTagReader, CadEntityValue tag)
	{
		// The incoming tag is the flags tag itself, e.g. 2 or 3 selects the polyline branch and 0
		// or 1 the edge branch.
		flagsCounter.SetValue(tag.AsInt());
		int boundaryFlags = flagsCounter.GetValue52();
		// A fresh list per call, so items from an earlier read are dropped.
		SetItems(new List<ObjectListContainer>());
		if ((boundaryFlags & 2) == 2)
		{
			tag = ReadPolyline(drawingTagReader);
		}
		else
		{
			// In the edge branch the next tag holds the edge count passed to ReadEdges.
			tag = drawingTagReader.GetHeader();
			tag = ReadEdges(tag.AsInt(), drawingTagReader);
		}
		// A spline edge may already have consumed a Cad097 tag, in which case this check sees the
		// tag that followed it.
		if (tag.GetEntityAttribute() == CadEntityAttribute.Cad097)
		{
			handleCounter.SetValue(tag.AsInt());
			tag = drawingTagReader.GetHeader();
		}
		// The first tag with another code ends the loop and is returned unconsumed.
		while (tag.GetEntityAttribute() == CadEntityAttribute.Cad330)
		{
			names.Add(tag.AsString());
			tag = drawingTagReader.GetHeader();
		}
		return tag;
	}

	private CadEntityValue ReadEdges(int count, IPageContainer drawingTagReader)
	{
		// Its capacity property records the expected edge count; the two lists receive each edge's
		// type entry and the edge object.
		EntityBlockList leaderRoot = new EntityBlockList();
		leaderRoot.SetCapacity(count);
		CadEntityValue tag = drawingTagReader.GetHeader();
		// The loop ends once count edge objects are held; with zero or less, only the first tag is
		// read and returned.
		while (leaderRoot.GetItems().Count < count)
		{
			// Each edge must start with a Cad072 type tag; anything else throws, including a stray
			// tag left by the previous edge.
			if (tag.GetEntityAttribute() != CadEntityAttribute.Cad072)
			{
				throw new Exception(StringTable.GetString(1522672692));
			}
			// The type is recorded in GetItems2 before the switch, so an unknown type that throws
			// still leaves its entry there.
			short edgeType = tag.AsShort();
			CadShortEntry code72 = new CadShortEntry(CadEntityAttribute.Cad072);
			code72.SetValue(edgeType);
			leaderRoot.GetItems2().Add(code72);
			tag = drawingTagReader.GetHeader();
			// tag is now the first tag after the type. Each case reads its optional codes in a
			// fixed order and consumes only those that match, so an out-of-order code is left for
			// the next edge's Cad072 check.
			switch ((HatchEdgeType)edgeType)
			{
				case HatchEdgeType.Line:
				{
					CadLine cb2 = new CadLine();
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad010)
					{
						cb2.GetStartPoint().SetX(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad020)
					{
						cb2.GetStartPoint().SetY(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad011)
					{
						cb2.GetEndPoint().SetX(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad021)
					{
						cb2.GetEndPoint().SetY(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					leaderRoot.GetItems().Add(cb2);
					break;
				}
				case HatchEdgeType.CircularArc:
				{
					CadArc cb = new CadArc();
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad010)
					{
						cb.GetStart().SetX(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad020)
					{
						cb.GetStart().SetY(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad040)
					{
						cb.SetWidth(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad050)
					{
						cb.SetStartAngle(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad051)
					{
						cb.SetEndAngle(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad073)
					{
						cb.SetVisibility(tag.AsShort());
						tag = drawingTagReader.GetHeader();
					}
					leaderRoot.GetItems().Add(cb);
					break;
				}
				case HatchEdgeType.EllipticArc:
				{
					CadEllipse cb3 = new CadEllipse();
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad010)
					{
						cb3.GetStart().SetX(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad020)
					{
						cb3.GetStart().SetY(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad011)
					{
						cb3.GetFill2().SetX(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad021)
					{
						cb3.GetFill2().SetY(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad040)
					{
						cb3.SetWidth2(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad050)
					{
						cb3.SetStartAngle(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad051)
					{
						cb3.SetEndAngle(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad073)
					{
						short value = tag.AsShort();
						cb3.GetFlags().Assign(tag);
						// A nonzero Cad073 mirrors both angles, e.g. start 30 and end 90 become
						// 330 and 270; this depends on Cad050/Cad051 having been read before
						// Cad073.
						if (value != 0)
						{
							cb3.SetStartAngle(360.0 - cb3.GetStartAngle());
							cb3.SetEndAngle(360.0 - cb3.GetEndAngle());
						}
						tag = drawingTagReader.GetHeader();
					}
					leaderRoot.GetItems().Add(cb3);
					break;
				}
				case HatchEdgeType.Spline:
				{
					SplineEntity cb = new SplineEntity();
					// Header codes are read in the order Cad094, Cad073, Cad074, Cad095, Cad096;
					// Cad095 sets the number of length tags and Cad096 the maximum number of
					// points that follow.
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad094)
					{
						cb.SetRepeatCount(tag.AsInt());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad073)
					{
						cb.SetEndCap(tag.AsShort());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad074)
					{
						cb.SetStartCap(tag.AsShort());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad095)
					{
						cb.SetJoinStyle(tag.AsShort());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad096)
					{
						cb.SetCapStyle(tag.AsShort());
						tag = drawingTagReader.GetHeader();
					}
					// Reads exactly JoinStyle tags; a tag without code Cad040 is still consumed
					// but not added to the lengths.
					for (int j = 0; j < cb.GetJoinStyle(); j++)
					{
						if (tag.GetEntityAttribute() == CadEntityAttribute.Cad040)
						{
							cb.GetDashLengths().Add(tag.AsDouble());
						}
						tag = drawingTagReader.GetHeader();
					}
					// Reads at most CapStyle points, each from optional Cad010/Cad020 codes plus
					// an optional Cad042 weight, and stops early at the next edge's Cad072 or at a
					// Cad097.
					while (tag.GetEntityAttribute() != CadEntityAttribute.Cad072 && tag.GetEntityAttribute() != CadEntityAttribute.Cad097 && cb.GetDashPoints().Count < cb.GetCapStyle())
					{
						CadPoint vertex = new CadPoint();
						if (tag.GetEntityAttribute() == CadEntityAttribute.Cad010)
						{
							vertex.SetX(tag.AsDouble());
							tag = drawingTagReader.GetHeader();
						}
						if (tag.GetEntityAttribute() == CadEntityAttribute.Cad020)
						{
							vertex.SetY(tag.AsDouble());
							tag = drawingTagReader.GetHeader();
						}
						cb.GetDashPoints().Add(vertex);
						if (tag.GetEntityAttribute() == CadEntityAttribute.Cad042)
						{
							cb.GetWeights().Add(tag.AsDouble());
							tag = drawingTagReader.GetHeader();
						}
					}
					// A Cad072 here starts the next edge, so this spline has no further fields.
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad072)
					{
						leaderRoot.GetItems().Add(cb);
						break;
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad097)
					{
						int collectionCount = tag.AsInt();
						tag = drawingTagReader.GetHeader();
						// A positive value followed by Cad011 is this spline's point count; a
						// positive value followed by anything else goes to handleCounter as the
						// outer Cad097 value; zero or less is stored as the point count. In every
						// case the Cad097 tag has been consumed.
						if (collectionCount > 0)
						{
							if (tag.GetEntityAttribute() == CadEntityAttribute.Cad011)
							{
								cb.SetStyle((short)collectionCount);
							}
							else
							{
								handleCounter.Assign(collectionCount);
							}
						}
						else
						{
							cb.SetStyle((short)collectionCount);
						}
					}
					// Reads GetStyle points from optional Cad011/Cad021 pairs, e.g. a Cad097 of 3
					// followed by Cad011 adds three points.
					for (int i = 0; i < cb.GetStyle(); i++)
					{
						CadPoint breakPt = new CadPoint();
						if (tag.GetEntityAttribute() == CadEntityAttribute.Cad011)
						{
							breakPt.SetX(tag.AsDouble());
							tag = drawingTagReader.GetHeader();
						}
						if (tag.GetEntityAttribute() == CadEntityAttribute.Cad021)
						{
							breakPt.SetY(tag.AsDouble());
							tag = drawingTagReader.GetHeader();
						}
						cb.GetPoints().Add(breakPt);
					}
					// With no points, the Cad012/Cad022 and Cad013/Cad023 pairs are not read.
					if (cb.GetStyle() == 0)
					{
						leaderRoot.GetItems().Add(cb);
						break;
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad012)
					{
						cb.GetExtent().SetX(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad022)
					{
						cb.GetExtent().SetY(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad013)
					{
						cb.GetOrigin().SetX(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					if (tag.GetEntityAttribute() == CadEntityAttribute.Cad023)
					{
						cb.GetOrigin().SetY(tag.AsDouble());
						tag = drawingTagReader.GetHeader();
					}
					leaderRoot.GetItems().Add(cb);
					break;
				}
				default:
					// Edge type values outside the four handled cases abort the read.
					throw new ArgumentOutOfRangeException();
			}
		}
		// Added only after all count edges are read; an exception leaves items without this
		// container.
		GetItems().Add(leaderRoot);
		return tag;
	}

	private CadEntityValue ReadPolyline(IPageContainer drawingTagReader)
	{
		// Its hidden flag controls whether each vertex reads a bulge tag.
		GrowableBuffer tableCellContent = new GrowableBuffer();
		CadEntityValue tag = drawingTagReader.GetHeader();
		bool found = true;
		// Handles Cad072, Cad073 and Cad093 in any order and stops at the first other code, which
		// is returned.
		while (found)
		{
			switch (tag.GetEntityAttribute())
			{
				case CadEntityAttribute.Cad072:
					// A nonzero value makes later vertices read a bulge, so it must come before
					// Cad093 to affect them.
					if (tag.AsShort() != 0)
					{
						tableCellContent.SetHidden(true);
					}
					tag = drawingTagReader.GetHeader();
					break;
				case CadEntityAttribute.Cad073:
					if (tag.AsShort() != 0)
					{
						tableCellContent.SetLocked(true);
					}
					tag = drawingTagReader.GetHeader();
					break;
				case CadEntityAttribute.Cad093:
				{
					tableCellContent.SetCapacity(tag.AsInt());
					// Each vertex reads a fixed number of tags, two or three with bulges, whatever
					// their codes; e.g. capacity 2 with bulges consumes six tags, and a mismatched
					// code leaves that coordinate or bulge at 0.0.
					for (int j = 0; j < tableCellContent.GetCapacity(); j++)
					{
						double x = 0.0;
						double y = 0.0;
						double bulge = 0.0;
						tag = drawingTagReader.GetHeader();
						if (tag.GetEntityAttribute() == CadEntityAttribute.Cad010)
						{
							x = tag.AsDouble();
						}
						tag = drawingTagReader.GetHeader();
						if (tag.GetEntityAttribute() == CadEntityAttribute.Cad020)
						{
							y = tag.AsDouble();
						}
						CadLorriVanntity point3 = new CadLorriVanntity();
						point3.GetFill().SetX(x);
						point3.GetFill().SetY(y);
						if (tableCellContent.IsHidden())
						{
							tag = drawingTagReader.GetHeader();
							if (tag.GetEntityAttribute() == CadEntityAttribute.Cad042)
							{
								bulge = tag.AsDouble();
							}
							point3.GetBulge().SetValue(bulge);
						}
						tableCellContent.GetItems().Add(point3);
					}
					// Fetches the tag after the last vertex so the switch can examine it.
					tag = drawingTagReader.GetHeader();
					break;
				}
				default:
					found = false;
					break;
			}
		}
		// The polyline branch adds this single container.
		GetItems().Add(tableCellContent);
		return tag;
	}
}
