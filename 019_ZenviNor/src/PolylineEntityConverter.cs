/*
 * Turns the stored vertex array into CAD entities using the colour and widths of the layer style.
 * In the planar context with all Z values near zero it emits a single lightweight polyline.
 * Otherwise it emits a polyline header, one vertex per entry and a closing sequence end, with
 * handle offsets that match the count from GetEntityCount. SetLineTypes matches the dash pattern
 * of the left style against the line type table, adding an entry when no match is found, and
 * stores the chosen name as the caption. GetEntities then writes that caption onto every entity it
 * returns, so SetLineTypes needs to run first.
 */
using System.Collections;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class PolylineEntityConverter : CadRecordBase, IMarkupSet, ICadDocument
{
	private Vector3D2[] entries;

	private string caption;

	[System.Runtime.CompilerServices.SpecialName]
	public Vector3D2[] GetEntries()
	{
		return this.entries;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetEntries(Vector3D2[] value)
	{
		this.entries = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetCaption()
	{
		return this.caption;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetCaption(string value)
	{
		this.caption = value;
	}

	public override List<CadEntityBase> GetEntities(EntityContext context)
	{
		List<CadEntityBase> list = new List<CadEntityBase>();
		// The left style's colour is used when that style exists and its alpha is non-zero;
		// failing that, the right style's colour under the same test; otherwise null.
		ArgbColor3 color = ((GetLayerStyle().GetLeft() == null || GetLayerStyle().GetLeft().cyis().Alpha() == 0) ? ((GetLayerStyle().GetRight() != null && GetLayerStyle().GetRight().btzi().Alpha() != 0) ? GetLayerStyle().GetRight().btzi() : null) : GetLayerStyle().GetLeft().cyis());
		// With no usable colour, no entities are built and the list returned is empty.
		if (color != null)
		{
			// This early return skips the caption loop below, because CreateLwPolyline sets the
			// line type name itself.
			if (context == EntityContext.Planar && !this.Is3D())
			{
				CadLwPolyline cadLwPolyline = CreateLwPolyline(color);
				list.Add(cadLwPolyline);
				return list;
			}
			CadPolylineBase cadPolylineBase = this.CreatePolyline();
			list.Add(cadPolylineBase);
			// Offsets run 0 for the header, i + 1 for each vertex and Length + 1 for the sequence
			// end, so three entries use offsets 0 to 4, which is five entities.
			ApplyHandleOffset(cadPolylineBase, 0);
			ApplyLayer(cadPolylineBase, GetLayerStyle());
			cadPolylineBase.VerticesFollowFlag = 1;
			PaletteColor2 paletteColor = ToRgbColor(color);
			cadPolylineBase.ColorId = paletteColor.GetIndex();
			// Start and end width both come from the same left-style value, giving a
			// constant-width polyline.
			if (GetLayerStyle().GetLeft() != null)
			{
				cadPolylineBase.StartWidth = GetLayerStyle().GetLeft().cyiq();
				cadPolylineBase.EndWidth = GetLayerStyle().GetLeft().cyiq();
			}
			for (int i = 0; i < this.GetEntries().Length; i++)
			{
				Vector3D2 vertex = this.GetEntries()[i];
				CadVertexBase item = this.CreateVertex(vertex, paletteColor, i);
				list.Add(item);
			}
			CadSeqend cadSeqend = new CadSeqend();
			ApplyHandleOffset(cadSeqend, this.GetEntries().Length + 1);
			ApplyLayer(cadSeqend, GetLayerStyle());
			list.Add(cadSeqend);
		}
		// Overwrites the line type name on the header, the vertices and the sequence end alike
		// with the current caption.
		foreach (CadEntityBase entity in list)
		{
			entity.LineTypeName = GetCaption();
		}
		return list;
	}

	/// <summary>
	/// A 3D header gets the POLY_3D flag; a 2D header takes the caption only when it is non-empty.
	/// </summary>
	private CadPolylineBase CreatePolyline()
	{
		CadPolylineBase cadPolylineBase;
		if (this.Is3D())
		{
			cadPolylineBase = new CadPolyline3D();
			cadPolylineBase.Flag = CadPolylineFlag.POLY_3D;
		}
		else
		{
			cadPolylineBase = new CadPolyline();
			if (!string.IsNullOrEmpty(GetCaption()))
			{
				cadPolylineBase.LineTypeName = GetCaption();
			}
		}
		return cadPolylineBase;
	}

	private CadLwPolyline CreateLwPolyline(ArgbColor3 color)
	{
		CadLwPolyline cadLwPolyline = new CadLwPolyline();
		if (!string.IsNullOrEmpty(GetCaption()))
		{
			cadLwPolyline.LineTypeName = GetCaption();
		}
		ApplyHandleOffset(cadLwPolyline, 0);
		ApplyLayer(cadLwPolyline, GetLayerStyle());
		PaletteColor2 paletteColor = ToRgbColor(color);
		cadLwPolyline.ColorId = paletteColor.GetIndex();
		if (GetLayerStyle().GetLeft() != null)
		{
			cadLwPolyline.ConstantWidth = GetLayerStyle().GetLeft().cyiq();
		}
		for (int i = 0; i < this.GetEntries().Length; i++)
		{
			cadLwPolyline.Coordinates.Add(new Cad2DPoint(this.GetEntries()[i].GetX(), this.GetEntries()[i].GetY()));
		}
		// PointCount is set from the coordinate list so the two agree.
		cadLwPolyline.PointCount = cadLwPolyline.Coordinates.Count;
		return cadLwPolyline;
	}

	private CadVertexBase CreateVertex(Vector3D2 point, PaletteColor2 color, int index)
	{
		bool is3D = this.Is3D();
		// The 3D choice is made once per call, and only 3D vertices receive a Z coordinate.
		CadVertexBase cadVertexBase = (is3D ? ((CadVertexBase)new Cad3DVertex()) : ((CadVertexBase)new Cad2DVertex()));
		ApplyHandleOffset(cadVertexBase, index + 1);
		ApplyLayer(cadVertexBase, GetLayerStyle());
		cadVertexBase.ColorId = color.GetIndex();
		cadVertexBase.LocationPoint.X = point.GetX();
		cadVertexBase.LocationPoint.Y = point.GetY();
		if (is3D)
		{
			cadVertexBase.LocationPoint.Z = point.GetZ();
		}
		return cadVertexBase;
	}

	/// <summary>
	/// Any entry with |Z| above 0.0001 makes the whole polyline 3D, so Z = 0.00005 still counts as
	/// planar. An empty array counts as planar.
	/// </summary>
	private bool Is3D()
	{
		Vector3D2[] points = this.GetEntries();
		for (int i = 0; i < points.Length; i++)
		{
			if (System.Math.Abs(points[i].GetZ()) > 0.0001)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// One header, one vertex per entry and one sequence end, matching the non-planar path in
	/// GetEntities.
	/// </summary>
	public override int GetEntityCount()
	{
		return this.GetEntries().Length + 2;
	}

	public override void SetLineTypes(CadLineTypesDictionary lineTypes)
	{
		// A missing left style gives null here, which is treated the same as having no dashes.
		float[] dashes = GetLayerStyle().GetLeft()?.cyiu();
		// With no pattern, or with a first length of zero, the caption is a fixed resource string
		// and the table is left unchanged.
		if (dashes == null || dashes.Length == 0 || (dashes.Length != 0 && dashes[0] == 0f))
		{
			this.SetCaption(ResourceStrings2.GetString(-923316879));
			return;
		}
		CadLineTypeTableObject cadLineTypeTableObject;
		bool matched = false;
		// An entry matches only when it has the same number of lengths and each stored value, with
		// its sign flipped at odd positions, equals the dash, so dashes {5, 2} match stored {5,
		// -2}. The first match wins.
		foreach (DictionaryEntry entry in lineTypes)
		{
			CadLineTypeTableObject existing = (CadLineTypeTableObject)entry.Value;
			if (existing.DashDotLength.Count != dashes.Length)
			{
				continue;
			}
			matched = true;
			for (int j = 0; j < dashes.Length; j++)
			{
				if (dashes[j] != existing.DashDotLength[j] * ((j % 2 != 0) ? (-1) : 1))
				{
					matched = false;
					break;
				}
			}
			if (matched)
			{
				this.SetCaption(existing.Name);
				break;
			}
		}
		if (matched)
		{
			return;
		}
		// A new entry is named after the current table size, so a table with 3 entries gets the
		// key "3".
		string text = lineTypes.Count.ToString();
		cadLineTypeTableObject = new CadLineTypeTableObject();
		cadLineTypeTableObject.Name = text;
		cadLineTypeTableObject.NumberOfLinetypeElements = (short)dashes.Length;
		cadLineTypeTableObject.AlignmentCode = 65;
		double patternLength = 0.0;
		for (int i = 0; i < dashes.Length; i++)
		{
			double length;
			// Odd positions become negative, so dashes {5, 2, 1, 2} are stored as 5, -2, 1, -2 and
			// give a pattern length of 10.
			patternLength += System.Math.Abs(length = (double)dashes[i] * (double)((i % 2 != 0) ? (-1) : 1));
			cadLineTypeTableObject.DashDotLength.Add(length);
		}
		// The pattern length is the sum of the absolute dash lengths.
		cadLineTypeTableObject.PatternLength = patternLength;
		lineTypes.Add(text, cadLineTypeTableObject);
		this.SetCaption(text);
	}
}
