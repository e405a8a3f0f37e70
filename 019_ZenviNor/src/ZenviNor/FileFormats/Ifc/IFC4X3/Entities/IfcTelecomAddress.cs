using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
#region IfcTelecomAddress
/// <summary>
/// <para>
/// The address for an entity is the details of the means for communicating with the entity - telephone numbers, Email addresses, etc. 
/// </para></summary>
/// <remarks><para>
/// IfcTelecomAddress subtype of the IfcAddress entity may be added for communication addresses. 
/// </para></remarks>
/// 
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
public class IfcTelecomAddress : IfcAddress {
#region attributes
private IfcCollection<IfcLabel> telephoneNumbers; 
private IfcCollection<IfcLabel> facsimileNumbers; 
private IfcLabel pagerNumber; 
private IfcCollection<IfcLabel> electronicMailAddresses; 
private IfcURIReference wwwHomePageUrl; 
private IfcCollection<IfcURIReference> messagingIds; 

[IndexedProperty]
[CollectionItemType(ItemType = typeof(IfcLabel))]
public IfcCollection<IfcLabel> TelephoneNumbers {
	get { return this.telephoneNumbers; }
	set { telephoneNumbers = value; } 
}
[IndexedProperty]
[CollectionItemType(ItemType = typeof(IfcLabel))]
public IfcCollection<IfcLabel> FacsimileNumbers {
	get { return this.facsimileNumbers; }
	set { facsimileNumbers = value; } 
}
[IndexedProperty]
public IfcLabel PagerNumber {
	get { return this.pagerNumber; }
	set { pagerNumber = value; } 
}
[IndexedProperty]
[CollectionItemType(ItemType = typeof(IfcLabel))]
public IfcCollection<IfcLabel> ElectronicMailAddresses {
	get { return this.electronicMailAddresses; }
	set { electronicMailAddresses = value; } 
}
[IndexedProperty]
public IfcURIReference WWWHomePageURL {
	get { return this.wwwHomePageUrl; }
	set { wwwHomePageUrl = value; } 
}
[IndexedProperty]
[CollectionItemType(ItemType = typeof(IfcURIReference))]
public IfcCollection<IfcURIReference> MessagingIDs {
	get { return this.messagingIds; }
	set { messagingIds = value; } 
}
#endregion
}

#endregion IfcTelecomAddress

}
