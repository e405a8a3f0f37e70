using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// An asset is a group of items that qualify as an asset for a particular asset management system or other system of classification.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAsset4X3 : IfcGroup4X3
    {
        #region Fields
        
        private IfcIdentifier4X3 _identification;
        private IfcCostValue4X3 _originalValue;
        private IfcCostValue4X3 _currentValue;
        private IfcCostValue4X3 _totalReplacementCost;
        private IfcActorSelect4X3 _owner;
        private IfcActorSelect4X3 _user;
        private IfcPerson4X3 _responsiblePerson;
        private IfcDate4X3 _incorporationDate;
        private IfcCostValue4X3 _depreciatedValue;
        #endregion
        #region Properties
        
        /// <summary>
        /// An identifying designation given to the asset
        /// </summary>
        [EntityAttribute]
        public IfcIdentifier4X3 Identification
        {
            get
            {
                return this._identification;
            }
            set
            {
                this._identification = value;
            }
        }
        
        /// <summary>
        /// The value of the asset when originally purchased, as a total cost
        /// </summary>
        [EntityAttribute]
        public IfcCostValue4X3 OriginalValue
        {
            get
            {
                return this._originalValue;
            }
            set
            {
                this._originalValue = value;
            }
        }
        
        /// <summary>
        /// The current value of the asset, as a total cost
        /// </summary>
        [EntityAttribute]
        public IfcCostValue4X3 CurrentValue
        {
            get
            {
                return this._currentValue;
            }
            set
            {
                this._currentValue = value;
            }
        }
        
        /// <summary>
        /// The estimated cost of replacing the entire asset as a complete unit
        /// </summary>
        [EntityAttribute]
        public IfcCostValue4X3 TotalReplacementCost
        {
            get
            {
                return this._totalReplacementCost;
            }
            set
            {
                this._totalReplacementCost = value;
            }
        }
        
        /// <summary>
        /// The current owner of this asset
        /// </summary>
        [EntityAttribute]
        public IfcActorSelect4X3 Owner
        {
            get
            {
                return this._owner;
            }
            set
            {
                this._owner = value;
            }
        }
        
        /// <summary>
        /// The user of the asset
        /// </summary>
        [EntityAttribute]
        public IfcActorSelect4X3 User
        {
            get
            {
                return this._user;
            }
            set
            {
                this._user = value;
            }
        }
        
        /// <summary>
        /// The person responsible for the asset
        /// </summary>
        [EntityAttribute]
        public IfcPerson4X3 ResponsiblePerson
        {
            get
            {
                return this._responsiblePerson;
            }
            set
            {
                this._responsiblePerson = value;
            }
        }
        
        /// <summary>
        /// The date when the asset was first employed
        /// </summary>
        [EntityAttribute]
        public IfcDate4X3 IncorporationDate
        {
            get
            {
                return this._incorporationDate;
            }
            set
            {
                this._incorporationDate = value;
            }
        }
        
        /// <summary>
        /// The value of the asset as depreciated to date, as a total cost
        /// </summary>
        [EntityAttribute]
        public IfcCostValue4X3 DepreciatedValue
        {
            get
            {
                return this._depreciatedValue;
            }
            set
            {
                this._depreciatedValue = value;
            }
        }
        #endregion
    }
}
