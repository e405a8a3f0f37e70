/*
 * Holds the owner handles, reactor list and two internal bit-buffer links shared by owned CAD
 * objects. Internal code stores and reads the links through paired get and set methods. CopyFrom
 * layers the two owner strings on top of the base copy.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    [ComVisible(false)]
    public abstract class CadOwnedObjectBase : CadObjectBase
    {
        private BitBuffer _primaryLink;

        private BitBuffer _secondaryLink;

        public CadOwnedObjectBase()
        {
            // Reactors starts as an empty list so callers can add to it without a null check; this
            // class never keeps Numreactors in step with it.
            this.Reactors = new List<string>();
        }
        
        public int Numreactors { get; set; }

        public List<string> Reactors { get; set; }

        public virtual bool StorageFlag { get; set; }
        
        [CadString(CadEntityAttribute.Cad360, CadParameterType.Optional, "")]
        public string HardOwner { get; set; }

        [CadString(CadEntityAttribute.Cad330, CadParameterType.Optional, "")]
        public string SoftOwner { get; set; }

        public bool IsSoftOwnerSet
        {
            // A null or empty SoftOwner both count as unset.
            get { return !string.IsNullOrEmpty(this.SoftOwner); }
        }

        internal virtual AcDbObjectType GetDwgObjectType()
        {
            // Subclasses override this to report their object type; the base returns UNUSED.
            return AcDbObjectType.UNUSED;
        }

        internal BitBuffer GetPrimaryLink()
        {
            return this._primaryLink;
        }

        internal void SetPrimaryLink(BitBuffer value)
        {
            this._primaryLink = value;
        }

        internal BitBuffer GetSecondaryLink()
        {
            return this._secondaryLink;
        }

        internal void SetSecondaryLink(BitBuffer value)
        {
            this._secondaryLink = value;
        }

        internal override void CopyFrom(CadObjectBase obj)
        {
            base.CopyFrom(obj);

            // Owner strings are copied only when the source is also an owned object; reactors,
            // StorageFlag and both links are not copied here.
            if (obj is CadOwnedObjectBase cadOwnedObject)
            {
                this.HardOwner = cadOwnedObject.HardOwner;
                this.SoftOwner = cadOwnedObject.SoftOwner;
            }
        }
    }
}
