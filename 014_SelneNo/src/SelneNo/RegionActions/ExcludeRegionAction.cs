/*
 * Holds a rectangle and reports it through GetShape with the ExcludeRegion action type; equality
 * and hashing depend on that rectangle alone.
 */
using System;
using System.Runtime.CompilerServices;

namespace SelneNo.RegionActions
{
    [Serializable]
    [ConfigurationAttribute(FormatKind.Excluded)]
    internal sealed class ExcludeRegionAction : RegionAction
    {
        [SerializedAttribute]
        private RectangleF rectangle;

        public ExcludeRegionAction(RectangleF rectangle)
        {
            this.rectangle = rectangle;
        }

        [SpecialName]
        public override object GetShape()
        {
            return this.rectangle;
        }

        [SpecialName]
        public override RegionActionType GetActionType()
        {
            return RegionActionType.ExcludeRegion;
        }

        /// <summary>
        /// The (object) cast makes the first test a pure reference check. A different instance must
        /// then be an ExcludeRegionAction, so an IntersectRegionAction built from an equal
        /// rectangle still compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((object)this != obj)
            {
                ExcludeRegionAction other = obj as ExcludeRegionAction;
                return other != null && this.IsEqualTo(other);
            }

            return true;
        }

        public override int GetHashCode()
        {
            return this.rectangle.GetHashCode();
        }

        private bool IsEqualTo(ExcludeRegionAction other)
        {
            return this.rectangle.Equals(other.rectangle);
        }
    }
}
