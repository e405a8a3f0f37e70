/*
 * Abstract base for association actions, built on CadBaseObject. It stores an action's version and
 * geometry status, its owning network and body as strings, its indices, a list of
 * AssocActionDependency entries and a list of owned parameter references. Owner version, parent
 * index and state code sit behind internal get and set methods, so only code in the same assembly
 * can read or change them. The rest are public properties with no validation.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadConsts;


namespace ZenviNor.FileFormats.Cad.CadObjects.Assoc
{
    [ComVisible(false)]
    public abstract class CadAcDbAssocAction : CadBaseObject
    {
        private int classVersion;
        private int geometryStatus;
        private string owningNetwork;
        private string actionBody;
        private int actionIndex;
        private int maxAssocDependencyIndex;
        private List<AssocActionDependency> dependencies;
        private List<string> ownedParams;
        private int ownerVersion;
        private int parentIndex;
        private int stateCode;

        /// <summary>
        /// Runs the CadBaseObject constructor, then gives the action two empty lists, so subclass
        /// constructors that call this one through base() start with both lists already present.
        /// </summary>
        public CadAcDbAssocAction()
            : base()
        {
            this.Dependencies = new List<AssocActionDependency>();
            this.OwnedParams = new List<string>();
        }

        public int ClassVersion
        {
            get
            {
                return this.classVersion;
            }
            set
            {
                classVersion = value;
            }
        }
        public int GeometryStatus
        {
            get
            {
                return this.geometryStatus;
            }
            set
            {
                geometryStatus = value;
            }
        }
        public string OwningNetwork
        {
            get
            {
                return this.owningNetwork;
            }
            set
            {
                owningNetwork = value;
            }
        }
        public string ActionBody
        {
            get
            {
                return this.actionBody;
            }
            set
            {
                actionBody = value;
            }
        }
        public int ActionIndex
        {
            get
            {
                return this.actionIndex;
            }
            set
            {
                actionIndex = value;
            }
        }
        /// <summary>
        /// This is stored separately from Dependencies, and nothing here keeps it in step with the
        /// list's size or indices.
        /// </summary>
        public int MaxAssocDependencyIndex
        {
            get
            {
                return this.maxAssocDependencyIndex;
            }
            set
            {
                maxAssocDependencyIndex = value;
            }
        }
        /// <summary>
        /// The setters on both lists accept any value, including null, and replace the list the
        /// constructor created.
        /// </summary>
        public List<AssocActionDependency> Dependencies
        {
            get
            {
                return this.dependencies;
            }
            set
            {
                dependencies = value;
            }
        }
        public List<string> OwnedParams
        {
            get
            {
                return this.ownedParams;
            }
            set
            {
                ownedParams = value;
            }
        }
        /// <summary>
        /// These are the internal accessors for the owner version, which starts at zero like the
        /// other int fields.
        /// </summary>
        internal int GetOwnerVersion()
        {
            return this.ownerVersion;
        }

        internal void SetOwnerVersion(int value)
        {
            ownerVersion = value;
        }

        internal int GetParentIndex()
        {
            return this.parentIndex;
        }

        internal void SetParentIndex(int value)
        {
            parentIndex = value;
        }

        internal int GetStateCode()
        {
            return this.stateCode;
        }

        internal void SetStateCode(int value)
        {
            stateCode = value;
        }

    }
}
