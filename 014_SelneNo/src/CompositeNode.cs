using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

/// <summary>
/// Base class for all groups.
/// </summary>
[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal abstract class CompositeNode : SceneNode
{
    /// <summary>
    /// With opt-in serialization only members marked JsonProperty are written, so the child list
    /// travels with the node.
    /// </summary>
    [JsonProperty] private List<SceneNode> mChildren = new List<SceneNode>();

    /// <summary>
    /// Gets the children.
    /// </summary>
    /// <value>The children.</value>
    private List<SceneNode> Children
    {
        get { return mChildren; }
    }

    /// <summary>
    /// Get the number of children of this instance.
    /// </summary>
    public virtual int ChildCount()
    {
        return Children.Count;
    }

    /// <summary>
    /// Gets the child at the specified index.
    /// </summary>
    [IndexerName("ChildrenIndexer")]
    public virtual SceneNode this[int index]
    {
        get { return Children[index]; }
        set
        {
            // The replaced child is detached before the new one is attached. A null value is
            // stored as an empty slot with no parent set.
            var old = Children[index];
            if (old != null)
                old.SetParent(null);
            old = value;
            if (old != null)
                old.SetParent(this);
            Children[index] = old;
        }
    }

    /// <summary>
    /// Apply this instance to the specified visitor.
    /// </summary>
    /// <param name="visitor">Object providing Visitor Design Pattern.</param>
    public override void __nd0648ff5de115ffec6462e08(ElementVisitor visitor)
    {
        // A group that is not displayed skips all of its children.
        if (IsDisplayed()
        )
        {
            for (int i = 0; i < ChildCount(); i++)
            {
                var child = this[i];
                if (child == null)
                    continue;
                // IValueHolder passes through unchanged. Any other failure is wrapped in an
                // ArgumentException whose message is the child's type name, with the original kept
                // as the inner exception.
                try
                {
                    child.__nd0648ff5de115ffec6462e08(visitor);
                }
                catch (IValueHolder)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ArgumentException(child.GetType().ToString(), ex);
                }
            }
        }
    }

    /// <summary>
    /// Inserts the child into the group.
    /// </summary>
    /// <param name="atIndex">At index.</param>
    /// <param name="childAt">The child at.</param>
    public virtual void InsertChild(int atIndex, SceneNode childAt)
    {
        childAt.SetParent(this);
        Children.Insert(atIndex, childAt);
    }

    /// <summary>
    /// Appends the child into the group.
    /// </summary>
    /// <param name="childAt">The child at.</param>
    public virtual int AddChild(SceneNode childAt)
    {
        childAt.SetParent(this);
        // The non-generic IList.Add is used because it returns the index of the new child.
        return ((IList)Children).Add(childAt);
    }

    /// <summary>
    /// Removes the specified child from the group.
    /// </summary>
    /// <param name="child">The child.</param>
    public virtual void RemoveChild(SceneNode child)
    {
        var index = Children.IndexOf(child);
        // A node that is not a child is ignored and keeps its parent.
        if (index != -1)
        {
            child.SetParent(null);
            Children.RemoveAt(index);
        }
    }

    /// <summary>
    /// Appends the specified children.
    /// </summary>
    /// <param name="children">The children.</param>
    public void AddChildren(SceneNode[] children)
    {
        for (var i = 0; i < children.Length; i++)
            AddChild(children[i]);
    }

    /// <summary>
    /// Clear's all children of this instance.
    /// </summary>
    public virtual void ClearChildren()
    {
        // Children are disposed before the list is emptied. Parent links are not reset here.
        DisposeChildren();
        Children.Clear();
    }

    /// <summary>
    /// Indexes of child drawable object.
    /// </summary>
    internal int IndexOfChild(SceneNode child)
    {
        return Children.IndexOf(child);
    }

    /// <summary>
    /// Adjusts a rectangle to reflect the bounds of this object and its children.
    /// </summary>
    /// <param name="min">The left-most, top-most point of the drawable object.</param>
    /// <param name="max">The right-most, bottom-most point of the drawable object.</param>
    /// <param name="transform">Shape transform.</param>
    public override void __ne456776b0aceee722e944f52(ref PointF min, ref PointF max, TransformMatrix transform)
    {
        // The running box starts inverted, so the first child's bounds replace it on every side.
        var tempMin = new PointF(float.MaxValue, float.MaxValue);
        var tempMax = new PointF(float.MinValue, float.MinValue);
        // The base fills min and max with this node's own bounds first, and each child can then
        // only widen them. For example, own (0,0)-(10,10) and a child at (5,5)-(20,8) give
        // (0,0)-(20,10).
        base.__ne456776b0aceee722e944f52(ref min, ref max, transform);
        for (var i = 0; i < ChildCount(); i++)
        {
            this[i].__ne456776b0aceee722e944f52(ref tempMin, ref tempMax, transform);
            min.X = Math.Min(tempMin.X, min.X);
            min.Y = Math.Min(tempMin.Y, min.Y);
            max.X = Math.Max(tempMax.X, max.X);
            max.Y = Math.Max(tempMax.Y, max.Y);
            tempMin = min;
            tempMax = max;
        }
    }

    /// <summary>
    /// Clears and disposes the children of this instance.
    /// </summary>
    protected override void OnLoad()
    {
        // Existing children are disposed and removed before the base load runs.
        ClearChildren();
        base.OnLoad();
    }

    private void DisposeChildren()
    {
        // Null slots left by the indexer are skipped.
        foreach (var child in mChildren)
        {
            if (child != null)
                child.Dispose();
        }
    }
}
