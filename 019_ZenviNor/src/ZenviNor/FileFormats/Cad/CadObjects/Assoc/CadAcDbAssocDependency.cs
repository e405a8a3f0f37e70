/*
 * Describes one association dependency: its AssocStatus, order and name, its body id, the object
 * it depends on and its neighbouring dependencies referenced by string, plus its body reference. A
 * version number and four flags (suppressed, dirty, broken, deleted) sit behind internal get and
 * set pairs, so only code in this assembly can change them. The class declares no constructor, so
 * every string starts null, numbers start at zero, flags start false and Status starts at the
 * enum's zero value. CadAcDbAssocGeomDependency and CadAcDbAssocValueDependency derive from it.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadConsts;

namespace ZenviNor.FileFormats.Cad.CadObjects.Assoc
{
    [ComVisible(false)]
    public class CadAcDbAssocDependency : CadBaseObject
    {
        private AssocStatus status;
        private int order;
        private string name;
        private int dependencyBodyId;
        private string dependentOnObject;
        private string prevDependencyOnObject;
        private string nextDependencyOnObject;
        private string dependencyBody;
        private int dependencyVersion;
        private bool isSuppressed;
        private bool isDirty;
        private bool isBroken;
        private bool isDeleted;
        public AssocStatus Status
        {
            get
            {
                return this.status;
            }
            set
            {
                status = value;
            }
        }
        /// <summary>
        /// Any int is accepted here, including negative values or values that repeat across
        /// dependencies.
        /// </summary>
        public int Order
        {
            get
            {
                return this.order;
            }
            set
            {
                order = value;
            }
        }
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                name = value;
            }
        }
        /// <summary>
        /// This id is kept apart from the DependencyBody string, and the two are not synchronised
        /// here.
        /// </summary>
        public int DependencyBodyId
        {
            get
            {
                return this.dependencyBodyId;
            }
            set
            {
                dependencyBodyId = value;
            }
        }
        public string DependentOnObject
        {
            get
            {
                return this.dependentOnObject;
            }
            set
            {
                dependentOnObject = value;
            }
        }
        /// <summary>
        /// The previous and next references let dependencies be chained by string, but nothing here
        /// checks that the two ends point back at each other.
        /// </summary>
        public string PrevDependencyOnObject
        {
            get
            {
                return this.prevDependencyOnObject;
            }
            set
            {
                prevDependencyOnObject = value;
            }
        }
        public string NextDependencyOnObject
        {
            get
            {
                return this.nextDependencyOnObject;
            }
            set
            {
                nextDependencyOnObject = value;
            }
        }
        public string DependencyBody
        {
            get
            {
                return this.dependencyBody;
            }
            set
            {
                dependencyBody = value;
            }
        }
        internal int GetDependencyVersion()
        {
            return this.dependencyVersion;
        }

        internal void SetDependencyVersion(int value)
        {
            dependencyVersion = value;
        }

        /// <summary>
        /// The four flags are independent fields, so setting one, for example marking a dependency
        /// deleted, does not change the others or Status.
        /// </summary>
        internal bool GetIsSuppressed()
        {
            return this.isSuppressed;
        }

        internal void SetIsSuppressed(bool value)
        {
            isSuppressed = value;
        }

        internal bool GetIsDirty()
        {
            return this.isDirty;
        }

        internal void SetIsDirty(bool value)
        {
            isDirty = value;
        }

        internal bool GetIsBroken()
        {
            return this.isBroken;
        }

        internal void SetIsBroken(bool value)
        {
            isBroken = value;
        }

        internal bool GetIsDeleted()
        {
            return this.isDeleted;
        }

        internal void SetIsDeleted(bool value)
        {
            isDeleted = value;
        }

    }
}
