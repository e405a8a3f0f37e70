/*
 * Holds a GraphicsPath and returns it from GetShape with the XorPath action type; only the path
 * drives equality and hashing.
 */
using System;
using System.Runtime.CompilerServices;

namespace SelneNo.RegionActions
{
    [Serializable]
    [ConfigurationAttribute(FormatKind.Excluded)]
    internal sealed class XorPathRegionAction : RegionAction
    {
        [SerializedAttribute]
        private GraphicsPath graphicsPath;

        public XorPathRegionAction(GraphicsPath graphicsPath)
        {
            this.graphicsPath = graphicsPath;
        }

        [SpecialName]
        public override object GetShape()
        {
            return this.graphicsPath;
        }

        [SpecialName]
        public override RegionActionType GetActionType()
        {
            return RegionActionType.XorPath;
        }

        /// <summary>
        /// A reference match returns true. A null obj, or any type other than XorPathRegionAction,
        /// fails the cast and returns false before the paths are compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((object)this != obj)
            {
                XorPathRegionAction other = obj as XorPathRegionAction;
                return other != null && this.IsEqualTo(other);
            }

            return true;
        }

        /// <summary>
        /// 0 stands for a null path, so the hash is defined without dereferencing the path.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.graphicsPath == null)
            {
                return 0;
            }

            return this.graphicsPath.GetHashCode();
        }

        private bool IsEqualTo(XorPathRegionAction other)
        {
            return object.Equals(this.graphicsPath, other.graphicsPath);
        }
    }
}
