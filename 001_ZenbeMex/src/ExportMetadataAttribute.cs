/*
 * Marks one method (not repeatable, not inherited) with an export name fixed at construction, plus
 * settable properties for a display name, a policy, a target type and a shared flag. Every field
 * and property carries DebuggerBrowsable Never, which hides them from debugger variable views.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml.Serialization;
using System.Xml.Xsl;
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
internal sealed class ExportMetadataAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string exportName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string displayName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private rgm policy;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Type targetType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isShared;

	/// <summary>
	/// The name is the only constructor argument. The other values keep their type defaults unless
	/// they are set as named arguments.
	/// </summary>
	public ExportMetadataAttribute(string name)
	{
		exportName = name;
	}

	/// <summary>
	/// This is a method rather than a property, so the export name cannot be given as a named
	/// argument in attribute syntax.
	/// </summary>
	public string GetExportName()
	{
		return exportName;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public string DisplayName
	{
		get
		{
			return displayName;
		}
		set
		{
			displayName = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public rgm Policy
	{
		get
		{
			return policy;
		}
		set
		{
			policy = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Type TargetType
	{
		get
		{
			return targetType;
		}
		set
		{
			targetType = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public bool IsShared
	{
		get
		{
			return isShared;
		}
		set
		{
			isShared = value;
		}
	}
}
