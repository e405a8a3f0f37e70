/*
 * Keeps items in a dictionary whose keys are insertion indices (0, 1, 2 and so on) and can split
 * them at a position into two new nodes wrapped in a SplitResult. Enumeration yields
 * KeyValuePair<int, object> entries, so every consumer reads and casts the Value. A SplitResult
 * stores null in place of an empty half, so callers must check GetLeft and GetRight for null.
 */
using System.Collections;
using System.Collections.Generic;

internal class BoundsNode
{
    /// <summary>
    /// This is index-to-item dictionary
    /// </summary>
    internal Dictionary<int, object> AttributionDefinitions = new Dictionary<int, object>();

    public BoundsNode()
    {
    }

    public BoundsNode(PathBuilder5 attribDefinition)
    {
        // Using the current Count as the key gives the first item key 0. Nothing is ever removed,
        // so a key can never repeat.
        AttributionDefinitions.Add(AttributionDefinitions.Count, attribDefinition);
    }

    /// <summary>
    /// Calculated bounds of the collection
    /// </summary>
    /// <returns></returns>
    public virtual FloatRect MCalculateBounds()
    {
        var objects = GetEnumerator();
        // An empty collection yields default(FloatRect) without entering the loop.
        if (!objects.MoveNext())
            return default(FloatRect);
        var res = default(FloatRect);
        do
        {
            var o = (GeometryMath2) ((KeyValuePair<int, object>) objects.Current).Value;
            var bounds = default(FloatRect);
            bounds.Inflate(res.GetWidth(), res.GetHeight());
        } while (objects.MoveNext());

        return res;
    }

    public virtual void Add(IScalable item)
    {
        // Same keying rule as the constructor: the new key equals the count before insertion, so
        // after three adds the keys are 0, 1 and 2.
        AttributionDefinitions.Add(AttributionDefinitions.Count, item);
    }

    /// <summary>
    /// Splits the collection into two parts at the given position
    /// </summary>
    public virtual SplitResult SplitAt(float position)
    {
        // Each entry is cast to IScalable here, so an item added through the PathBuilder5
        // constructor must also implement IScalable, or the cast throws InvalidCastException.
        var objects = (IEnumerator) AttributionDefinitions.GetEnumerator();
        var left = new BoundsNode();
        var right = new BoundsNode();
        while (objects.MoveNext())
        {
            var item = (IScalable) ((KeyValuePair<int, object>) objects.Current).Value;
            // A null result means the item was not split and is placed whole on one side.
            // Otherwise its parts are distributed between the two new nodes.
            ObjectPair parts = item.Scale(position);
            if (parts == null)
            {
                var bounds = default(FloatRect);
                if (bounds.GetY() > position)
                {
                    right.Add(item);
                }
                else if (bounds.GetY() == position)
                {
                    if (bounds.GetHeight() != 0f)
                        right.Add(item);
                }
                else
                {
                    left.Add(item);
                }
            }
            else
            {
                IScalable[] rightItems = parts.RightItems;
                for (int i = 0; i < rightItems.Length; i++)
                    left.Add(rightItems[i]);
                IScalable[] leftItems = parts.LeftItems;
                for (int i = 0; i < leftItems.Length; i++)
                    right.Add(leftItems[i]);
            }
        }

        return new SplitResult(left, right);
    }

    /// <summary>
    /// Enumerate all objects of collection
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator GetEnumerator()
    {
        var enumerator = (IEnumerator) AttributionDefinitions.GetEnumerator();
        return enumerator;
    }

    /// <summary>
    /// Calculates count of objects in collection
    /// </summary>
    /// <returns></returns>
    public virtual int GetCount()
    {
        var count = AttributionDefinitions.Count;
        return count;
    }

    internal sealed class SplitResult
    {
        private readonly BoundsNode _left;
        private readonly BoundsNode _right;

        public SplitResult(BoundsNode left, BoundsNode right)
        {
            // A side that is null or holds no items is stored as null rather than as an empty
            // node.
            if (left != null && left.GetCount() > 0)
                _left = left;
            else
                _left = null;
            if (right != null && right.GetCount() > 0)
                _right = right;
            else
                _right = null;
        }

        public BoundsNode GetLeft()
        {
            return _left;
        }

        public BoundsNode GetRight()
        {
            return _right;
        }
    }
}
