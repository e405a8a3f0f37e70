/*
 * Render-layer state that turns text items into shape groups held in a ClonableCollection handler.
 * OnInvalidate converts each TextShape into a ShapeGroup and adds it to the handler's first list;
 * OnLayout snapshots that list into Payload, and OnRender adds clones of Payload back into the
 * handler. Flags 512 and 1024 are set when the new handler's first or second list has items, and
 * are cleared when the handler is null.
 */
using System.Collections.Generic;

internal sealed class ObjectGroupState : RenderLayerBase<IList<ShapeGroup>, ClonableCollection, TextShape>
{
	public override void SetHandler(ClonableCollection handler)
	{
		base.SetHandler(handler);
		if (base.Handler == null)
		{
			base.Flags[512] = false;
			base.Flags[1024] = false;
			return;
		}
		if (handler.GetFirstList().Count > 0)
		{
			base.Flags[512] = true;
		}
		if (handler.GetSecondList().Count > 0)
		{
			base.Flags[1024] = true;
		}
	}

	public override void OnDetached()
	{
		if (base.Payload != null)
		{
			base.Payload.Clear();
		}
		if (this.Items != null)
		{
			this.Items.Clear();
		}
	}

	public override void OnAttached()
	{
		base.Handler = new ClonableCollection();
	}

	public override bool GetIsDirty()
	{
		// Dirty means layout has not produced a payload yet, or produced an empty one.
		return this.Payload == null || this.Payload.Count == 0;
	}

	public override void OnLayout()
	{
		ClonableCollection handler = base.Handler;
		IList<ShapeGroup> list = new List<ShapeGroup>();
		foreach (ShapeGroup group in handler.GetFirstList())
		{
			list.Add(group);
		}
		// The payload holds the same ShapeGroup references as the handler's list, not copies.
		this.Payload = list;
	}

	public override void OnRender()
	{
		if (this.Payload != null)
		{
			foreach (ShapeGroup group in this.Payload)
			{
				base.Handler.GetFirstList().Add(group.Clone());
			}
		}
	}

	public override void OnInvalidate()
	{
		if (this.Items != null && this.Items.Count != 0)
		{
			if (base.Handler == null)
			{
				this.OnAttached();
			}
			foreach (TextShape text in this.Items)
			{
				// Only the first result of FromText at scale 1 is used. Its transform is pushed to
				// its children and then replaced by a vertical offset of minus the font's dtzz
				// value, with the text's own transform appended.
				ShapeGroup shapeGroup = (ShapeGroup)ShapeGroup.FromText(text.GetText(), text.GetFont(), 1f)[0];
				shapeGroup.PropagateToChildren(shapeGroup.GetCurrent());
				shapeGroup.SetCurrent(new Transform2(1.0, 0.0, 0.0, 1.0, 0.0, -text.GetFont().dtzz()));
				shapeGroup.GetCurrent().ayoh(text.GetCurrent(), MatrixOrder.Append);
				base.Handler.GetFirstList().Add(shapeGroup);
			}
		}
	}

	public override object GetTag()
	{
		ObjectGroupState obj = new ObjectGroupState();
		base.CopyFrom(obj);
		// Payload groups are cloned, so edits to the copy leave this instance's shapes alone.
		if (base.Payload != null && base.Payload.Count > 0)
		{
			IList<ShapeGroup> list = new List<ShapeGroup>();
			foreach (ShapeGroup group in base.Payload)
			{
				list.Add(group.Clone());
			}
			obj.Payload = list;
		}
		if (base.Handler != null)
		{
			obj.Handler = (ClonableCollection)base.Handler.GetPayload();
		}
		return obj;
	}
}
