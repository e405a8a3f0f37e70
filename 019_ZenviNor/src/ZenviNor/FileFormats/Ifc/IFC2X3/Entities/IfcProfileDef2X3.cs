using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// IFC supertype for describing the geometry of a cross section
    /// </summary>
    /// <remarks>
    /// In IFC, geometric profiles (sometimes called section geometry) are used in many applications such as
    /// for descriptions of the cross-section area and the reinforcement area of structural members.
    /// More specialised applications are used when defining the floor plate of building storeys, e.g. defined by
    /// the IfcArbitraryClosedProfileDef or the covering area of a wall, e.g. defined by IfcArbitraryProfileDef.
    /// </remarks>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcProfileDef2X3 : IfcEntityBase, IGeometryEntity, IIfcEntity, IDrawingEntity
    {
        private System.Nullable<IfcProfileTypeEnum2X3> profileType;
        private IfcLabel2X3 profileName;

        /// <summary>
        /// The type of the profile.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcProfileTypeEnum2X3> ProfileType
        {
            get
            {
                return profileType;
            }
            set
            {
                profileType = value;
            }
        }

        /// <summary>
        /// The identifying name for a particular profile definition.
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 ProfileName
        {
            get
            {
                return this.profileName;
            }
            set
            {
                this.profileName = value;
            }
        }
    }
}
