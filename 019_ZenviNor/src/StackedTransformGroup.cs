/*
 * Wraps an attribute writer so that groups and labels are written with the product of all
 * transforms currently open. Nodes and groups that have a current transform push it on entry and
 * pop it on exit. A nonzero, non-NaN scale adds an outer 1/scale scaling between BeginDocument and
 * CloseElements. Begin and end calls must pair up, since each pop removes the most recently pushed
 * entry.
 */
using System;
using System.Collections.Generic;

internal sealed class StackedTransformGroup : AttributeStore
{
	internal StackedTransformGroup(ExportContext context, AttributeWriter2 writer, bool flag, double scale) : base(context, writer, flag)
	{
		this.transformStack = new List<Transform2>();
		this.scale = scale;
	}

	internal static string GetNamePrefix()
	{
		return "ExternalClipPathId";
	}

	internal static int GetInstanceCount()
	{
		return StackedTransformGroup.instanceCount;
	}

	internal override void WriteEntity(VisitableNode2 node)
	{
		bool flag = node.GetCurrent() != null;
		if (flag)
		{
			this.PushTransform(node.GetCurrent());
		}
	}

	internal override void WriteEnd(VisitableNode2 node)
	{
		bool flag = node.GetCurrent() != null;
		if (flag)
		{
			this.PopTransform();
		}
	}

	internal override void EndGroup(ShapeGroup group)
	{
		base.EndGroup(group);
		bool flag = group.GetCurrent() != null;
		if (flag)
		{
			this.PopTransform();
		}
	}

	internal override void BeginGroup(ShapeGroup group, Transform2 transform = null)
	{
		bool flag = group.GetCurrent() != null;
		if (flag)
		{
			this.PushTransform(group.GetCurrent());
		}
		this.groupCounter++;
		ExtendedData extendedData = group.GetExtendedData();
		// Each group gets this instance's running counter appended to a resolved label, so the
		// third group begun gets the label followed by 3.
		extendedData.SetValue(ResourceStrings2.GetString(-923398813), SceneNodeWriter.ResolveLabel() + this.groupCounter.ToString());
		base.BeginGroup(group, this.currentTransform);
	}

	internal override void WriteLabel(TextShape text, Transform2 transform = null)
	{
		base.WriteLabel(text, this.currentTransform);
	}

	internal override void WriteTextElement(BitmapTexture texture, Transform2 transform = null)
	{
	}

	internal override void BeginDocument(string name, float width, float height)
	{
		base.BeginDocument(name, width, height);
		Transform2 transform = null;
		bool flag = !double.IsNaN(this.scale);
		if (flag)
		{
			// A scale of 0 or NaN adds no transform, and WriteTransform then gets null. A scale of
			// 2, for example, pushes a half-size scaling.
			bool flag2 = Math.Abs(this.scale) > 4.9406564584125E-324;
			if (flag2)
			{
				transform = new Transform2();
				transform.Scale(1.0 / this.scale, 1.0 / this.scale);
				this.PushTransform(transform.Clone());
			}
		}
		this.WriteTransform(transform);
	}

	internal override void CloseElements()
	{
		this.WriteClose();
		bool flag = !double.IsNaN(this.scale);
		if (flag)
		{
			// Uses the same test as BeginDocument, so this pop matches the push made there.
			bool flag2 = Math.Abs(this.scale) > 4.9406564584125E-324;
			if (flag2)
			{
				this.PopTransform();
			}
		}
		base.CloseElements();
	}

	protected override void WriteIdentifier(string identifier)
	{
		// The counter is static, so ids keep counting across all instances. The passed identifier
		// is replaced by the prefix plus the count.
		StackedTransformGroup.instanceCount++;
		identifier = StackedTransformGroup.GetNamePrefix() + StackedTransformGroup.instanceCount.ToString();
		base.WriteIdentifier(identifier);
	}

	private void PushTransform(Transform2 transform)
	{
		this.transformStack.Add(transform);
		this.currentTransform = new Transform2();
		// The product is rebuilt from the whole stack on each push, appending from the newest
		// entry down to the oldest.
		for (int i = this.transformStack.Count - 1; i >= 0; i--)
		{
			this.currentTransform.Multiply(this.transformStack[i], MatrixOrder.Append);
		}
	}

	private void PopTransform()
	{
		this.transformStack.RemoveAt(this.transformStack.Count - 1);
		Transform2 transform = new Transform2();
		for (int i = this.transformStack.Count - 1; i >= 0; i--)
		{
			transform.Multiply(this.transformStack[i], MatrixOrder.Append);
		}
		this.currentTransform = transform;
	}

	private static int instanceCount;

	private readonly double scale;

	private List<Transform2> transformStack;

	private Transform2 currentTransform;

	private int groupCounter;
}
