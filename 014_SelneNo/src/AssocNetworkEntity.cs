/*
 * Holds an ACDBASSOCNETWORK object with a primary and a secondary list of linked CAD objects, both
 * created empty by the constructor. The setters replace the list reference outright, so a null
 * passed in is what the getter later returns. AcceptPrimary sends visitors to VisitEntity101.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

    [LabelAttribute]
    internal sealed class AssocNetworkEntity : CadEntity8
    {
        private System.Collections.Generic.List<CadObjectBase> secondaryLinks;
        private System.Collections.Generic.List<CadObjectBase> primaryLinks;

        public AssocNetworkEntity()
        {
            SetObjectType(CadConsts.CadObjectTypeName.ACDBASSOCNETWORK);
            primaryLinks = new System.Collections.Generic.List<CadObjectBase>();
            secondaryLinks = new System.Collections.Generic.List<CadObjectBase>();
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that adds to it changes this entity.
        /// </summary>
        public System.Collections.Generic.List<CadObjectBase> GetPrimaryLinks()
        {
            return primaryLinks;
        }

        public void SetPrimaryLinks(System.Collections.Generic.List<CadObjectBase> value)
        {
            primaryLinks = value;
        }

        public System.Collections.Generic.List<CadObjectBase> GetSecondaryLinks()
        {
            return secondaryLinks;
        }

        public void SetSecondaryLinks(System.Collections.Generic.List<CadObjectBase> value)
        {
            secondaryLinks = value;
        }

        internal override void AcceptPrimary(CadEntityVisitor visitor)
        {
            visitor.VisitEntity101(this);
        }
    }
