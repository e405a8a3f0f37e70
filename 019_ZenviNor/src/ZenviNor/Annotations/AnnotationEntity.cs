using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Primitives;

namespace ZenviNor.Annotations
{
    /// <summary>
    /// Represents annotation Entity
    /// </summary>
    [ComVisible(false)]
    public class AnnotationEntity
    {
        /// <summary>
        /// Annotation Entity Id
        /// </summary>
        private Guid annotationId;
        
        /// <summary>
        /// Target Entity to annotate
        /// </summary>
        private IAnnotateable entity;
        
        /// <summary>
        /// Annotation Text
        /// </summary>
        private string text;
        
        /// <summary>
        /// Annotation Text Size
        /// </summary>
        private int textSize;
        
        /// <summary>
        /// Annotation Entity Color
        /// </summary>
        private Color color;
        
        /// <summary>
        /// Annotation Insertion Point
        /// </summary>
        private Point3D insertionPoint;
        
        /// <summary>
        /// Annotation End Point
        /// </summary>
        private Point3D endPoint;
        
        /// <summary>
        /// Private middle point relative to target entity passed for further uses
        /// </summary>
        private Point3D middlePoint;

        /// <summary>
        /// Private secondary point relative to target entity passed for further uses
        /// </summary>
        private Point3D edgeMiddlePoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationEntity"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public AnnotationEntity(Guid id)
        {
            // The id is fixed at construction; Id has no public setter.
            this.SetId(id);
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        public Guid Id
        {
            get { return this.annotationId; }
        }

        /// <summary>
        /// Sets the id.
        /// </summary>
        /// <param name="id">The id.</param>
        private void SetId(Guid id)
        {
            this.annotationId = id;
        }

        /// <summary>
        /// Gets or sets the entity.
        /// </summary>
        /// <value>The entity.</value>
        public IAnnotateable Entity
        {
            get { return this.entity; }
            set { this.entity = value; }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }
        /// <summary>
        /// Gets or sets the size of the text.
        /// </summary>
        /// <value>The size of the text.</value>
        public int TextSize
        {
            get { return this.textSize; }
            set { this.textSize = value; }
        }
        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>The color.</value>
        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }
        /// <summary>
        /// Gets or sets the insertion point.
        /// </summary>
        /// <value>The insertion point.</value>
        public Point3D InsertionPoint
        {
            get { return this.insertionPoint; }
            set { this.insertionPoint = value; }
        }
        /// <summary>
        /// Gets or sets the end point.
        /// </summary>
        /// <value>The end point.</value>
        public Point3D EndPoint
        {
            get { return this.endPoint; }
            set { this.endPoint = value; }
        }

        /// <summary>
        /// Gets the middle point.
        /// </summary>
        internal Point3D GetMiddlePoint()
        {
            // Returns whatever was last stored: the builder's WithMiddlePoint value, or the point
            // computed in Build when a direction is set.
            return this.middlePoint;
        }

        /// <summary>
        /// Sets the middle point.
        /// </summary>
        /// <param name="middlePoint">The middle point.</param>
        internal void SetMiddlePoint(Point3D middlePoint)
        {
            this.middlePoint = middlePoint;
        }

        /// <summary>
        /// Gets the secondary point.
        /// </summary>
        internal Point3D GetSecondaryPoint()
        {
            // Nothing in this class fills this point; it stays at its default until
            // SetSecondaryPoint is called.
            return this.edgeMiddlePoint;
        }

        /// <summary>
        /// Sets the secondary point.
        /// </summary>
        /// <param name="middlePoint">The secondary point.</param>
        internal void SetSecondaryPoint(Point3D middlePoint)
        {
            this.edgeMiddlePoint = middlePoint;
        }
    }
}
