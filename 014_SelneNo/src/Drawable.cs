/*
 * Represents a flat shape whose node list, bounds box and bounds-derived minX/minY are computed
 * lazily and then cached. GetNodes builds the nodes once from the Geometry factory. GetBounds
 * builds a BoundsBox from those nodes through UpdateBounds, and GetMinX/GetMinY read the left and
 * top edges of that box. Each cache is filled with double-checked locking on its own lock object.
 * Setters store their values without clearing other caches, and SetGeometry only marks the nodes
 * for reload. Clone copies all state into an object made by the virtual CreateEmpty.
 */
using System;

/// <summary>
/// Плоский объект.
/// </summary>
internal class Drawable : System.ICloneable
{
    /// <summary>
    /// double.MinValue marks minX, and likewise minY, as not yet computed. GetMinX and GetMinY fill
    /// them from the bounds box on first read.
    /// </summary>
    private double minX = -1.7976931348623157E+308;

    private double minY = -1.7976931348623157E+308;

    /// <summary>
    /// GetNodes replaces this list wholesale on its first load from Geometry, so a reference taken
    /// before that load goes stale.
    /// </summary>
    internal CloneableItemList nodes;

    private double x;

    private double y;

    private int rotation;

    private BoundsBox bounds;

    private RecordList2 transform;

    /// <summary>
    /// Factory that GetNodes reads lazily. Assigning this field directly does not clear the loaded
    /// flag the way SetGeometry does.
    /// </summary>
    internal ObjectFactory9 Geometry;

    private bool geometryLoaded;

    private ShapeKind kind;

    /// <summary>
    /// Separate locks let the bounds, minX, minY and nodes caches initialize independently of each
    /// other.
    /// </summary>
    private object boundsLock = new object();

    private object minXLock = new object();

    private object minYLock = new object();

    /// <summary>
    /// New instances share the static Default style, so SetPen on it changes that one shared
    /// object.
    /// </summary>
    private Drawable.PathStyle style = Drawable.PathStyle.Default;

    private object nodesLock = new object();

    /// <summary>
    /// Starts with no geometry, so GetNodes returns this empty list until SetGeometry is called.
    /// </summary>
    internal Drawable()
    {
        this.SetKind(default(ShapeKind));
        this.transform = new RecordList2();
        this.nodes = new CloneableItemList();
    }

    /// <summary>
    /// Источник графической информации.
    /// </summary>
    internal virtual ObjectFactory9 GetGeometry()
    {
        return this.Geometry;
    }

    /// <summary>
    /// Clearing the flag makes the next GetNodes call rebuild the nodes from the new factory.
    /// Bounds and minX/minY that were cached earlier are kept.
    /// </summary>
    internal virtual void SetGeometry(ObjectFactory9 value)
    {
        this.Geometry = value;
        this.geometryLoaded = false;
    }

    /// <summary>
    /// Связанная визуальная информация.
    /// </summary>
    internal Drawable.PathStyle GetStyle()
    {
        return this.style;
    }

    internal void SetStyle(Drawable.PathStyle value)
    {
        this.style = value;
    }

    /// <summary>
    /// Уникальный идентификатор объекта для типа.
    /// </summary>
    public ShapeKind GetKind()
    {
        return this.kind;
    }

    internal void SetKind(ShapeKind value)
    {
        this.kind = value;
    }

    /// <summary>
    /// Признак пустого объекта по отсутствию содержимого.
    /// </summary>
    public bool HasNoNodes()
    {
        // Goes through GetNodes, so checking for emptiness triggers the lazy load from Geometry.
        return ((Drawable)this).GetNodes().GetItems().Count == 0;
    }

    public virtual CloneableItemList GetNodes()
    {
        // The unlocked test skips the lock once loading is done. The second test, inside the lock,
        // stops two threads from both calling CreateDefault.
        if (this.GetGeometry() != null && !this.geometryLoaded)
        {
            lock (this.nodesLock)
            {
                if (!this.geometryLoaded)
                {
                    this.nodes = this.Geometry.CreateDefault();
                    this.geometryLoaded = true;
                }
            }
        }

        return this.nodes;
    }

    /// <summary>
    /// Левая граница габаритов.
    /// </summary>
    public double GetMinX()
    {
        if (this.minX == double.MinValue)
        {
            lock (this.minXLock)
            {
                if (this.minX == double.MinValue)
                {
                    this.minX = this.GetBounds().GetLeft();
                }
            }
        }

        return this.minX;
    }

    /// <summary>
    /// Setting double.MinValue makes the next GetMinX call recompute the value from the bounds.
    /// </summary>
    internal void SetMinX(double value)
    {
        this.minX = value;
    }

    /// <summary>
    /// Верхняя граница габаритов.
    /// </summary>
    public double GetMinY()
    {
        if (this.minY == double.MinValue)
        {
            lock (this.minYLock)
            {
                if (this.minY == double.MinValue)
                {
                    this.minY = this.GetBounds().GetTop();
                }
            }
        }

        return this.minY;
    }

    internal void SetMinY(double value)
    {
        this.minY = value;
    }

    /// <summary>
    /// Измененная левая граница.
    /// </summary>
    public double GetX()
    {
        return this.x;
    }

    internal void SetX(double value)
    {
        this.x = value;
    }

    /// <summary>
    /// Измененная верхняя граница.
    /// </summary>
    public double GetY()
    {
        return this.y;
    }

    internal void SetY(double value)
    {
        this.y = value;
    }

    /// <summary>
    /// Дополнительная информация, опираясь на которую можно либо отсеивать ненужные объекты,
    /// либо дополнительно корректировать габариты.
    /// </summary>
    public int GetRotation()
    {
        return this.rotation;
    }

    internal void SetRotation(int value)
    {
        this.rotation = value;
    }

    /// <summary>
    /// Габаритный прямоугольник.
    /// </summary>
    public BoundsBox GetBounds()
    {
        // The box is computed into a local and published with a volatile write only when complete,
        // so a thread that sees a non-null field never sees a half-filled box.
        if (this.bounds == null)
        {
            lock (this.boundsLock)
            {
                if (this.bounds == null)
                {
                    BoundsBox computed = new BoundsBox();
                    this.UpdateBounds(computed);
                    System.Threading.Volatile.Write(ref this.bounds, computed);
                }
            }
        }

        return this.bounds;
    }

    /// <summary>
    /// The box is stored as given, and minX and minY that are already cached are not updated.
    /// </summary>
    internal void SetBounds(BoundsBox value)
    {
        this.bounds = value;
    }

    internal RecordList2 GetTransform()
    {
        return this.transform;
    }

    /// <summary>
    /// Does nothing for a null box. With no nodes, every edge is 0. Otherwise the edges are the
    /// min/max over the points of Point2D, MutablePoint and TriangleBounds nodes, and a triangle
    /// contributes only its third vertex. Other node kinds are skipped. If no node qualifies,
    /// left/top stay double.MaxValue and right/bottom stay double.MinValue.
    /// </summary>
    internal void UpdateBounds(BoundsBox box)
    {
        if (box != null)
        {
            double pointX, pointY, left, top, right, bottom;
            if (((Drawable)this).GetNodes().GetItems().Count == 0)
            {
                left = 0d;
                top = 0d;
                right = 0d;
                bottom = 0d;
            }
            else
            {
                right = double.MinValue;
                bottom = double.MinValue;
                left = double.MaxValue;
                top = double.MaxValue;
                Point2D point;
                MutablePoint mutablePoint;
                TriangleBounds triangle;
                foreach (ICloneablePath node in ((Drawable)this).GetNodes().GetItems())
                {
                    // int.MinValue, as a double, marks a node that has no usable point.
                    pointX = -2.147483648E+09;
                    pointY = -2.147483648E+09;
                    if ((point = (object)node as Point2D) != null)
                    {
                        pointX = point.GetX();
                        pointY = point.GetY();
                    }
                    else if ((mutablePoint = (object)node as MutablePoint) != null)
                    {
                        pointX = mutablePoint.GetX();
                        pointY = mutablePoint.GetY();
                    }
                    else if ((triangle = (object)node as TriangleBounds) != null)
                    {
                        pointX = triangle.GetX3();
                        pointY = triangle.GetY3();
                    }

                    if (pointX != -2.147483648E+09 && pointY != -2.147483648E+09)
                    {
                        if (pointX < left)
                        {
                            left = pointX;
                        }

                        if (pointX > right)
                        {
                            right = pointX;
                        }

                        if (pointY < top)
                        {
                            top = pointY;
                        }

                        if (pointY > bottom)
                        {
                            bottom = pointY;
                        }
                    }
                }
            }

            box.SetLeft(left);
            box.SetRight(right);
            box.SetTop(top);
            box.SetBottom(bottom);
        }
    }

    /// <summary>
    /// Создание объекта-потомка.
    /// </summary>
    internal virtual Drawable CreateEmpty()
    {
        return new Drawable();
    }

    /// <summary>
    /// Создание дубликата.
    /// </summary>
    public virtual object Clone()
    {
        // CreateEmpty is virtual, so a subclass's clone is its own type. The fresh transform and
        // node list it starts with are overwritten below.
        Drawable clone = this.CreateEmpty();
        if (this.bounds != null)
        {
            // Bounds are copied into a new box, so later changes to either object's box stay
            // separate.
            clone.bounds = new BoundsBox(this.bounds.GetLeft(), this.bounds.GetTop(), this.bounds.GetRight(), this.bounds.GetBottom());
        }

        clone.kind = this.kind;
        clone.transform = (this.transform.Clone() as RecordList2);
        // An AccumulationBuffer geometry is cloned, while any other factory is shared between the
        // original and the copy.
        if ((object)this.GetGeometry() is AccumulationBuffer)
        {
            clone.Geometry = ((AccumulationBuffer)(object)this.Geometry).Clone() as ObjectFactory9;
        }
        else
        {
            clone.Geometry = this.Geometry;
        }

        clone.geometryLoaded = this.geometryLoaded;
        // Nodes are copied only when they are already materialized. If geometry is set but not yet
        // loaded, the clone keeps its empty list and loads its own from Geometry on first access.
        if (this.Geometry == null || this.geometryLoaded)
        {
            clone.nodes = (this.nodes.Clone() as CloneableItemList);
        }

        clone.minX = this.minX;
        clone.minY = this.minY;
        clone.x = this.x;
        clone.y = this.y;
        clone.rotation = this.rotation;
        // Cloning the style copies the dash bytes but shares the brush and pen objects.
        clone.style = ((Drawable.PathStyle)this.style.Clone());
        return clone;
    }

    internal sealed class PathStyle : System.ICloneable
    {
        private byte[] dash;

        private LayoutContext brush;

        private ValueObjectBase pen;

        public PathStyle(LayoutContext brush, ValueObjectBase pen, byte[] dash)
        {
            this.dash = dash;
            this.brush = brush;
            this.pen = pen;
        }

        public static Drawable.PathStyle Default = new Drawable.PathStyle(null, UIntValue.GetZero(), null);

        public LayoutContext GetBrush()
        {
            return this.brush;
        }

        public ValueObjectBase GetPen()
        {
            return this.pen;
        }

        public void SetPen(ValueObjectBase value)
        {
            this.pen = value;
        }

        public byte[] GetDash()
        {
            return this.dash;
        }

        public object Clone()
        {
            byte[] dashCopy = null;
            if (this.dash != null)
            {
                dashCopy = new byte[this.dash.Length];
                System.Array.Copy((System.Array)this.dash, (System.Array)dashCopy, this.dash.Length);
            }

            return new Drawable.PathStyle(this.brush, this.pen, dashCopy);
        }
    }
}
