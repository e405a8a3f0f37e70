using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Exceptions;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IO;
using ZenviNor.FileFormats.Ifc.Reflection;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
   ///<summary>
   /// An IfcPostalAddress provides the postal address of a building or site in textual format. Each line of the textual
   ///  address is given in a separate list element. If known the region or subregion of the postal address is given.
   ///</summary>
   /// <remarks>
   /// (1) <code>InternalLocation</code> provides an optional address for internal location.
   /// (2) <code>AddressLines</code> is a list of lines of the textual address.
   /// (3) <code>PostalBox</code> provides an optional postal box number.
   /// (4) If necessary, <code>Town</code> provides the full name of the town, given as string.
   /// (5) If necessary, <code>Region</code> and <code>Country</code> provide the full name of the region and the
   ///  country, given as string.
   /// (6) If known, <code>PostalCode</code> provides the postal/zip code, a string.
   /// (7) Though all attributes are optional, always one of the attributes should be given.
   /// </remarks>
   [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
   public class IfcPostalAddress : IfcAddress {
      private IfcLabel internalLocation;
      private IfcCollection<IfcLabel> addressLines;
      private IfcLabel postalBox;
      private IfcLabel town;
      private IfcLabel region;
      private IfcLabel postalCode;
      private IfcLabel country;
      ///<summary>
      /// Internal location of a building. May be used as a specific location or address within a building.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcLabel InternalLocation { get => internalLocation;  set { internalLocation = value; } }

      ///<summary>
      /// Address lines of the postal address, given by a separate list of lines.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      [EntityExpressTypeAttribute(ItemType = typeof(IfcLabel))]
      public IfcCollection<IfcLabel> AddressLines { get => addressLines;  set { addressLines = value; } }

      ///<summary>
      /// Postal box of the address.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcLabel PostalBox { get => postalBox;  set { postalBox = value; } }

      ///<summary>
      /// Town of the address.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcLabel Town { get => town;  set { town = value; } }

      ///<summary>
      /// Region of the address. The whole name is given as string.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcLabel Region { get => region;  set { region = value; } }

      ///<summary>
      /// Postal code of the address.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcLabel PostalCode { get => postalCode;  set { postalCode = value; } }

      ///<summary>
      /// Country of the address. The whole name is given as string.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcLabel Country { get => country;  set { country = value; } }

   }
}
