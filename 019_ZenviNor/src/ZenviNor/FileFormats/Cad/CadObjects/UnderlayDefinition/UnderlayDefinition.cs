/*
 * Declares three concrete underlay definition types, for DGN, DWF and PDF sources, which differ
 * only in the identifiers they report. Each constructor runs the base constructor first and then
 * sets its type name from CadObjectTypeName. Each GetObjectType override returns the
 * AcDbObjectType member with the same name, which keeps the two identifiers paired for each class.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition
{
    [ComVisible(false)]
    public class CadDgnDefinition : CadUnderlayDefinition
    {
        public CadDgnDefinition() : base()
        {
            this.SetTypeName(CadObjectTypeName.DGNDEFINITION);
        }

        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.DGNDEFINITION;
        }
    }

    [ComVisible(false)]
    public class CadDwfDefinition : CadUnderlayDefinition
    {
        public CadDwfDefinition() : base()
        {
            this.SetTypeName(CadObjectTypeName.DWFDEFINITION);
        }

        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.DWFDEFINITION;
        }
    }

    [ComVisible(false)]
    public class CadPdfDefinition : CadUnderlayDefinition
    {
        public CadPdfDefinition() : base()
        {
            this.SetTypeName(CadObjectTypeName.PDFDEFINITION);
        }

        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.PDFDEFINITION;
        }
    }
}
