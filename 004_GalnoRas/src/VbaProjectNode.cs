/*
 * Represents a VBA project as a comparison node in which each module becomes a VbaModuleItem. The
 * constructor resets the change type and both lists, then adds those items to childNodes. The Read
 * and Write methods only get and set the matching fields.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Aspose.Slides.Vba;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal sealed class VbaProjectNode : ColumnSource
{
	private readonly IVbaProject project;

	private ChangeType changeType;

	private List<ComparisonNode3> children;

	private List<StyleChangeInfo> styleChanges;

	private ChartTitleStyle styleTarget;

	private RectangleF bounds;

	internal VbaProjectNode(IVbaProject vbaProject)
	{
		project = vbaProject;
		// Both lists must exist before AttachChild or ReadStyleChanges is used. WriteChildren is
		// overloaded, so the list's element type decides which field is set.
		WriteChangeType(ChangeType.None);
		WriteChildren(new List<StyleChangeInfo>());
		WriteChildren(new List<ComparisonNode3>());
		AddModuleNodes();
	}

	internal override List<TextSourceBase> GetColumns()
	{
		List<TextSourceBase> columns = new List<TextSourceBase>();
		// Builds new VbaModuleItem objects on every call, so two calls give distinct objects for
		// the same modules.
		foreach (IVbaModule module in project.Modules)
		{
			columns.Add(new VbaModuleItem(module));
		}
		return columns;
	}

	internal sealed override string GetSourceName()
	{
		return this.project.Name;
	}

	public override string GetDisplayText()
	{
		return "vbaProject";
	}

	internal override ChangeType ReadChangeType()
	{
		return changeType;
	}

	internal override void WriteChangeType(ChangeType value)
	{
		changeType = value;
	}

	internal sealed override List<ComparisonNode3> ReadChildren()
	{
		return this.children;
	}

	internal sealed override void WriteChildren(List<ComparisonNode3> value)
	{
		children = value;
	}

	internal sealed override List<StyleChangeInfo> ReadStyleChanges()
	{
		return this.styleChanges;
	}

	internal sealed override void WriteChildren(List<StyleChangeInfo> value)
	{
		styleChanges = value;
	}

	internal override ChartTitleStyle ReadStyleTarget()
	{
		return this.styleTarget;
	}

	internal override void WriteStyleTarget(ChartTitleStyle value)
	{
		styleTarget = value;
	}

	internal override RectangleF ReadBounds()
	{
		return this.bounds;
	}

	internal override void WriteBounds(RectangleF value)
	{
		bounds = value;
	}

	private void AddModuleNodes()
	{
		foreach (TextSourceBase item in GetColumns())
		{
			// Each item is cast to ComparisonNode3, so every VbaModuleItem must also be one, or
			// the cast throws InvalidCastException.
			childNodes.Add((ComparisonNode3)(object)item);
		}
	}

	internal override void AttachChild(ComparisonNode3 child)
	{
		ReadChildren().Add(child);
	}

	internal override object ReadSource()
	{
		return this.project;
	}

	internal override string GetKey()
	{
		// Joins every module's key, each followed by a space. Modules keyed "A" and "B" give "A B
		// ", and a project with no modules gives an empty string.
		TextSourceBase current = null;
		StringBuilder stringBuilder = new StringBuilder();
		foreach (TextSourceBase item in GetColumns())
		{
			current = item;
			stringBuilder.Append(current.GetKey());
			stringBuilder.Append(' ');
		}
		return stringBuilder.ToString();
	}
}
