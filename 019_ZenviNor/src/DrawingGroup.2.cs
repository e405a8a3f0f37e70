/*
 * Holds a group of shapes and text labels with a transform matrix, x/y offsets, an origin and an
 * optional style, and can produce a deep copy of itself. Both constructors create empty shape and
 * label lists and a fresh matrix, so the list getters never return null right after construction;
 * the two-argument form also records the origin. CreateCopy builds a new group from the same
 * origin, clones the matrix, each label, the style and each shape, and copies id, layer and
 * offsets by value. ReplaceShapes and ReplaceChildren keep the same list instance, clearing it and
 * then adding the given items in order.
 */
using System.Collections.Generic;

internal sealed partial class DrawingGroup : ContentBase, IContentGroup
{
    public DrawingGroup()
    {
        this.shapes = new List<ShapeElement>();
        this.children = new List<LabelItem>();
        this.InitMatrix();
    }

    public DrawingGroup(float x, float y)
    {
        this.shapes = new List<ShapeElement>();
        this.children = new List<LabelItem>();
        this.InitMatrix();
        this.originX = x;
        this.originY = y;
    }

    private void InitMatrix()
    {
        this.matrix = new Matrix();
    }

    public float GetOffsetX()
    {
        return this.offsetX;
    }

    public void SetOffsetX(float value)
    {
        this.offsetX = value;
    }

    public float GetOffsetY()
    {
        return this.offsetY;
    }

    public void SetOffsetY(float value)
    {
        this.offsetY = value;
    }

    public Matrix GetMatrix()
    {
        return this.matrix;
    }

    public void SetMatrix(Matrix value)
    {
        this.matrix = value;
    }

    public Style GetStyle()
    {
        return this.style;
    }

    public void SetStyle(Style value)
    {
        this.style = value;
    }

    public override object Duplicate()
    {
        return this.CreateCopy();
    }

    public override object CreateCopy()
    {
        DrawingGroup group = new DrawingGroup(this.originX, this.originY);
        // When this matrix is null the copy keeps the default matrix its constructor created
        // instead of becoming null.
        if (this.GetMatrix() != null)
        {
            group.SetMatrix((Matrix)this.GetMatrix().Clone());
        }
        if (this.children != null)
        {
            foreach (LabelItem label in this.children)
            {
                group.GetChildren().Add((LabelItem)label.Clone());
            }
        }
        group.contentId = this.contentId;
        group.contentLayer = this.contentLayer;
        group.SetOffsetX(this.GetOffsetX());
        group.SetOffsetY(this.GetOffsetY());
        if (this.style != null)
        {
            // The style is cloned through its ItemMap base type and cast back to Style.
            group.style = (Style)((ItemMap<PathItem, LabelItem>)this.style).Clone();
        }
        if (this.shapes != null)
        {
            foreach (Shape shape in this.shapes)
            {
                group.GetShapeList().Add((ShapeElement)shape.Clone());
            }
        }
        return group;
    }

    public IList<ShapeElement> GetShapeList()
    {
        return this.shapes;
    }

    public void ReplaceShapes(IList<ShapeElement> value)
    {
        // The list is cleared before reading value, so passing this group's own shape list leaves
        // it empty.
        this.shapes.Clear();
        foreach (Shape shape in value)
        {
            this.shapes.Add((ShapeElement)shape);
        }
    }

    public IList<LabelItem> GetChildren()
    {
        return this.children;
    }

    public void ReplaceChildren(IList<LabelItem> value)
    {
        this.children.Clear();
        foreach (LabelItem label in value)
        {
            this.children.Add(label);
        }
    }
}
