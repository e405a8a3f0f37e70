using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.DataTypes;
using ZenviNor.FileFormats.Ifc.DynamicUtilities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.DynamicUtilities.ExpandoExtensions;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
   ///<summary>
   /// The address data type can be used to capture a postal address either as a whole or tokenized into elements. 
   /// The address lines can be used as address local for example name of an individual or company, and the town,
   /// region, postal code as address global for example the city, state or residence and postal code. 
   /// HISTORY: New entity in IFC Release 2x.
   /// </summary>
   [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
   public class IfcPostalAddress : IfcAddress
   {
      ///<summary>
      /// Specifies a part of the postal address within the same premises, for example P.O. Box or C/O such and such individual.       
      ///</summary>
      ///<remarks> 
      /// The order of placement in multiple line context is non-significant. Where applicable, the value also is used for column position sorting in reference directories.
      ///</remarks>
      [IfcEntityProperty]
      public IfcLabel InternalLocation { get; set; }

      ///<summary>
      /// Specifies the full postal address.        
      ///</summary>
      ///<remarks>
      /// Each individual address is specified for local, a separate string. If nothing is given, then the postal address can be ignored. The order of placement is non-significant. Where applicable, the value also is used for column position sorting in reference directories.
      ///</remarks>
      [IfcEntityProperty]
      [IfcCollectionItem(ItemType = typeof(IfcLabel))]
      public IfcCollection<IfcLabel> AddressLines { get; set; }

      ///<summary>
      ///  Specifies the post box for a postal address. 
      ///</summary>
      [IfcEntityProperty]
      public IfcLabel PostalBox { get; set; }

      ///<summary>
      /// Specifies the town for a postal address.   
      ///</summary>   
      [IfcEntityProperty]
      public IfcLabel Town { get; set; }

      ///<summary>
      /// Specifies the region for a postal address. The value can as well be a state or a community.
      ///</summary> 
      [IfcEntityProperty]
      public IfcLabel Region { get; set; }

      ///<summary>
      /// Specifies the postal code. Normally the value is derived from the List of Values for postal codes
      /// reference data provided by the associated country post office.      
      ///</summary>
      [IfcEntityProperty]
      public IfcLabel PostalCode { get; set; }

      ///<summary>
      /// Specifies the country for a postal address.
      ///</summary> 
      ///<remarks>
      /// It is recommended that an international standard is used, to specify the code. This may be the same as used by the postal system of the country. Recommended country codes are ISO 3166-1 alpha-2 or ISO 3166-1 alpha-3. 
      ///</remarks>
      [IfcEntityProperty]
      public IfcLabel Country { get; set; }
   }
} 
