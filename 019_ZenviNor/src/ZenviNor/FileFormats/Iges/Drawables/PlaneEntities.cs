/*
 * Drawable IGES entities built on a shared base that holds drawing properties, a point array and
 * an entity UID. Each derived type answers a transform or a property change by returning a new
 * instance, and leaves the current one unchanged. Each Handle casts to its specific interface so
 * that IEntityAcceptor runs the matching Accept overload. TextDrawable computes its four corner
 * points from an origin, an angle, a width and a height.
 */
using System;
using ZenviNor.Extensions;
using ZenviNor.Primitives;
using System.Numerics;

namespace ZenviNor.FileFormats.Iges.Drawables
{
    #region	--- primitive entity class ---

    /// <summary>
    /// a base of an entity in it's drawable copy (for render rooposes)
    /// </summary>
    public abstract class IgesDrawableBase : IIgesDrawable, IDrawingEntity
    {
        /// <summary>
        /// Protected so that derived constructors can fill these after the base constructor runs,
        /// as TextDrawable does with points.
        /// </summary>
        protected IDrawableProperties props;
        protected Point3D[] points;
        private string _entityUID;

        /// <summary>
        /// In this file, implementations keep props and copy EntityUID onto the result.
        /// </summary>
        public abstract IIgesDrawable GetTransformedDrawable(Point3D[] newPoints);

        /// <summary>
        /// In this file, implementations keep the points but leave EntityUID unset on the result.
        /// </summary>
        public abstract IIgesDrawable GetNewPropsDrawable(IDrawableProperties props);

        protected IgesDrawableBase(IDrawableProperties properties, Point3D[] pointList)
        {
            this.points = pointList;
            this.props = properties;
        }

        /// <summary>
        /// Points come from the other drawable's AllPoints and not from an array argument.
        /// </summary>
        protected IgesDrawableBase(IIgesDrawable drawable, IDrawableProperties properties)
        {
            this.props = properties;
            this.points = drawable.AllPoints;
        }

        #region IDrawable Members

        /// <summary>
        /// gives access to the drawing properties of the entity
        /// </summary>
        public IDrawableProperties Properties { get { return props; } }


        /// <summary>
        /// gives access to all entity't point collection
        /// </summary>
        public Point3D[] AllPoints
        {
            // The held array itself is returned, so writing to its elements changes this entity's
            // geometry.
            get { return this.points; }
        }

        public string EntityUID
        {
            get { return this._entityUID; }
            set { this._entityUID = value; }
        }

        #endregion

        #region IDrawingEntity members
        /// <summary>
        /// EntityUID is never set by a constructor, so Id stays null until it is assigned.
        /// </summary>
        public string Id
        {
            get { return this.EntityUID; }
        }
        #endregion
    }
    #endregion

    public partial class Polygon : IgesDrawableBase, IPolygon, IIgesDrawable, IVisitable2
    {
        public override IIgesDrawable GetNewPropsDrawable(IDrawableProperties props)
        {
            return new Polygon(props, this.AllPoints);
        }

        public override IIgesDrawable GetTransformedDrawable(Point3D[] newPoints)
        {
            // The object initializer carries the UID to the transformed copy.
            return new Polygon(this.props, newPoints) { EntityUID = this.EntityUID };
        }

        #region IVisitable2 Members

        void IVisitable2.Handle(IEntityAcceptor visitor)
        {
            visitor.Accept((IPolygon)this);
        }

        #endregion
    }

    //open polyLine
    public partial class Polyline : IgesDrawableBase, IPolyline, IIgesDrawable, IVisitable2
    {
        public override IIgesDrawable GetNewPropsDrawable(IDrawableProperties props)
        {
            return new Polyline(props, this.AllPoints);
        }

        public override IIgesDrawable GetTransformedDrawable(Point3D[] newPoints)
        {
            // Same pattern as Polygon: the transformed copy keeps props and the UID.
            return new Polyline(this.props, newPoints) { EntityUID = this.EntityUID };
        }

        #region IVisitable2 Members

        void IVisitable2.Handle(IEntityAcceptor visitor)
        {
            visitor.Accept((IPolyline)this);
        }

        #endregion
    }

    public class TextDrawable : IgesDrawableBase, ITextDrawable, IIgesDrawable, IVisitable2
    {
        private TextOrientation _orientation;
        private TextMirrioring _mirrioring;
        private string _text;

        /// <summary>
        /// The base receives null points, and the points are then built here. The angle is in
        /// radians. Corner one lies at height along angle plus 90 degrees, corner three at width
        /// along angle, and corner two is their sum. Example: origin (1,1,0), angle 0, width 4,
        /// height 2 gives (1,1), (1,3), (5,3), (5,1); the 1 is only near 1, since cos(π/2) is not
        /// exactly zero.
        /// </summary>
        public TextDrawable(string text, Point3D origin, double angle, double width, double height, IDrawableProperties properties)
            : base(properties, null)
        {
            this._text = text;
            this._orientation = TextOrientation.Horizontal;
            this._mirrioring = TextMirrioring.None;

            this.props = properties;
            double p1x = height * System.Math.Cos(angle + Math.PI / 2);
            double p1y = height * System.Math.Sin(angle + Math.PI / 2);
            double p2x = width * System.Math.Cos(angle);
            double p2y = width * System.Math.Sin(angle);
            double p3x = p1x + p2x;
            double p3y = p1y + p2y;
            this.points = new Point3D[]
            {
                origin,
                new Point3D(p1x + origin.X, p1y + origin.Y, origin.Z),
                new Point3D(p3x + origin.X, p3y + origin.Y, origin.Z),
                new Point3D(p2x + origin.X, p2y + origin.Y, origin.Z)
            };
        }

        /// <summary>
        /// A transformed copy: properties, text, orientation and mirroring are kept, and only the
        /// points are new.
        /// </summary>
        private TextDrawable(TextDrawable text, Point3D[] points)
            : base(text.Properties, points)
        {
            this._text = text.Text;
            this._orientation = text.Orientation;
            this._mirrioring = text.Mirrioring;
        }

        /// <summary>
        /// A restyled copy that keeps the points and text fields, but EntityUID is not copied.
        /// </summary>
        private TextDrawable(IDrawableProperties props, TextDrawable other)
            : base(other, props)
        {
            this._text = other.Text;
            this._orientation = other.Orientation;
            this._mirrioring = other.Mirrioring;
        }

        #region ITextDrawable Members

        public TextOrientation Orientation
        {
            get { return this._orientation; }
        }

        public TextMirrioring Mirrioring
        {
            get { return this._mirrioring; }
        }

        public string Text
        {
            get { return this._text; }
        }

        public Point3D Origin
        {
            // These four getters depend on the corner order the constructor uses, so points passed
            // to GetTransformedDrawable must have at least four entries in that same order.
            get { return this.AllPoints[0]; }
        }

        public Point3D EndBottomLine
        {
            get { return this.AllPoints[3]; }
        }

        public Point3D UpperLeft
        {
            get { return this.AllPoints[1]; }
        }

        public Point3D UpperRight
        {
            get { return this.AllPoints[2]; }
        }

        #endregion


        public override IIgesDrawable GetTransformedDrawable(Point3D[] newPoints)
        {
            return new TextDrawable(this, newPoints) { EntityUID = this.EntityUID };
        }

        public override IIgesDrawable GetNewPropsDrawable(IDrawableProperties props)
        {
            // Unlike GetTransformedDrawable, this does not copy the UID.
            return new TextDrawable(props, this);
        }

        #region IVisitable2 Members

        void IVisitable2.Handle(IEntityAcceptor visitor)
        {
            // The cast makes the visitor's ITextDrawable overload of Accept run.
            visitor.Accept((ITextDrawable)this);
        }

        #endregion
    }
}
