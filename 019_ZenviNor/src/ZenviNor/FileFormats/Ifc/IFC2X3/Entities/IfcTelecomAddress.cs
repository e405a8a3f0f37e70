using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.InternalIFC;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcTelecomAddress : IfcAddress
  {
    private IfcCollection<IfcLabel> telephoneNumbers;
    private IfcCollection<IfcLabel> facsimileNumbers;
    private IfcLabel pagerNumber;
    private IfcCollection<IfcLabel> electronicMailAddresses;
    private IfcLabel wwwHomePageUrl;

    [IfcAttributes]
    [XmlSelect(ItemType = typeof (IfcLabel))]
    public IfcCollection<IfcLabel> TelephoneNumbers
    {
      get => this.telephoneNumbers;
      set => this.telephoneNumbers = value;
    }

    [IfcAttributes]
    [XmlSelect(ItemType = typeof (IfcLabel))]
    public IfcCollection<IfcLabel> FacsimileNumbers
    {
      get => this.facsimileNumbers;
      set => this.facsimileNumbers = value;
    }

    [IfcAttributes]
    public IfcLabel PagerNumber
    {
      get => this.pagerNumber;
      set => this.pagerNumber = value;
    }

    [IfcAttributes]
    [XmlSelect(ItemType = typeof (IfcLabel))]
    public IfcCollection<IfcLabel> ElectronicMailAddresses
    {
      get => this.electronicMailAddresses;
      set => this.electronicMailAddresses = value;
    }

    [IfcAttributes]
    public IfcLabel WWWHomePageURL
    {
      get => this.wwwHomePageUrl;
      set => this.wwwHomePageUrl = value;
    }
  }
}
