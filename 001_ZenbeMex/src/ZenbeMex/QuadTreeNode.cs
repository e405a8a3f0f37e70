/*
 * Base for a quadtree over a rectangular region. Derived classes supply the links to parent and
 * children. Subdivide splits a node's region and cell counts among its four children, giving each
 * child a quadrant number and a path code. NextLeaf and FindNeighbor move to the following node in
 * the order NorthWest, NorthEast, SouthWest, SouthEast. FindAtLevel jumps to a node by level and
 * quadrant, and FindLeaf descends to the node holding a point. Every descent continues while
 * IsLeaf is true and stops at the first node where it is false, so IsLeaf must be set on nodes
 * whose children exist. The child accessors must return ready node objects before Subdivide fills
 * them.
 */
using System;

namespace ZenbeMex
{
    internal abstract class QuadTreeNode
    {
        public bool IsLeaf;
        /// <summary>
        /// The index of this node within its siblings (0 to 3), or 0 if this node is the root of the quadtree.
        /// </summary>
        public int Quadrant;
        public int Depth;
        public int Level;
        public Layout2 Tile;
        /// <summary>
        /// Subdivide gives the NorthWest child its parent's value, the NorthEast and SouthWest
        /// children one more, and the SouthEast child two more.
        /// </summary>
        public int Generation;
        /// <summary>
        /// Base-4 path from the root: each subdivision appends the quadrant, so the root's
        /// SouthEast child has code 3 and that child's NorthEast child has code 13.
        /// </summary>
        public int Code;
        public int CellWidth;
        public int CellHeight;
        public int OriginX;
        public int OriginY;
        public int RegionWidth;
        public int RegionHeight;
        public int LeafCount;
        public int Weight;
        public abstract QuadTreeNode Parent();
        public abstract QuadTreeNode ChildNorthWest();
        public abstract QuadTreeNode ChildNorthEast();
        public abstract QuadTreeNode ChildSouthWest();
        public abstract QuadTreeNode ChildSouthEast();
        public abstract IIndexed LeftEdge();
        public abstract IIndexed RightEdge();
        /// <summary>
        /// Attaches the two edge values and returns the node the constructor's loop continues from.
        /// </summary>
        protected internal abstract QuadTreeNode SetEdges(IIndexed p0, IIndexed p1);
        public QuadTreeNode() { }
        /// <summary>
        /// The first two arguments become the region size, while OriginX and OriginY stay 0.
        /// SetEdges is abstract, so a derived override runs here before the derived constructor
        /// body.
        /// </summary>
        public QuadTreeNode(int x0, int y0, int width, int height, int depth, IIndexed[] cArray, IIndexed[] mArray)
        {
            this.RegionWidth = x0;
            this.RegionHeight = y0;
            this.CellWidth = width;
            this.CellHeight = height;
            this.Level = depth;
            var node = this;
            for (var i = 0; i < depth; i++)
            {
                // Picks the edge entry for the current node's Level minus one, clamped to the last
                // entry; with Level 3 and a two-entry array it takes index 1. Both arrays need at
                // least one entry when depth is above 0.
                var cIndex = node.Level <= cArray.Length ? node.Level - 1 : cArray.Length - 1;
                var mIndex = node.Level <= mArray.Length ? node.Level - 1 : mArray.Length - 1;
                node = node.SetEdges(cArray[cIndex], mArray[mIndex]);
            }
        }

        public virtual QuadTreeNode NextLeaf()
        {
            // A node at depth 0 has no successor.
            if (Depth == 0)
            {
                return null;
            }

            var node = this;
            do
            {
                // Climbs until an ancestor's Level differs from this node's Level, returning null
                // if the root is passed first.
                node = node.Parent();
                if (node == null)
                {
                    return null;
                }
            } while (node.Level == Level);

            // Takes that ancestor's NorthEast child and descends through NorthWest children while
            // IsLeaf is true.
            node = node.ChildNorthEast();
            while (node.IsLeaf)
            {
                node = node.ChildNorthWest();
            }

            return node;
        }

        /// <summary>
        /// Initializes the four children of this node.
        /// </summary>
        protected internal virtual void Subdivide()
        {
            // Children get the ceiling half of the parent's cells, and the NorthWest pair get
            // ceiling halves of the region, so the two halves always add back to the parent's
            // size. For example, CellWidth 5 and RegionWidth 9 give c0 3 cells and width 4, and c1
            // 2 cells and width 5 starting at OriginX + 4.
            var c0 = ChildNorthWest();
            var c1 = ChildNorthEast();
            var c2 = ChildSouthWest();
            var c3 = ChildSouthEast();

            c0.Depth = Depth + 1;
            // Shift binds more loosely than addition, so this is (CellWidth + 1) >> 1, the
            // rounded-up half.
            c0.CellWidth = CellWidth + 1 >> 1;
            c0.CellHeight = CellHeight + 1 >> 1;
            c0.OriginX = OriginX;
            c0.OriginY = OriginY;
            c0.RegionWidth = (CellWidth + RegionWidth + 1 >> 1) - c0.CellWidth;
            c0.RegionHeight = (CellHeight + RegionHeight + 1 >> 1) - c0.CellHeight;
            // The NorthWest child of a quadrant-0 node drops one Level, while all other children
            // keep the parent's Level; c0's own Quadrant is not assigned here and keeps its
            // existing value.
            c0.Level = Quadrant == 0 ? Level - 1 : Level;
            c0.Generation = Generation;
            c0.Code = Code << 2;

            c1.Quadrant = 1;
            c1.Depth = c0.Depth;
            c1.CellWidth = CellWidth >> 1;
            c1.CellHeight = c0.CellHeight;
            c1.OriginX = OriginX + c0.RegionWidth;
            c1.OriginY = OriginY;
            c1.RegionWidth = (CellWidth + RegionWidth >> 1) - c1.CellWidth;
            c1.RegionHeight = c0.RegionHeight;
            c1.Level = Level;
            c1.Generation = Generation + 1;
            c1.Code = (Code << 2) + 1;

            c2.Quadrant = 2;
            c2.Depth = c0.Depth;
            c2.CellWidth = c0.CellWidth;
            c2.CellHeight = CellHeight >> 1;
            c2.OriginX = OriginX;
            c2.OriginY = OriginY + c0.RegionHeight;
            c2.RegionWidth = c0.RegionWidth;
            c2.RegionHeight = (CellHeight + RegionHeight >> 1) - c2.CellHeight;
            c2.Level = Level;
            c2.Generation = Generation + 1;
            c2.Code = (Code << 2) + 2;

            c3.Quadrant = 3;
            c3.Depth = c0.Depth;
            c3.CellWidth = c1.CellWidth;
            c3.CellHeight = c2.CellHeight;
            c3.OriginX = c1.OriginX;
            c3.OriginY = c2.OriginY;
            c3.RegionWidth = c1.RegionWidth;
            c3.RegionHeight = c2.RegionHeight;
            c3.Level = Level;
            c3.Generation = Generation + 2;
            c3.Code = (Code << 2) + 3;
        }

        /// <summary>
        /// Returns the next node in NorthWest, NorthEast, SouthWest, SouthEast order, or null when
        /// the order ends or the level changes. Quadrants 1 and 2 assume a parent exists. Calling
        /// it on a node whose IsLeaf is true throws.
        /// </summary>
        public virtual QuadTreeNode FindNeighbor()
        {
            if (IsLeaf)
            {
                throw new ArgumentException();
            }

            switch (Quadrant)
            {
                case 0:
                    {
                        var node = Parent();
                        if (node == null || node.Level != Level)
                        {
                            return null;
                        }

                        return node.ChildNorthEast();
                    }
                case 1:
                    return Parent().ChildSouthWest();
                case 2:
                    return Parent().ChildSouthEast();
                case 3:
                    {
                        // A SouthEast node climbs past every SouthEast ancestor, takes the sibling
                        // after the first other ancestor, then descends its NorthWest children
                        // while IsLeaf holds. The root's quadrant is 0, so the climb stops there
                        // at the latest.
                        var node = this;
                        do
                        {
                            node = node.Parent();
                        } while (node.Quadrant == 3);

                        switch (node.Quadrant)
                        {
                            case 0:
                                node = node.Parent();
                                if (node == null || node.Level != Level)
                                {
                                    return null;
                                }

                                node = node.ChildNorthEast();
                                break;
                            case 1:
                                node = node.Parent().ChildSouthWest();
                                break;
                            case 2:
                                node = node.Parent().ChildSouthEast();
                                break;
                            default:
                                throw new InvalidOperationException("unknown quadrant");
                        }

                        while (node.IsLeaf)
                        {
                            node = node.ChildNorthWest();
                        }

                        return node;
                    }
                default:
                    throw new InvalidOperationException("unknown quadrant");
            }
        }

        /// <summary>
        /// Returns the node at a given level and quadrant code.
        /// </summary>
        public virtual QuadTreeNode FindAtLevel(int j, int i)
        {
            var node = this;

            // j must lie between 0 and this node's Level. The method moves to level j through
            // NorthWest children or parents, then takes the child that i selects (1 NorthEast, 2
            // SouthWest, 3 SouthEast). An i of 0, or any value other than 1 to 3, leaves the node
            // as reached.
            if (j > node.Level || j < 0)
            {
                throw new ArgumentException("j not in legal bounds");
            }

            if (j == node.Level && i == node.Code)
            {
                return node;
            }

            // A node with a non-zero code starts from its parent, so the search begins above this
            // node.
            if (node.Code != 0)
            {
                node = node.Parent();
            }
            while (node.Level > j)
            {
                node = node.ChildNorthWest();
            }
            while (node.Level < j)
            {
                node = node.Parent();
            }

            const int bitmask1 = 1;
            const int bitmask2 = 2;
            const int bitmask3 = 3;

            switch (i)
            {
                case 0:
                    {
                        break;
                    }
                case bitmask1:
                    node = node.ChildNorthEast();
                    break;
                case bitmask2:
                    node = node.ChildSouthWest();
                    break;
                case bitmask3:
                    node = node.ChildSouthEast();
                    break;
            }

            return node;
        }

        /// <summary>
        /// Gets the node by coordinates.
        /// </summary>
        /// <param name="x">The x-coordinate.</param>
        /// <param name="y">The y-coordinate.</param>
        public virtual QuadTreeNode FindLeaf(int x, int y)
        {
            // The point must lie inside this node's region; origin edges are inclusive and far
            // edges exclusive.
            if (x < OriginX || y < OriginY || x >= OriginX + RegionWidth || y >= OriginY + RegionHeight)
            {
                throw new ArgumentException();
            }

            var node = this;
            while (node.IsLeaf)
            {
                // The SouthEast child's origin is the split point. With a region from 0 to 9 split
                // at width 4, x = 3 goes west and x = 4 goes east.
                var middle = node.ChildSouthEast();
                if (x < middle.OriginX)
                {
                    if (y < middle.OriginY)
                    {
                        node = node.ChildNorthWest();
                    }
                    else
                    {
                        node = node.ChildSouthWest();
                    }
                }
                else if (y < middle.OriginY)
                {
                    node = node.ChildNorthEast();
                }
                else
                {
                    node = node.ChildSouthEast();
                }
            }

            return node;
        }

        public override string ToString()
        {
            return "[x=" + this.RegionWidth + ",y=" + this.RegionHeight + ",rw=" + this.OriginX + ",rh=" + this.OriginY + ",cx=" + this.CellWidth + ",cy=" + this.CellHeight + ",qt=" + this.Code + ",q=" + this.Quadrant + ",leaf=" + this.IsLeaf + ",lvl=" + this.Depth + ",dp=" + this.Level + ",C=" + this.LeafCount + ",TC=" + this.Weight + ",Data=" + this.Tile;
        }
    }
}
