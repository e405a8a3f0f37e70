/*
 * Holds a reference to an entry in an external library: a description, a language tag and a link
 * back to the IfcLibraryInformation4X3 it belongs to, on top of what IfcExternalReference4X3
 * supplies. Each attribute is a private field behind a get/set property that stores and returns
 * the value unchanged, with no validation. The private IsLibraryAssociation check compares a
 * relationship's RelatingLibrary with this object.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    using System;
    /// <summary>
    /// <para>
    /// ENTITY IfcLibraryReference;
    /// </para>
    /// <para>
    /// Applicable schema: IFC4X3_ADD2 (IFC4X3_ADD1, IFC4X3, IFC4X3_RC4, IFC4X3_TC1, IFC4X3_RC1, IFC4X3_RC2, IFC4X3_RC3)
    /// </para>
    /// <para>
    /// Description : OPTIONAL IfcText
    /// Language : OPTIONAL IfcLanguageId
    /// ReferencedLibrary : OPTIONAL IfcLibraryInformation
    /// </para>
    /// </summary>
    /// <remarks>
    /// HISTORY :New entity in IFC Release 3.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLibraryReference4X3 : IfcExternalReference4X3 {
        #region Fields
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3 description;
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLanguageId4X3 language;
        /// <summary>
        /// Points to the owning library; IfcLibraryInformation4X3.IsLibraryReference matches a
        /// reference by comparing this value with itself, so clearing it here makes that check
        /// return false.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcLibraryInformation4X3 referencedLibrary;
        #endregion
        #region Properties
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3 Description {
            get { return this.description; }
            set { this.description = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLanguageId4X3 Language {
            get { return this.language; }
            set { this.language = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcLibraryInformation4X3 ReferencedLibrary {
            get { return this.referencedLibrary; }
            set { this.referencedLibrary = value; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Returns true only when RelatingLibrary is set and Equals this instance. The null test
        /// comes first so Equals is never called on null. A null argument throws
        /// NullReferenceException on the first member access.
        /// </summary>
        private bool IsLibraryAssociation(global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelAssociatesLibrary4X3 a) {
            if (a.RelatingLibrary != null && a.RelatingLibrary.Equals(this)) {
                return true;
            } else {
                return false;
            }
        }
        #endregion

    }
}
