namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    using System;
    /// <summary>
    /// <para>
    /// ENTITY IfcLibraryInformation;
    /// </para>
    /// <para>
    /// Applicable schema: IFC4X3_ADD2 (IFC4X3_ADD1, IFC4X3, IFC4X3_RC4, IFC4X3_TC1, IFC4X3_RC1, IFC4X3_RC2, IFC4X3_RC3)
    /// </para>
    /// <para>
    /// Name : IfcLabel
    /// Version : OPTIONAL IfcLabel
    /// Publisher : OPTIONAL IfcActorSelect
    /// VersionDate : OPTIONAL IfcDateTime
    /// Location : OPTIONAL IfcURIReference
    /// Description : OPTIONAL IfcText
    /// </para>
    /// </summary>
    /// <remarks>
    /// HISTORY :New entity in IFC Release 3.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLibraryInformation4X3 : IfcExternalInformation4X3 {
        #region Fields
        /// <summary>
        /// Name is the only required attribute here; the other five are OPTIONAL in the schema and
        /// may stay null after reading.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 name;
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 version;
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcActorSelect4X3 publisher;
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDateTime4X3 versionDate;
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcURIReference4X3 location;
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3 description;
        #endregion
        #region Properties
        /// <summary>
        /// Attribute order in this class follows the schema order Name, Version, Publisher,
        /// VersionDate, Location, Description; reordering these properties can shift positional
        /// mapping.
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 Name {
            get { return this.name; }
            set { this.name = value; }
        }
        /// <remarks>
        /// The value of the Version attribute will be inherited to all other versions of the same library for which no explicit Version has been given.</remarks>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 Version {
            get { return this.version; }
            set { this.version = value; }
        }
        /// <remarks>
        /// The value of the Publisher attribute will be inherited to all other versions of the same library for which no explicit Publisher has been given.</remarks>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcActorSelect4X3 Publisher {
            get { return this.publisher; }
            set { this.publisher = value; }
        }
        /// <remarks>
        /// The date at which the specific version has been published. The value of the VersionDate attribute will be inherited to all other versions of the same library for which no explicit VersionDate has been given.</remarks>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDateTime4X3 VersionDate {
            get { return this.versionDate; }
            set { this.versionDate = value; }
        }
        /// <summary>
        /// Location holds a URI reference as a typed value and is not resolved or checked here.
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcURIReference4X3 Location {
            get { return this.location; }
            set { this.location = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3 Description {
            get { return this.description; }
            set { this.description = value; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// True only when the given association's RelatingLibrary is this exact library by Equals;
        /// a null RelatingLibrary yields false rather than an exception, but a null argument
        /// throws.
        /// </summary>
        private bool IsLibraryAssociation(global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelAssociatesLibrary4X3 a) {
            if (a.RelatingLibrary != null && a.RelatingLibrary.Equals(this)) {
                return true;
            } else {
                return false;
            }
        }
        /// <summary>
        /// True only when the reference points back to this library; a reference with no
        /// ReferencedLibrary is treated as unrelated. Passing null for the reference itself throws.
        /// </summary>
        private bool IsLibraryReference(global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcLibraryReference4X3 a) {
            if (a.ReferencedLibrary != null && a.ReferencedLibrary.Equals(this)) {
                return true;
            } else {
                return false;
            }
        }
        #endregion

    }
}
