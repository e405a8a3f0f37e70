/*
 * Builds a tree of render nodes that a RenderVisitor walks. A composite base class keeps an
 * ordered child list and updates each child's parent link when children are set, inserted, added
 * or removed. Visiting goes through the children in list order, and bounds merge the node's own
 * extent with its children's. Groups wrap the child visits in EnterGroup/LeaveGroup calls, and
 * EnterGroup can skip the whole subtree. Path figures hold polyline and Bezier segments, with
 * factories, transform, clone and a simplify step that merges polylines into one. Outline items
 * and radio buttons are leaves that call their own visitor method when visible.
 */
using Aspose.Rendering;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Aspose.Rendering
{
    [Serializable]
    [Configuration(FormatKind.Full)]
    internal abstract class GarmenixCompositeNode : GarmenixNode
    {
        /// <summary>
        /// Children in visiting order. The indexer setter can store null here, so Accept and
        /// DisposeChildren skip null entries.
        /// </summary>
        [Serialized]
        private List<GarmenixNode> mChildren = new List<GarmenixNode>();

        protected GarmenixCompositeNode() : base()
        {
        }

        private List<GarmenixNode> GetChildren()
        {
            return this.mChildren;
        }

        public virtual int ChildCount()
        {
            return GetChildren().Count;
        }

        public virtual GarmenixNode this[int index]
        {
            get { return GetChildren()[index]; }
            // The index must already exist, so this replaces a child and cannot append one. The
            // old child is detached but not disposed, so the caller still owns it.
            set
            {
                GarmenixNode child = GetChildren()[index];
                if (child != null)
                {
                    child.SetParent(null);
                }
                child = value;
                if (child != null)
                {
                    child.SetParent(this);
                }
                GetChildren()[index] = child;
            }
        }

        /// <summary>
        /// An invisible composite hides its whole subtree. ChildCount is read again on each pass,
        /// so the loop follows the current list length.
        /// </summary>
        public override void Accept(RenderVisitor factory)
        {
            if (IsVisible())
            {
                for (int i = 0; i < this.ChildCount(); i++)
                {
                    GarmenixNode child = this[i];
                    if (child == null)
                    {
                        continue;
                    }
                    try
                    {
                        child.Accept(factory);
                    }
                    catch (ProcessingException)
                    {
                        // ProcessingException passes through unchanged, so callers can still catch
                        // it by type.
                        throw;
                    }
                    catch (Exception e)
                    {
                        // Any other failure is wrapped with the failing child's type name as the
                        // message and the original exception as the inner one. This shows which
                        // node in the tree broke.
                        throw new ArgumentException(child.GetType().ToString(), e);
                    }
                }
            }
        }

        /// <summary>
        /// The parent is set before the child enters the list. Index may range from 0 to ChildCount
        /// inclusive.
        /// </summary>
        public virtual void InsertChild(int index, GarmenixNode child)
        {
            // Child must be non-null, because SetParent is called on it directly.
            child.SetParent(this);
            GetChildren().Insert(index, child);
        }

        public virtual int AddChild(GarmenixNode child)
        {
            child.SetParent(this);
            GetChildren().Add(child);
            // Returns the new child's position, e.g. 3 when the list held three children before.
            return GetChildren().Count - 1;
        }

        /// <summary>
        /// Only the first matching entry is removed. A child that isn't in the list is a no-op. The
        /// removed child is not disposed.
        /// </summary>
        public virtual void RemoveChild(GarmenixNode child)
        {
            int i = GetChildren().IndexOf(child);
            if (i != -1)
            {
                child.SetParent(null);
                GetChildren().RemoveAt(i);
            }
        }

        public void AddChildren(GarmenixNode[] lines)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                this.AddChild(lines[i]);
            }
        }

        /// <summary>
        /// Unlike RemoveChild, this disposes every child before emptying the list, so the old child
        /// nodes must not be reused.
        /// </summary>
        public virtual void ClearChildren()
        {
            DisposeChildren();
            GetChildren().Clear();
        }

        internal int IndexOfChild(GarmenixNode child)
        {
            return GetChildren().IndexOf(child);
        }

        /// <summary>
        /// The running union of all bounds is built in min/max. Each child receives imin/imax
        /// seeded with that union, and the union is then widened by what the child wrote. E.g. own
        /// extent (0,0)-(10,10) and a child extent (5,5)-(20,8) give (0,0)-(20,10).
        /// </summary>
        public override void GetBounds(ref PointF min, ref PointF max, Transform2D padding)
        {
            // The first child starts from an inverted box, so its own extent is taken as is.
            PointF imin = new PointF(float.MaxValue, float.MaxValue);
            PointF imax = new PointF(float.MinValue, float.MinValue);
            base.GetBounds(ref min, ref max, padding);
            for (int i = 0; i < this.ChildCount(); ++i)
            {
                this[i].GetBounds(ref imin, ref imax, padding);
                min.X = Math.Min(imin.X, min.X);
                min.Y = Math.Min(imin.Y, min.Y);
                max.X = Math.Max(imax.X, max.X);
                max.Y = Math.Max(imax.Y, max.Y);
                imin = min;
                imax = max;
            }
        }

        /// <summary>
        /// Children are disposed before the base releases this node's own resources.
        /// </summary>
        protected override void DisposeManaged()
        {
            ClearChildren();
            base.DisposeManaged();
        }

        private void DisposeChildren()
        {
            foreach (GarmenixNode node in this.mChildren)
            {
                if (node != null)
                {
                    node.Dispose();
                }
            }
        }
    }

    [Serializable]
    [Configuration(FormatKind.Full)]
    internal class GarmenixGroup : GarmenixCompositeNode
    {
        /// <summary>
        /// An opaque value for the caller. Nothing in rendering here reads it.
        /// </summary>
        [Serialized]
        private object mTag;

        public GarmenixGroup() : base()
        {
        }

        /// <summary>
        /// If EnterGroup returns false, both the children and LeaveGroup are skipped. LeaveGroup
        /// runs only if every child visit returned without throwing.
        /// </summary>
        public override void Accept(RenderVisitor factory)
        {
            if (IsVisible() && factory.EnterGroup(this))
            {
                base.Accept(factory);
                factory.LeaveGroup(this);
            }
        }

        public object GetTag()
        {
            return this.mTag;
        }

        public void SetTag(object value)
        {
            this.mTag = value;
        }
    }

    [Serializable]
    internal sealed class GarmenixOutlineItem : GarmenixNode
    {
        /// <summary>
        /// Level and title are fixed at construction, while the origin can be moved later through
        /// SetOrigin.
        /// </summary>
        private readonly int mLevel;
        private readonly string mTitle;
        private PointF mOrigin = PointF.Empty;

        public GarmenixOutlineItem(PointF origin, int level, string text) : base()
        {
            this.mOrigin = origin;
            this.mLevel = level;
            this.mTitle = text;
        }

        public override void Accept(RenderVisitor factory)
        {
            if (IsVisible())
            {
                factory.VisitOutlineItem(this);
            }
        }

        public PointF GetOrigin()
        {
            return this.mOrigin;
        }

        public void SetOrigin(PointF value)
        {
            this.mOrigin = value;
        }

        public int GetLevel()
        {
            return this.mLevel;
        }

        public string GetTitle()
        {
            return this.mTitle;
        }
    }

    [Serializable]
    [Configuration(FormatKind.Full)]
    internal sealed class GarmenixPathFigure : GarmenixCompositeNode
    {
        [Serialized]
        private bool mIsClosed;

        public GarmenixPathFigure() : base()
        {
        }

        public bool IsClosed()
        {
            return this.mIsClosed;
        }

        public void SetClosed(bool value)
        {
            this.mIsClosed = value;
        }

        /// <summary>
        /// BeginFigure and EndFigure bracket the segment visits, so the visitor sees one figure
        /// made of all its child segments.
        /// </summary>
        public override void Accept(RenderVisitor factory)
        {
            if (IsVisible())
            {
                factory.BeginFigure(this);
                base.Accept(factory);
                factory.EndFigure(this);
            }
        }

        /// <summary>
        /// Creates one polyline segment from the points. The closed flag is stored, and the first
        /// point is not repeated at the end.
        /// </summary>
        public static GarmenixPathFigure CreateFromPoints(PointF[] points, bool isclosed)
        {
            GarmenixPathFigure garmenixPathFigure = new GarmenixPathFigure();
            garmenixPathFigure.SetClosed(isclosed);
            garmenixPathFigure.AddPolyLine(points);
            return garmenixPathFigure;
        }

        /// <summary>
        /// The closed flag keeps its default of false.
        /// </summary>
        public static GarmenixPathFigure CreateLine(PointF startPoint, PointF finishPoint)
        {
            GarmenixPathFigure garmenixPathFigure = new GarmenixPathFigure();
            garmenixPathFigure.AddLine(startPoint, finishPoint);
            return garmenixPathFigure;
        }

        public static GarmenixPathFigure CreateFromRectangle(RectangleF rectangle)
        {
            GarmenixPathFigure garmenixPathFigure = new GarmenixPathFigure();
            garmenixPathFigure.SetClosed(true);
            garmenixPathFigure.AddRectangle(rectangle);
            return garmenixPathFigure;
        }

        public static GarmenixPathFigure CreateBezier(PointF[] points)
        {
            GarmenixPathFigure garmenixPathFigure = new GarmenixPathFigure();
            garmenixPathFigure.SetClosed(false);
            garmenixPathFigure.AddBeziers(points);
            return garmenixPathFigure;
        }

        public void AddPolyLine(PointF[] points)
        {
            GarmenixPolyLineSegment line = new GarmenixPolyLineSegment(points);
            this.AddChild(line);
        }

        public void AddLine(PointF startPoint, PointF finishPoint)
        {
            GarmenixPolyLineSegment rLine = new GarmenixPolyLineSegment();
            rLine.GetPoints().Add(startPoint);
            rLine.GetPoints().Add(finishPoint);
            this.AddChild(rLine);
        }

        /// <summary>
        /// Adds the four corners from top-left, then right and down, which is clockwise when y
        /// grows downward. No fifth point is added, so the figure's closed flag decides whether the
        /// last edge is drawn.
        /// </summary>
        public void AddRectangle(RectangleF rectangle)
        {
            GarmenixPolyLineSegment rLine = new GarmenixPolyLineSegment();
            rLine.GetPoints().Add(new PointF(rectangle.Left, rectangle.Top));
            rLine.GetPoints().Add(new PointF(rectangle.Right, rectangle.Top));
            rLine.GetPoints().Add(new PointF(rectangle.Right, rectangle.Bottom));
            rLine.GetPoints().Add(new PointF(rectangle.Left, rectangle.Bottom));
            this.AddChild(rLine);
        }

        /// <summary>
        /// Consecutive curves share endpoints: start, c1, c2, end, then c1, c2, end again. With 7
        /// points, i=0 builds curve 0–3 and i=3 builds curve 3–6, then the loop stops at i=6. Fewer
        /// than 4 points add nothing, and extra trailing points are ignored.
        /// </summary>
        public void AddBeziers(PointF[] points)
        {
            int length = points.Length;
            for (int i = 0; i < length - 3; i += 3)
            {
                this.AddChild(new BezierNode(points[i], points[i + 1], points[i + 2], points[i + 3]));
            }
        }

        /// <summary>
        /// Appends one BezierNode for each segment the arc yields. It returns this so calls can be
        /// chained.
        /// </summary>
        public GarmenixPathFigure AddGeometry(EllipticalArc paths)
        {
            foreach (BezierSegment3 item in paths.ToBezierSegments())
            {
                BezierNode shape = new BezierNode(item);
                this.AddChild(shape);
            }
            return this;
        }

        /// <summary>
        /// Every child must implement ITransformable or the cast throws. Segments are changed in
        /// place.
        /// </summary>
        public void Transform(Transform2D padding)
        {
            for (int i = 0; i < ChildCount(); i++)
            {
                ((ITransformable)this[i]).Transform(padding);
            }
        }

        /// <summary>
        /// Copies the closed flag and adds whatever each child's GetNode returns. Every child must
        /// implement INodeProvider.
        /// </summary>
        public GarmenixPathFigure Clone()
        {
            var res = new GarmenixPathFigure();
            res.mIsClosed = this.mIsClosed;
            for (int i = 0; i < this.ChildCount(); i++)
            {
                INodeProvider frLine = (INodeProvider)this[i];
                res.AddChild(frLine.GetNode());
            }
            return res;
        }

        /// <summary>
        /// Simplifies all shapes in the GarmenixPathFigure if all figures in path are GarmenixPolyLineSegment;
        /// </summary>
        /// <param name="round">Round level. Depend on scaling;</param>
        /// <returns>Return true if was successful;</returns>
        public bool SimplifySegments(int round)
        {
            int i, j;
            bool boCorrect = false;
            // An empty figure leaves boCorrect false, so it reports failure without changing
            // anything.
            for (i = 0; i < this.ChildCount(); i++)
            {
                if ((this[i] is GarmenixPolyLineSegment))
                {
                    boCorrect = true;
                }
                else
                {
                    boCorrect = false;
                    break;
                }
            }
            if (!boCorrect)
            {
                return false;
            }

            List<PointF> list = new List<PointF>();
            PointF prevPoint = PointF.Empty;

            // Points from all segments are merged into one list, so a segment's end point that
            // equals the next segment's start is dropped as a duplicate.
            for (j = 0; j < this.ChildCount(); j++)
            {
                foreach (PointF point in ((GarmenixPolyLineSegment)(this[j])).GetPoints())
                {
                    if (list.Count > 0)
                    {
                        // Differences are rounded to 'round' decimal digits and compared with the
                        // last kept point. E.g. with round=2, a kept point (1.000,1.000) and a
                        // next point (1.004,1.003) give dx=dy=0, so that point is dropped.
                        // Math.Round rejects digit counts outside 0–15.
                        float dx = (float)Math.Round(point.X - prevPoint.X, round);
                        float dy = (float)Math.Round(point.Y - prevPoint.Y, round);
                        if (dx.Equals(0) && dy.Equals(0))
                        {
                            continue;
                        }
                    }
                    list.Add(point);
                    prevPoint = point;
                }
            }

            // The points were already copied, so the old segments can now be disposed and replaced
            // by one polyline.
            this.ClearChildren();
            this.AddChild(new GarmenixPolyLineSegment(list));
            return true;
        }
    }

    [Serializable]
    internal sealed class GarmenixRadioButton : GarmenixCheckBox
    {
        public GarmenixRadioButton(PointF origin, string text, float width) : base(origin, text, width)
        {
        }

        public GarmenixRadioButton() : base()
        {
        }

        /// <summary>
        /// Sends radio buttons to VisitRadioButton instead of the check box handler, so visitors
        /// can draw them differently.
        /// </summary>
        public override void Accept(RenderVisitor factory)
        {
            if (IsVisible())
            {
                factory.VisitRadioButton(this);
            }
        }
    }
}
