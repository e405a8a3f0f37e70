using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Aspose.Rendering
{
    /// <summary>
    /// The canvas adds a render transform, clip and hyperlink to the node list.
    /// </summary>
    [Serializable]
    sealed class GarmenixCanvas : GarmenixCompositeNode, IGarmenixVisitable
    {
        public override void Accept( IGarmenixNodeVisitor visitor )
        {
            // Visitor hooks bracket the children, so the before and after calls always pair up.
            visitor.VisitBeforeCanvas( this );
            base.Accept( visitor );
            visitor.VisitAfterCanvas( this );
        }

        public GarmenixCanvas()
        { }

        public ZenviNor.Matrix RenderTransform
        {
            get
            {
                return this.mRenderTransform;
            }
            set
            {
                this.mRenderTransform = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the clip <see cref="GarmenixPath"/> in the <see cref="GarmenixCanvas"/>.
        /// </summary>
        public GarmenixPath Clip
        {
            get
            {
                return this.mClip;
            }
            set
            {
                this.mClip = value;
            }
        }

        public GarmenixHyperlink Hyperlink
        {
            get
            {
                return this.mHyperlink;
            }
            set
            {
                this.mHyperlink = value;
            }
        }

        /// <summary>
        /// Shallow copy: it shares the child list, matrix, clip and hyperlink with the original, so
        /// adding a node to the clone also changes the source canvas.
        /// </summary>
        public GarmenixCanvas Clone()
        {
            return MemberwiseClone() as GarmenixCanvas;
        }

        ZenviNor.Matrix mRenderTransform;
        GarmenixPath mClip;
        GarmenixHyperlink mHyperlink;
    }

    /// <summary>
    /// Represents a checkbox in the widget annotation.
    /// </summary>
    [Serializable]
    class GarmenixCheckBox : GarmenixFormField
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:GarmenixCheckBox"/> class.
        /// </summary>
        /// <param name="pos">Position of the checkbox.</param>
        /// <param name="fullName">The name of the field.</param>
        /// <param name="size">Size of the checkbox.</param>
        public GarmenixCheckBox( PointF pos, string fullName, float size ) : base( pos, fullName )
        {
            mSize = size;
        }

         public GarmenixCheckBox()
        { }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The <see cref="T:IGarmenixNodeVisitor"/> instance.</param>
        public override void Accept( IGarmenixNodeVisitor visitor )
        {
            // A checkbox is a leaf and makes one visitor call.
            visitor.VisitCheckBox( this );
        }

        /// <summary>
        /// Calculates the bounding rectangle of the <see cref="T:GarmenixFormField"/>.
        /// </summary>

        public override RectangleF Bounds
        {
            get
            {
                // The checkbox is square: the box runs from the location with Size for both width
                // and height.
                return new RectangleF( this.Location,
                    new SizeF( ( float )this.Size, ( float )this.Size ) );
            }
        }

        public bool Value
        {
            get { return this.mValue; }
            set { this.mValue = value; }
        }

        public float Size
        {
            get { return this.mSize; }
            set { this.mSize = value; }
        }

        // Is the checkbox checked
        bool mValue;
        float mSize;
    }

    /// <summary>
    /// Represents a node that contains other nodes.
    /// </summary>
    [Serializable]
    abstract class GarmenixCompositeNode : GarmenixNode
    {
        /// <summary>
        /// Readonly and created once, so the list reference is never null and clones share it.
        /// </summary>
        readonly List<GarmenixNode> mChildren = new List<GarmenixNode>();

        /// <summary>
        /// Initializes a new instance of the <see cref="T:GarmenixCompositeNode"/> class.
        /// </summary>
        protected GarmenixCompositeNode()
        {
        }

        /// <summary>
        /// Calls the appropriate visit method of <see cref="IGarmenixNodeVisitor"/> instance.
        /// </summary>
        /// <param name="visitor">The <see cref="IGarmenixNodeVisitor"/> instance.</param>
        public override void Accept( IGarmenixNodeVisitor visitor )
        {
            // An index loop over the live count; nodes added during the visit are still visited,
            // and removing one can cause a sibling to be skipped.
            for ( int i = 0; i < mChildren.Count; i++ )
            {
                GarmenixNode node = mChildren[ i ];
                node.Accept( visitor );
            }
        }

        public void Insert( int index, GarmenixNode node )
        {
            // Parent is set before insertion; nothing removes the node from an earlier parent, so
            // it can be in two lists while pointing at only the newest.
            node.Parent = this;
            this.mChildren.Insert( index, node );
        }

        /// <summary>
        /// Appends a child node to this composite node.
        /// </summary>
        /// <param name="node">A <see cref="GarmenixNode"/> to add.</param>
        /// <returns>The index where the node has been inserted.</returns>
        public int Add( GarmenixNode node )
        {
            node.Parent = this;
            // The non-generic IList.Add is used because it returns the new index, which is the old
            // count.
            return ( ( IList )this.mChildren ).Add( node );
        }

        /// <summary>
        /// Deletes the child node of this composite node.
        /// </summary>
        /// <param name="node">A <see cref="GarmenixNode"/> to delete.</param>
        public void Remove( GarmenixNode node )
        {
            // Only the first matching entry is removed, and a node that is absent is ignored.
            int index = this.mChildren.IndexOf( node );
            if ( index != -1 )
            {
                node.Parent = null;
                this.mChildren.RemoveAt( index );
            }
        }

        /// <summary>
        /// Appends an array of child nodes to this composite node.
        /// </summary>
        /// <param name="nodes">The <see cref="GarmenixNode"/> to add.</param>
        public void AddRange( GarmenixNode[] nodes )
        {
            for ( int i = 0; i < nodes.Length; i++ )
            {
                this.Add( nodes[ i ] );
            }
        }

        /// <summary>
        /// Deletes the child nodes of this composite node.
        /// </summary>
        public void Clear()
        {
            // Clear leaves each child's Parent pointing here, unlike Remove.
            this.mChildren.Clear();
        }

        /// <summary>
        /// Gets a child node by index.
        /// </summary>
        /// <value>An <see cref="GarmenixNode"/> at the indexed position.</value>
        public GarmenixNode this[ int index ]
        {
            get
            {
                return this.mChildren[ index ];
            }
        }

        /// <summary>
        /// Gets the children count.
        /// </summary>
        /// <value>
        /// The children count.
        /// </value>
        public int ChildrenCount
        {
            get
            {
                return this.mChildren.Count;
            }
        }

        internal int IndexOf( GarmenixNode node )
        {
            return this.mChildren.IndexOf( node );
        }

        /// <summary>
        /// The node's own transform runs first, then every child updates the same start and end
        /// points in turn, so the result builds up in child order.
        /// </summary>
        public override void Transform( ref PointF pntStart, ref PointF pntEnd, ZenviNor.Matrix matrix )
        {
            base.Transform( ref pntStart, ref pntEnd, matrix );

            foreach ( GarmenixNode node in this.mChildren )
            {
                node.Transform( ref pntStart, ref pntEnd, matrix );
            }
        }
    }

    /// <summary>
    /// Represents a group of nodes.
    /// </summary>
    [Serializable]
    sealed class GarmenixGroup : GarmenixCompositeNode
    {
        public GarmenixGroup()
        { }
        
        /// <summary>
        /// Calls the appropriate visit method of <see cref="IGarmenixNodeVisitor"/> instance.
        /// </summary>
        /// <param name="visitor">The <see cref="IGarmenixNodeVisitor"/> instance.</param>
        public override void Accept( IGarmenixNodeVisitor visitor )
        {
            // A false result skips both the children and the after call, which prunes the whole
            // subtree.
            if ( visitor.VisitBeforeGroup( this ) )
            {
                base.Accept( visitor );

                visitor.VisitAfterGroup( this );
            }
        }

        public object Tag
        {
            get
            {
                return mTag;
            }
            set
            {
                mTag = value;
            }
        }

        object mTag;
    }
}
