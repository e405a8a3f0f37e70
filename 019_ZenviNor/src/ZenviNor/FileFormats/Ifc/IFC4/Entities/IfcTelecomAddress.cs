namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;

    /// <summary>
    /// The IfcTelecomAddress defines telecommunication addressee information.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTelecomAddress : IfcAddress 
    {
        #region private properties
        private IfcCollection< IfcLabel> telephoneNumbers; // identifier: TelephoneNumbers
        private IfcCollection< IfcLabel> facsimileNumbers; // identifier: FacsimileNumbers
        private IfcLabel pagerNumber; // identifier: PagerNumber
        private IfcCollection< IfcLabel> electronicMailAddresses; // identifier: ElectronicMailAddresses
        private IfcURIReference wwwHomePageUrl; // identifier: WWWHomePageURL
        private IfcCollection< IfcURIReference> messagingIds; // identifier: MessagingIDs

        #endregion
        #region public properties
        #region TelephoneNumbers
        /// <summary>
        /// TelephoneNumbers
        /// </summary>
        /// 
        [DataMember]
        [CollectionDefinition(AggregationType = typeof( IfcLabel))]
        public IfcCollection< IfcLabel> TelephoneNumbers { get { return telephoneNumbers; } set { telephoneNumbers = value; } }
        #endregion
        #region FacsimileNumbers
        /// <summary>
        /// FacsimileNumbers
        /// </summary>
        /// 
        [DataMember]
        [CollectionDefinition(AggregationType = typeof( IfcLabel))]
        public IfcCollection< IfcLabel> FacsimileNumbers { get { return facsimileNumbers; } set { facsimileNumbers = value; } }
        #endregion
        #region PagerNumber
        /// <summary>
        /// PagerNumber
        /// </summary>
        /// 
        [DataMember]
        public IfcLabel PagerNumber { get { return pagerNumber; } set { pagerNumber = value; } }
        #endregion
        #region ElectronicMailAddresses
        /// <summary>
        /// ElectronicMailAddresses
        /// </summary>
        /// 
        [DataMember]
        [CollectionDefinition(AggregationType = typeof( IfcLabel))]
        public IfcCollection< IfcLabel> ElectronicMailAddresses { get { return electronicMailAddresses; } set { electronicMailAddresses = value; } }
        #endregion
        #region WWWHomePageURL
        /// <summary>
        /// WWWHomePageURL
        /// </summary>
        /// 
        [DataMember]
        public IfcURIReference WWWHomePageURL { get { return wwwHomePageUrl; } set { wwwHomePageUrl = value; } }
        #endregion
        #region MessagingIDs
        /// <summary>
        /// MessagingIDs
        /// </summary>
        /// 
        [DataMember]
        [CollectionDefinition(AggregationType = typeof( IfcURIReference))]
        public IfcCollection< IfcURIReference> MessagingIDs { get { return messagingIds; } set { messagingIds = value; } }
        #endregion

        #endregion
    }

}
