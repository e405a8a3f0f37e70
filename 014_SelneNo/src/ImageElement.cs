/// <summary>
/// Lays out children as a vertical stack of fixed width. Each added child goes directly below the
/// existing ones and is then placed horizontally within the container's bounds by the current
/// alignment. Height is the sum of child heights plus two padding components. Moving the container
/// shifts every child by the same offset, removing a child pulls later children up, and inserting
/// rebuilds the whole stack.
/// </summary>
internal abstract class ImageElement : BoxContainer
{
	protected TextLayoutHost Context;

	protected Alignment2 ChildAlignment;

	protected float FixedWidth;

	protected FillStrokeSet Owner;

	protected ImageElement(float width, FloatQuad2 margin, TextLayoutHost stackPanel)
	{
		FixedWidth = width;
		Padding(margin);
		Context = stackPanel;
		ChildAlignment = Alignment2.Left;
	}

	public override System.Drawing.SizeF Size()
	{
		return new System.Drawing.SizeF(FixedWidth, GetHeight());
	}

	public virtual float GetHeight()
	{
		// Adds the X and W padding components; children 20 and 30 high with both of those paddings
		// at 5 give a height of 60.
		return SumChildHeights() + Padding().GetX() + Padding().GetW();
	}

	public virtual float SumChildHeights()
	{
		float num = 0f;
		foreach (PositionedElement attribute in this)
		{
			num += attribute.Size().Height;
		}
		return num;
	}

	public virtual float SumChildWidths()
	{
		float num = 0f;
		foreach (PositionedElement attribute in this)
		{
			num += attribute.Size().Width;
		}
		return num;
	}

	public virtual void AlignChildren(Alignment2 layoutAlignment)
	{
		// Stored so later AddChild calls use the same alignment.
		ChildAlignment = layoutAlignment;
		for (int i = 0; i < ChildCount(); i++)
		{
			AlignChildAt(i, ChildAlignment);
		}
	}

	public virtual void AlignChildAt(int childIndex, Alignment2 layoutAlignment)
	{
		PositionedElement obj = GetChild(childIndex);
		AlignItem(obj, layoutAlignment);
	}

	public virtual void AlignItem(PositionedElement childItem, Alignment2 layoutAlignment)
	{
		System.Drawing.RectangleF rectangleF = Bounds();
		switch (layoutAlignment)
		{
		// Unlisted alignments leave the child where it is.
		default:
			return;
		case Alignment2.Left:
		{
			float x = rectangleF.X;
			System.Drawing.PointF pointF = childItem.Location();
			childItem.Location(new System.Drawing.PointF(x, pointF.Y));
			return;
		}
		case Alignment2.Center:
		{
			float x = rectangleF.X;
			float num = rectangleF.Width;
			System.Drawing.SizeF size = childItem.Size();
			// Example: bounds X 10, width 100 and a child 40 wide give x = 10 + (100 - 40) / 2 =
			// 40; the Right case gives 70 for the same numbers.
			float x2 = x + (num - size.Width) / 2f;
			System.Drawing.PointF pointF = childItem.Location();
			childItem.Location(new System.Drawing.PointF(x2, pointF.Y));
			return;
		}
		case Alignment2.Right:
		{
			float x = rectangleF.X;
			float num = rectangleF.Width;
			System.Drawing.SizeF size = childItem.Size();
			float x2 = x + (num - size.Width);
			System.Drawing.PointF pointF = childItem.Location();
			childItem.Location(new System.Drawing.PointF(x2, pointF.Y));
			return;
		}
		case Alignment2.Stretch:
		{
			float x = rectangleF.X;
			System.Drawing.PointF pointF = childItem.Location();
			childItem.Location(new System.Drawing.PointF(x, pointF.Y));
			// Only a TextRun is scaled to the container width; other children are just moved to
			// the left edge.
			if (childItem is TextRun textRun)
			{
				textRun.ApplyScale(rectangleF.Width);
			}
			return;
		}
		}
	}

	public override PositionedElement AddChild(PositionedElement item)
	{
		System.Drawing.RectangleF rectangleF = Bounds();
		// The slot is computed before base.AddChild, so the sum covers only the existing children
		// and the new one lands right under them.
		System.Drawing.PointF point = new System.Drawing.PointF(rectangleF.X, rectangleF.Y + SumChildHeights());
		PositionedElement added = base.AddChild(item);
		added.Location(point);
		AlignItem(added, ChildAlignment);
		return added;
	}

	public override void MoveTo(System.Drawing.PointF value)
	{
		// Offsets are taken before base.MoveTo, because afterwards Location() reports the new
		// position and both deltas would be zero.
		System.Drawing.PointF pointF = Location();
		float num = value.X - pointF.X;
		System.Drawing.PointF pointF2 = Location();
		float y = value.Y - pointF2.Y;
		base.MoveTo(value);
		foreach (PositionedElement attribute in this)
		{
			System.Drawing.PointF pointF3 = attribute.Location();
			attribute.MoveTo(new System.Drawing.PointF(pointF3.X + num, pointF3.Y + y));
		}
	}

	public override void RemoveChildAt(int childIndex)
	{
		PositionedElement removed = GetChild(childIndex);
		// Removing the last child needs no shifting; otherwise each later child moves up by the
		// removed child's height.
		if (childIndex < ChildCount() - 1)
		{
			float offset = -GetItemHeight(removed);
			for (int i = childIndex + 1; i < ChildCount(); i++)
			{
				GetChild(i).OffsetY(offset);
			}
		}
		base.RemoveChildAt(childIndex);
	}

	protected virtual float GetItemHeight(PositionedElement childItem)
	{
		return childItem.Size().Height;
	}

	public override PositionedElement InsertChild(int childIndex, PositionedElement childItem)
	{
		System.Collections.Generic.List<PositionedElement> children = new System.Collections.Generic.List<PositionedElement>();
		foreach (PositionedElement attribute in this)
		{
			children.Add(attribute);
		}
		// An out-of-range index makes List.Insert throw here, before ClearChildren, so the
		// existing children stay in place.
		children.Insert(childIndex, childItem);
		ClearChildren();
		foreach (PositionedElement item in children)
		{
			AddChild(item);
		}
		return childItem;
	}

	public override System.Drawing.PointF Location()
	{
		return base.Location();
	}

	public override void Location(System.Drawing.PointF value)
	{
		// Routing the setter through MoveTo makes children move with the container.
		MoveTo(value);
	}

	public override SceneNode[] GetChildNodes()
	{
		System.Collections.Generic.List<SceneNode> nodes = new System.Collections.Generic.List<SceneNode>();
		// Shapes come first, then annotations, then the regular children.
		nodes.AddRange(Context.GetWordLayout().GetPageShapes(this));
		nodes.AddRange(Context.GetWordLayout().GetPageAnnotations(this));
		nodes.AddRange(base.GetChildNodes());
		return nodes.ToArray();
	}

	public FillStrokeSet GetOwner()
	{
		return Owner;
	}

	public virtual void SetOwner(FillStrokeSet value, bool deep)
	{
		Owner = value;
		if (deep)
		{
			for (int i = 0; i < ChildCount(); i++)
			{
				// Propagation skips children that are not ImageElement and stops at any child that
				// already has an owner, so owners set deeper in the tree are kept.
				if (!(GetChild(i) is ImageElement child) || child.GetOwner() != null)
				{
					continue;
				}
				child.SetOwner(value, deep);
			}
		}
	}

	public void AttachOwner(FillStrokeSet value)
	{
		SetOwner(value, deep: false);
	}
}
