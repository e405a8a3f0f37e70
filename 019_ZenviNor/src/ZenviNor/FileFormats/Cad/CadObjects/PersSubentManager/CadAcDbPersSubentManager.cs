/*
 * Defines the base manager object: an integer list that starts empty, a fixed type name and
 * object-type code, and visitor dispatch.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.Generic;

namespace ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager
{
    [ComVisible(false)]
    public class CadAcDbPersSubentManager : CadBaseObject
    {
        public CadAcDbPersSubentManager()
        {
            TypeName = CadObjectTypeName.ACDBPERSSUBENTMANAGER;
            // Created empty so values can be added without a null check, though the public setter
            // can still replace it.
            Attribute90List = new List<int>();
        }

        public List<int> Attribute90List { get; set; }

        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.ACDBPERSSUBENTMANAGER;
        }

        /// <summary>
        /// Overload choice is fixed at compile time, so subclasses that do not override this are
        /// visited as this type.
        /// </summary>
        internal override void AcceptVisitor(ICadEntityVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
