/*
 * Holds a dly attribute object behind an ItemBase2, exposes border and shading through it, and
 * reports EffectKindEnum.None as its kind. Equals and GetHashCode combine the base result with the
 * dly's own Equals and GetHashCode. Clone gives the copy its own dly from ataw, so the original
 * and the clone do not share attribute state.
 */
using System.Runtime.CompilerServices;

namespace ZenbeMex
{
    internal sealed class AttributeSet : ItemBase2
    {
        private dly attributes = new dly();

        public AttributeSet()
        {
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;

            return object.Equals(((AttributeSet)obj).GetAttributes(), GetAttributes());
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ GetAttributes().GetHashCode();
        }

        internal override ItemBase2 Clone()
        {
            AttributeSet clone = (AttributeSet)MemberwiseClone();
            clone.attributes = (dly)attributes.ataw();
            return clone;
        }

        [SpecialName]
        internal override EffectKindEnum GetKind()
        {
            return EffectKindEnum.None;
        }

        internal ShapeRotation GetBorder()
        {
            return attributes.atay();
        }

        internal void SetBorder(ShapeRotation value)
        {
            attributes.atax(value);
        }

        /// <summary>
        /// GetShading uses the parameterless atax. Both setters call atax overloads that are chosen
        /// by the argument type.
        /// </summary>
        internal FillFormat2 GetShading()
        {
            return attributes.atax();
        }

        internal void SetShading(FillFormat2 value)
        {
            attributes.atax(value);
        }

        internal dly GetAttributes()
        {
            return attributes;
        }
    }
}
