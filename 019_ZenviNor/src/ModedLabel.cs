/*
 * A serializable node that holds a mode, an index and a label, and reports itself to a visitor
 * only while enabled.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Linq.Expressions;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ZenviNor;
using ZenviNor.CadExceptions;

[Serializable]
internal sealed class ModedLabel : NodeBase5
{
	private readonly int index;
	private readonly string label;
	private Vector3D2 mode = Vector3D2.Default;

	/// <summary>
	/// Arguments are stored as mode, index and label in that order; only mode can change
	/// afterwards.
	/// </summary>
	public ModedLabel(Vector3D2 operatorType, int numArgs, string name)
	{
		mode = operatorType; index = numArgs; label = name;
	}

	/// <summary>
	/// When IsEnabled returns false the handler is not called at all.
	/// </summary>
	internal override void Visit(VisualNode handler)
	{
		if (IsEnabled())
			handler.VisitBab(this);
	}

	public Vector3D2 GetMode()
	{
		return mode;
	}

	public void SetMode(Vector3D2 value)
	{
		mode = value;
	}

	public int GetIndex()
	{
		return index;
	}

	public string GetLabel5()
	{
		return label;
	}
}
