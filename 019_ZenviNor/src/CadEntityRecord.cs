/*
 * Holds one drawing entity's settings and geometry references as mutable fields behind get/set
 * pairs. The constructor sets every default through the setters, so the name history starts with
 * one entry and the depth limit passes through its clamp. Only two setters do more than store:
 * SetName appends each name to a history list, and SetDepthLimit caps large values at 256.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

internal sealed class CadEntityRecord
{
	private string name;

	/// <summary>
	/// Grows by one on every SetName call, duplicates included, and is never cleared here.
	/// GetNameHistory hands out this same list, so changes made by callers show up here.
	/// </summary>
	private List<string> nameHistory = new List<string>();

	private double scale;

	private double offset;

	private bool enabled;

	/// <summary>
	/// Kept at or below 256 by SetDepthLimit. Values below 256, including negative ones, are stored
	/// unchanged.
	/// </summary>
	private short depthLimit = 256;

	private CadLine startLine;

	private CadLine endLine;

	private CadTrace trace;

	private List<CadEntityBase> entities;

	private Cad2DVertex vertex;

	private Cad2DPoint point;

	public CadEntityRecord()
	{
		SetName(ResourceStrings2.GetString(-923332216));
		SetScale(1.0);
		SetOffset(0.0);
		SetEnabled(false);
		SetDepthLimit(256);
		SetStartLine(null);
		SetEndLine(null);
		SetTrace(null);
		// Entities start as null rather than an empty list, so readers must check for null before
		// iterating.
		SetEntities(null);
		SetVertex(null);
		SetPoint(null);
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string _visibility)
	{
		name = _visibility;
		nameHistory.Add(name);
	}

	public List<string> GetNameHistory()
	{
		return nameHistory;
	}

	public double GetScale()
	{
		return scale;
	}

	public void SetScale(double _rotation)
	{
		scale = _rotation;
	}

	public double GetOffset()
	{
		return offset;
	}

	public void SetOffset(double _offsetX)
	{
		offset = _offsetX;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool _isUnderlying)
	{
		enabled = _isUnderlying;
	}

	public short GetDepthLimit()
	{
		return depthLimit;
	}

	public void SetDepthLimit(short _colorIndex)
	{
		short num = _colorIndex;
		// Example: 300 is stored as 256, while 256, 0 and -5 are stored as given.
		if (num > 256)
		{
			num = 256;
		}
		depthLimit = num;
	}

	public CadLine GetStartLine()
	{
		return startLine;
	}

	public void SetStartLine(CadLine cadLine)
	{
		startLine = cadLine;
	}

	public CadLine GetEndLine()
	{
		return endLine;
	}

	public void SetEndLine(CadLine cadLine)
	{
		endLine = cadLine;
	}

	public CadTrace GetTrace()
	{
		return trace;
	}

	public void SetTrace(CadTrace cadTrace)
	{
		trace = cadTrace;
	}

	public List<CadEntityBase> GetEntities()
	{
		return entities;
	}

	public void SetEntities(List<CadEntityBase> value)
	{
		entities = value;
	}

	public Cad2DVertex GetVertex()
	{
		return vertex;
	}

	public void SetVertex(Cad2DVertex value)
	{
		vertex = value;
	}

	public Cad2DPoint GetPoint()
	{
		return point;
	}

	public void SetPoint(Cad2DPoint value)
	{
		point = value;
	}
}
