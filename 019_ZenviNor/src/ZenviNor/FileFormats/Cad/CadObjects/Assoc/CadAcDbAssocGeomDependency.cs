/*
 * Adds geometry-specific state to a dependency: a class version, an enabled flag, two integer
 * indices and a flag for dependence on a compound object. It inherits every field of
 * CadAcDbAssocDependency and uses the default constructor, so IsEnabled starts false and both
 * indices start at zero.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.Assoc
{
    [ComVisible(false)]
    public class CadAcDbAssocGeomDependency : CadAcDbAssocDependency
    {
        private int geomDependencyClassVersion;
        private bool isEnabled;
        private int index1;
        private int index2;
        private bool isDependentOnCompoundObject;
        public int GeomDependencyClassVersion
        {
            get
            {
                return this.geomDependencyClassVersion;
            }
            set
            {
                geomDependencyClassVersion = value;
            }
        }
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            set
            {
                isEnabled = value;
            }
        }
        /// <summary>
        /// Index1 and Index2 are stored independently, with no ordering or range between them
        /// enforced.
        /// </summary>
        public int Index1
        {
            get
            {
                return this.index1;
            }
            set
            {
                index1 = value;
            }
        }
        public int Index2
        {
            get
            {
                return this.index2;
            }
            set
            {
                index2 = value;
            }
        }
        public bool IsDependentOnCompoundObject
        {
            get
            {
                return this.isDependentOnCompoundObject;
            }
            set
            {
                isDependentOnCompoundObject = value;
            }
        }
    }
}
