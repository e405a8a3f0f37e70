/*
 * Base for group shapes. Its state is a ScaledElement, and it reports a transparent fill when its
 * own base does or when any child's DrawingStyleBase does. It also keeps an owner reference that
 * is read back as LayoutOptions3.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Represents a common base class for group shape elements.
/// </summary>
internal abstract class DrawableContainer : DrawingStyleBase
{
	IOwnerHolder owner;

	/// <summary>
	/// Initializes a new instance of this class.
	/// </summary>
	protected DrawableContainer()
	{
	}

	protected override void InitializeState()
	{
		dqgk = new ScaledElement();
	}

    public override bool IsTransparentFill
    {
        get
        {
            if (base.IsTransparentFill)
            {
                return true;
            }

            foreach (ZenbeMex.Node child in dqgz().GetChildNodes(ZenbeMex.NodeType.Any, false))
            {
                DrawingStyleBase groupBase;
                // Each child is cast to ShapeBase, so a child of another type throws
                // InvalidCastException. Children whose feqe() is not a DrawingStyleBase are
                // skipped.
                if ((groupBase = ((ZenbeMex.Drawing.ShapeBase)child).feqe() as DrawingStyleBase) != null)
                {
                    if (groupBase.IsTransparentFill)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

	internal LayoutOptions3 GetOwner()
	{
		// A direct cast, so an owner stored by other means that is not a LayoutOptions3 would
		// throw here.
		return (LayoutOptions3)owner;
	}

	internal void SetOwner(LayoutOptions3 value)
	{
		owner = value;
	}

	internal ShapeTransform2 GetState()
	{
		return dqgk;
	}
}
