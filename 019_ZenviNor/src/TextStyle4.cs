/// <summary>
/// Holds text style settings behind getter and setter pairs and keeps a summary string built from
/// some of them. The setters for position, enabled flag, angle, width, direction, rows and columns
/// each store a string under a fixed key from 1 to 7 and rebuild the summary. The other setters
/// only store their value. The constructor sets location to a new point and opacity to 1.
/// </summary>
internal sealed class TextStyle4
{
	private System.Nullable<int> parentId;

	private ZenviNor.Primitives.Point3D position;

	/// <summary>
	/// Maps each summary key from 1 to 7 to the latest string for that setting; a key exists only
	/// once its setter has run.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, string> summaryParts = new System.Collections.Generic.Dictionary<int, string>();

	private string summary = string.Empty;

	private string title = ResourceStrings2.GetString(-923332216);

	private bool isEnabled;

	private ZenviNor.Primitives.Point3D location;

	private float width;

	private ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint direction;

	private int rows;

	private int columns;

	private float angle;

	private System.Collections.Generic.List<RenderSettings12> segments;

	private double spacing;

	private double tolerance;

	private float rotation;

	private ZenviNor.FileFormats.Cad.CadConsts.CadAttachmentPoint attachment;

	private ZenviNor.FileFormats.Cad.CadConsts.CadFillSetting fillMode;

	private short weight;

	private float opacity;

	private bool isBold;

	private ArgbColor3 material;

	public TextStyle4(System.Collections.Generic.List<RenderSettings12> segments)
	{
		// Rows and columns go through their setters, so keys 6 and 7 are in the summary from
		// construction on.
		SetSegments(segments);
		SetLocation(new ZenviNor.Primitives.Point3D());
		SetRows(1);
		SetColumns(1);
		SetOpacity(1f);
	}

	public System.Collections.Generic.List<RenderSettings12> GetSegments()
	{
		return segments;
	}

	private void SetSegments(System.Collections.Generic.List<RenderSettings12> value)
	{
		segments = value;
	}

	public float GetAngle()
	{
		return angle;
	}

	public void SetAngle(float value)
	{
		angle = value;
		// The summary records the hash code of the value as text, not the value itself; position,
		// width and direction do the same.
		UpdateSummary(3, angle.GetHashCode().ToString());
	}

	public ZenviNor.Primitives.Point3D GetPosition()
	{
		return position;
	}

	public void SetPosition(ZenviNor.Primitives.Point3D value)
	{
		position = value;
		UpdateSummary(1, position.GetHashCode().ToString());
	}

	public double GetSpacing()
	{
		return spacing;
	}

	public void SetSpacing(double value)
	{
		spacing = value;
	}

	public ZenviNor.Primitives.Point3D GetLocation()
	{
		return location;
	}

	public void SetLocation(ZenviNor.Primitives.Point3D value)
	{
		location = value;
	}

	public float GetWidth()
	{
		return width;
	}

	public void SetWidth(float value)
	{
		width = value;
		UpdateSummary(4, width.GetHashCode().ToString());
	}

	public ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint GetDirection()
	{
		return direction;
	}

	public void SetDirection(ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint value)
	{
		direction = value;
		UpdateSummary(5, direction.GetHashCode().ToString());
	}

	public double GetTolerance()
	{
		return tolerance;
	}

	public void SetTolerance(double value)
	{
		tolerance = value;
	}

	public float GetRotation()
	{
		return rotation;
	}

	public void SetRotation(float value)
	{
		rotation = value;
	}

	public ZenviNor.FileFormats.Cad.CadConsts.CadAttachmentPoint GetAttachment()
	{
		return attachment;
	}

	public void SetAttachment(ZenviNor.FileFormats.Cad.CadConsts.CadAttachmentPoint value)
	{
		attachment = value;
	}

	public ZenviNor.FileFormats.Cad.CadConsts.CadFillSetting GetFillMode()
	{
		return fillMode;
	}

	public void SetFillMode(ZenviNor.FileFormats.Cad.CadConsts.CadFillSetting value)
	{
		fillMode = value;
	}

	public short GetWeight()
	{
		return weight;
	}

	public void SetWeight(short value)
	{
		weight = value;
	}

	public float GetOpacity()
	{
		return opacity;
	}

	public void SetOpacity(float value)
	{
		opacity = value;
	}

	public bool GetIsBold()
	{
		return isBold;
	}

	public void SetIsBold(bool value)
	{
		isBold = value;
	}

	public ArgbColor3 GetMaterial()
	{
		return material;
	}

	public void SetMaterial(ArgbColor3 value)
	{
		material = value;
	}

	public int GetRows()
	{
		return rows;
	}

	public void SetRows(int value)
	{
		rows = value;
		UpdateSummary(6, rows.ToString());
	}

	public int GetColumns()
	{
		return columns;
	}

	public void SetColumns(int value)
	{
		columns = value;
		UpdateSummary(7, columns.ToString());
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		isEnabled = value;
		// The flag is recorded as "True" or "False" under key 2.
		UpdateSummary(2, GetIsEnabled().ToString());
	}

	internal string GetSummary()
	{
		return summary;
	}

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string value)
	{
		title = value;
	}

	public System.Nullable<int> GetParentId()
	{
		return parentId;
	}

	public void SetParentId(System.Nullable<int> value)
	{
		parentId = value;
	}

	/// <summary>
	/// Inserts or replaces the part for key, then rebuilds the whole summary by walking keys 1 to 7
	/// in order, appending each present part followed by a separator string. After construction
	/// only keys 6 and 7 exist, so the summary is "1", separator, "1", separator. A key outside 1
	/// to 7 would be stored but never shown.
	/// </summary>
	private void UpdateSummary(int key, string value)
	{
		if (!summaryParts.ContainsKey(key))
		{
			summaryParts.Add(key, value);
		}
		else
		{
			summaryParts[key] = value;
		}
		// Rebuilding in key order makes the layout independent of the order in which setters were
		// called.
		summary = string.Empty;
		for (int i = 1; i <= 7; i++)
		{
			if (summaryParts.ContainsKey(i))
			{
				summary = summary + summaryParts[i] + ResourceStrings2.GetString(-923315047);
			}
		}
	}
}
