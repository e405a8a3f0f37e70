using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPerson4 : IfcEntityBase
    {
        #region Fields
        
        private IfcIdentifier4 identification;
        
        private IfcLabel4 familyName;
        
        private IfcLabel4 givenName;
        
        private IfcCollection<IfcLabel4> middleNames;
        
        private IfcCollection<IfcLabel4> prefixTitles;
        
        private IfcCollection<IfcLabel4> suffixTitles;
        
        private IfcCollection<IfcActorRole4> roles;
        
        private IfcCollection<IfcAddress4> addresses;
        #endregion
        
        #region Properties
        [EntityAttribute]
        public IfcIdentifier4 Identification
        {
            get
            {
                return identification;
            }
            set
            {
                identification = value;
            }
        }
        
        [EntityAttribute]
        public IfcLabel4 FamilyName
        {
            get
            {
                return familyName;
            }
            set
            {
                familyName = value;
            }
        }
        
        [EntityAttribute]
        public IfcLabel4 GivenName
        {
            get
            {
                return givenName;
            }
            set
            {
                givenName = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcLabel4))]
        public IfcCollection<IfcLabel4> MiddleNames
        {
            get
            {
                return middleNames;
            }
            set
            {
                middleNames = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcLabel4))]
        public IfcCollection<IfcLabel4> PrefixTitles
        {
            get
            {
                return prefixTitles;
            }
            set
            {
                prefixTitles = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcLabel4))]
        public IfcCollection<IfcLabel4> SuffixTitles
        {
            get
            {
                return suffixTitles;
            }
            set
            {
                suffixTitles = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcActorRole4))]
        public IfcCollection<IfcActorRole4> Roles
        {
            get
            {
                return roles;
            }
            set
            {
                roles = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcAddress4))]
        public IfcCollection<IfcAddress4> Addresses
        {
            get
            {
                return addresses;
            }
            set
            {
                addresses = value;
            }
        }
        #endregion
        
        #region Inverse Properties
        private bool IsPersonOf(IfcPersonAndOrganization4 personAndOrganization)
        {
            if (personAndOrganization.ThePerson == null)
            {
                return false;
            }
            return personAndOrganization.ThePerson.Equals(this);
        }
        #endregion
    }
}
