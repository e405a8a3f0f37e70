/*
 * Turns a vertex list into CAD nodes: a polyline header, one vertex per point and a closing
 * SEQEND, each labelled with the layer name. GetLayers builds them only when the owner supplies a
 * colour with non-zero alpha. It picks 3D or 2D types by whether any vertex has a non-zero Z.
 * SetOrigin picks the layer name by finding or adding a matching record in the given dictionary.
 */
using System;
using System.Collections.Generic;

using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
[Label]
internal sealed class PolylineExporter : RecordHandlerBase2
{
	private Point3D[] vertices;

	private string layerName;

	public Point3D[] GetVertices()
	{
		return vertices;
	}

	public void SetVertices(Point3D[] value)
	{
		vertices = value;
	}

	public string GetLayerName()
	{
		return layerName;
	}

	public void SetLayerName(string value)
	{
		layerName = value;
	}

	public override List<INodeBase> GetLayers()
	{
		PolylineEntry polyline = default(PolylineEntry);
		List<INodeBase> list = new List<INodeBase>();
		int i = 0;
		ArgbColor color = null;
		// The first colour source wins when its alpha is non-zero, and the second is tried only
		// otherwise. With neither, the method returns an empty list.
		if (GetOwner().cqzi() != null && GetOwner().cqzi().xmd()
			.GetAlpha() != 0)
		{
			color = GetOwner().cqzi().xmd();
		}
		else if (GetOwner().cqzk() != null && GetOwner().cqzk().avlh()
			.GetAlpha() != 0)
		{
			color = GetOwner().cqzk().avlh();
		}
		if (color != null)
		{
			polyline = CreatePolyline();
			list.Add(polyline);
			// Index text numbers the nodes in order. For three vertices the header gets 0, the
			// vertices 1 to 3 and the seqend 4, five nodes in all, which matches GetVersion's
			// Length + 2.
			SetIndexText(polyline, 0);
			SetLabel(polyline, GetOwner());
			polyline.GetVerticesFollowFlag().SetValue(1);
			PaletteIndex paletteIndex = ToColor(color);
			polyline.SetIndex(paletteIndex.GetIndex());
			if (GetOwner().cqzi() != null)
			{
				polyline.dajw.SetValue(GetOwner().cqzi().xmb());
				polyline.dajs.SetValue(GetOwner().cqzi().xmb());
			}
			while (i < GetVertices().Length)
			{
				Point3D point = GetVertices()[i];
				CadVertex vertex = CreateVertex(point, paletteIndex, i);
				list.Add(vertex);
				i++;
			}
			SeqendEntity seqend = new SeqendEntity();
			SetIndexText(seqend, GetVertices().Length + 1);
			SetLabel(seqend, GetOwner());
			list.Add(seqend);
		}
		foreach (INodeBase item in list)
		{
			item.SetLabel(GetLayerName());
		}
		return list;
	}

	private PolylineEntry CreatePolyline()
	{
		PolylineEntry result;
		if (HasElevation())
		{
			CadPolylineAltHandler handler = new CadPolylineAltHandler();
			result = handler;
			handler.SetPolylineFlags(PolylineFlag.Polyline3D);
		}
		else
		{
			CadPolylineEntity entity = new CadPolylineEntity();
			result = entity;
			if (!string.IsNullOrEmpty(GetLayerName()))
			{
				entity.SetLabel(GetLayerName());
			}
		}
		return result;
	}

	private CadVertex CreateVertex(Point3D point, PaletteIndex paletteIndex, int index)
	{
		bool flag = HasElevation();
		// The vertex type uses the same elevation test as the header, so for an unchanged vertex
		// array the header and vertices are both 3D or both 2D.
		CadVertex vertex = ((!flag) ? ((CadVertex)new CadLorriVanntity4()) : ((CadVertex)new CadLorriVanntity()));
		SetIndexText(vertex, index + 1);
		SetLabel(vertex, GetOwner());
		vertex.SetIndex(paletteIndex.GetIndex());
		vertex.GetFill().SetX(point.GetX());
		vertex.Position.SetY(point.GetY());
		if (flag)
		{
			vertex.Position.SetZ(point.GetZ());
		}
		return vertex;
	}

	private bool HasElevation()
	{
		Point3D[] array = GetVertices();
		foreach (Point3D point in array)
		{
			// Z values within 0.0001 of zero count as flat; an empty array gives false.
			if (System.Math.Abs(point.GetZ()) > 0.0001)
			{
				return true;
			}
		}
		return false;
	}

	public override int GetVersion()
	{
		return GetVertices().Length + 2;
	}

	public override void SetOrigin(NamedValueDictionary dictionary)
	{
		float[] array = (GetOwner().cqzi() != null) ? GetOwner().cqzi().xmf() : null;
		// Without a non-zero first value, the default name from StringDefaults is used and the
		// dictionary is left untouched.
		if (array == null || array.Length == 0 || (array.Length != 0 && array[0] == 0f))
		{
			SetLayerName(StringDefaults.bvqa());
			return;
		}
		bool flag = false;
		foreach (System.Collections.DictionaryEntry item in dictionary)
		{
			CadEntityRecord2 entry = (CadEntityRecord2)item.Value;
			if (entry.GetAttributes().Count != array.Length)
			{
				continue;
			}
			flag = true;
			int i;
			for (i = 0; i < array.Length; i++)
			{
				// Stored values are the source values with every odd-indexed one negated, so
				// source {5, 2} matches a record holding {5, -2} exactly.
				if (array[i] != entry.GetAttributes()[i].GetValue52() * ((i % 2 == 0) ? 1.0 : (-1.0)))
				{
					flag = false;
					break;
				}
			}
			if (flag)
			{
				SetLayerName(entry.GetTypeName());
				break;
			}
		}
		if (flag)
		{
			return;
		}
		// A new record is named after the current entry count, so a dictionary of 3 entries yields
		// "3".
		string text = dictionary.Count.ToString();
		CadEntityRecord2 record = new CadEntityRecord2();
		record.SetTypeName(text);
		record.SetFlags((short)array.Length);
		record.SetColorIndex(65);
		double num = 0.0;
		for (int j = 0; j < array.Length; j++)
		{
			CadDoubleProperty property = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad049);
			property.SetValue((double)array[j] * ((j % 2 == 0) ? 1.0 : (-1.0)));
			num += property.GetValue52();
			record.GetAttributes().Add(property);
		}
		// Thickness is the sum of the stored values: {5, 2} is stored as {5, -2}, which gives 3.
		record.SetThickness(num);
		dictionary.AddEntry(text, record);
		SetLayerName(text);
	}
}
