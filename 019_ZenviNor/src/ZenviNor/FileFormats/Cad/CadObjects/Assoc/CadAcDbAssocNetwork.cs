/*
 * Represents an association network that is itself an action. Because it derives from
 * CadAcDbAssocAction, it carries the inherited dependency and parameter lists as well as its own
 * two CadParameter lists, a version, an action index, a list of AssocActionDependency entries and
 * a list of owned action references. The constructor passes ACDBASSOCNETWORK to fokl and creates
 * all four lists empty. AcceptVisitor lets a visitor dispatch on this concrete type.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadConsts;


namespace ZenviNor.FileFormats.Cad.CadObjects.Assoc
{
    [ComVisible(false)]
    public class CadAcDbAssocNetwork : CadAcDbAssocAction
    {
        private List<CadParameter> accosNetworkList;
        private List<CadParameter> accosActionsList;
        private int networkVersion;
        private int networkActionIndex;
        private List<AssocActionDependency> networkActions;
        private List<string> ownedNetworkActions;
        /// <summary>
        /// base() runs first, so the inherited lists exist before fokl is called and before the
        /// network's own lists are created.
        /// </summary>
        public CadAcDbAssocNetwork()
            : base()
        {
            this.fokl(CadObjectTypeName.ACDBASSOCNETWORK);
            this.AccosNetworkList = new List<CadParameter>();
            this.AccosActionsList = new List<CadParameter>();
            this.NetworkActions = new List<AssocActionDependency>();
            this.OwnedNetworkActions = new List<string>();
        }

        public List<CadParameter> AccosNetworkList
        {
            get
            {
                return this.accosNetworkList;
            }
            set
            {
                accosNetworkList = value;
            }
        }
        public List<CadParameter> AccosActionsList
        {
            get
            {
                return this.accosActionsList;
            }
            set
            {
                accosActionsList = value;
            }
        }
        public int NetworkVersion
        {
            get
            {
                return this.networkVersion;
            }
            set
            {
                networkVersion = value;
            }
        }
        public int NetworkActionIndex
        {
            get
            {
                return this.networkActionIndex;
            }
            set
            {
                networkActionIndex = value;
            }
        }
        public List<AssocActionDependency> NetworkActions
        {
            get
            {
                return this.networkActions;
            }
            set
            {
                networkActions = value;
            }
        }
        public List<string> OwnedNetworkActions
        {
            get
            {
                return this.ownedNetworkActions;
            }
            set
            {
                ownedNetworkActions = value;
            }
        }
        /// <summary>
        /// Because this has the static type CadAcDbAssocNetwork here, the call binds to the
        /// visitor's Visit overload that best matches that type. One virtual call through a base
        /// reference therefore reaches network-specific handling.
        /// </summary>
        internal override void AcceptVisitor(ICadEntityVisitor visitor)
        {
          ICadEntityVisitor cadEntityVisitor = visitor;
          cadEntityVisitor.Visit(this);
        }
    }
}
