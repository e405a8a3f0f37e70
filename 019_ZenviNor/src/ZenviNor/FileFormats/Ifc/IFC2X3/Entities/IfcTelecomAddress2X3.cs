using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcTelecomAddress2X3 : IfcAddress2X3
  {
    private IfcCollection<IfcLabel2X3> telephoneNumbers;
    private IfcCollection<IfcLabel2X3> facsimileNumbers;
    private IfcLabel2X3 pagerNumber;
    private IfcCollection<IfcLabel2X3> electronicMailAddresses;
    private IfcLabel2X3 wwwHomePageUrl;

    [TypeReference(TargetType = typeof (IfcLabel2X3))]
    [EntityAttribute]
    public IfcCollection<IfcLabel2X3> TelephoneNumbers
    {
      get
      {
        return this.telephoneNumbers;
      }
      set => this.telephoneNumbers = value;
    }

    [TypeReference(TargetType = typeof (IfcLabel2X3))]
    [EntityAttribute]
    public IfcCollection<IfcLabel2X3> FacsimileNumbers
    {
      get
      {
        return this.facsimileNumbers;
      }
      set => this.facsimileNumbers = value;
    }

    [EntityAttribute]
    public IfcLabel2X3 PagerNumber
    {
      get
      {
        return this.pagerNumber;
      }
      set => this.pagerNumber = value;
    }

    [TypeReference(TargetType = typeof (IfcLabel2X3))]
    [EntityAttribute]
    public IfcCollection<IfcLabel2X3> ElectronicMailAddresses
    {
      get
      {
        return this.electronicMailAddresses;
      }
      set => this.electronicMailAddresses = value;
    }

    [EntityAttribute]
    public IfcLabel2X3 WWWHomePageURL
    {
      get
      {
        return this.wwwHomePageUrl;
      }
      set => this.wwwHomePageUrl = value;
    }
  }
}
