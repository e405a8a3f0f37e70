/*
 * Produces new Bezier curves instead of changing this one: a copy with new properties keeps the
 * points, and a copy with new points keeps the properties and EntityUID.
 */
using ZenviNor.Primitives;

namespace ZenviNor.FileFormats.Iges.Drawables
{
   public partial class BezierCurve : IgesDrawableBase, IBezierCurve, IIgesDrawable, IVisitable2
   {
      public override IIgesDrawable GetNewPropsDrawable(IDrawableProperties props)
      {
          // The UID is not carried over here, unlike in the transformed copy.
          return new BezierCurve(props, this.AllPoints);
      }

      #region ITransformable Members

      public override IIgesDrawable GetTransformedDrawable(Point3D[] newPoints)
      {
          return new BezierCurve(this.props, newPoints) { EntityUID = this.EntityUID };
      }

      #endregion

      #region IVisitable2 Members

      void IVisitable2.Handle(IEntityAcceptor visitor)
      {
         // The cast makes the visitor's IBezierCurve overload of Accept run.
         visitor.Accept((IBezierCurve)this);
      }

      #endregion
   }
}
