/*
 * Models a DICTIONARY object: the constructor tags new instances with the DICTIONARY type name,
 * visitors are dispatched by concrete type, and the object type reports DICTIONARY.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.Dictionary
{
    /// <summary>
    /// DICTIONARY object
    /// </summary>
    [ComVisible(false)]
    public class CadDictionary : CadDictionaryBase
    {
        public const string AeldeTixDic = "ACAD_IMAGE_DICT";

        /// <summary>
        /// Initializes a new instance of the <see cref="CadDictionary"/> class.
        /// </summary>
        public CadDictionary()
        {
            // Runs at construction, so a new instance starts out tagged with the DICTIONARY type
            // name.
            SetDictionaryType(CadObjectTypeName.DICTIONARY);
        }

        internal override void Accept(ICadEntityVisitor visitor)
        {
            // Passing this as CadDictionary picks the Visit overload that best matches this class.
            visitor.Visit(this);
        }

        internal override AcDbObjectType ObjectType
        {
            get
            {
                return AcDbObjectType.DICTIONARY;
            }
        }
    }
}
