/*
 * Holds a position, scale and label and turns them into at most one CAD circle. The centre comes
 * from the position and the radius from the scale. The colour comes from the layer style's stroke,
 * else its fill, whichever is present with non-zero alpha.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CircleEntityProvider : CadRecordBase, IGeometryItem, ICadDocument
{
	private Vector3D2 position;

	private double scale;

	private string label;

	public Vector3D2 GetPosition()
	{
		return position;
	}

	public void SetPosition(Vector3D2 A_0)
	{
		position = A_0;
	}

	public double GetScale()
	{
		return scale;
	}

	public void SetScale(double A_0)
	{
		scale = A_0;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string A_0)
	{
		label = A_0;
	}

	public override List<CadEntityBase> GetEntities(EntityContext A_0)
	{
		ArgbColor3 color = null;
		// Stroke wins over fill. If neither has a visible colour, no circle is built and an empty
		// list is returned.
		if (GetLayerStyle().GetStroke() != null && GetLayerStyle().GetStroke().GetColor().Alpha() != 0)
		{
			color = GetLayerStyle().GetStroke().GetColor();
		}
		else if (GetLayerStyle().GetFill() != null && GetLayerStyle().GetFill().GetColor().Alpha() != 0)
		{
			color = GetLayerStyle().GetFill().GetColor();
		}
		if (color != null)
		{
			CadCircle cadCircle = new CadCircle
			{
				ColorId = ToRgbColor(color).ToColorId(),
				CenterPoint = new Cad3DPoint(GetPosition().GetX(), GetPosition().GetY(), GetPosition().GetZ()),
				Radius = GetScale()
			};
			if (GetLayerStyle().GetStroke() != null)
			{
				// The stroke width is truncated to a short for the line weight, so 2.9 becomes 2.
				cadCircle.LineWeight = (short)GetLayerStyle().GetStroke().GetWidth();
			}
			ApplyHandleOffset(cadCircle, 0);
			ApplyLayer(cadCircle, GetLayerStyle());
			return new List<CadEntityBase>(1) { cadCircle };
		}
		return new List<CadEntityBase>();
	}

	public override int GetEntityCount()
	{
		return 1;
	}
}
