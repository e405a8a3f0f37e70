namespace GalnoRas.Metadata.Standards.Iptc
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Values are IIM dataset numbers for the application record. They are sparse, so numbers such
    /// as 1, 2 and 6 have no member. RecordVersion at 0 is also the enum's default, so an unset
    /// field reads as RecordVersion. Values 200 to 202 form the preview group described below, well
    /// apart from the rest.
    /// </summary>
    [ComVisible(false)]
    public enum IptcApplicationRecordDataSet
    {
        RecordVersion = 0,
        ObjectTypeReference = 3,
        ObjectAttributeReference = 4,
        ObjectName = 5,
        EditStatus = 7,
        EditorialUpdate = 8,
        Urgency = 10,
        SubjectReference = 12,
        Category = 15,
        SupplementalCategory = 20,
        FixtureIdentifier = 22,
        Keywords = 25,
        ContentLocationCode = 26,
        ContentLocationName = 27,
        ReleaseDate = 30,
        ReleaseTime = 35,
        ExpirationDate = 37,
        SpecialInstructions = 40,
        ActionAdvised = 42,
        ReferenceService = 45,
        ReferenceDate = 47,
        ReferenceNumber = 50,
        DateCreated = 55,
        TimeCreated = 60,
        DigitalCreationDate = 62,
        DigitalCreationTime = 63,
        OriginatingProgram = 65,
        ProgramVersion = 70,
        ObjectCycle = 75,
        Byline = 80,
        BylineTitle = 85,
        City = 90,
        SubLocation = 92,
        ProvinceState = 95,
        PrimaryLocationCode = 100,
        PrimaryLocationName = 101,
        OriginalTransmissionReference = 103,
        Headline = 105,
        Credit = 110,
        Source = 115,
        CopyrightNotice = 116,
        Contact = 118,
        CaptionAbstract = 120,
        WriterEditor = 122,
        RasterizedCaption = 125,
        ImageType = 130,
        ImageOrientation = 131,
        LanguageIdentifier = 135,
        AudioType = 150,
        AudioSamplingRate = 151,
        AudioSamplingResolution = 152,
        AudioDuration = 153,
        AudioOutcue = 154,
        /// <summary>
        /// PreObjectData - This DataSet is defined by the IIM as "PreObject Data." The data to be placed here is related to information in the object data segment of the file, and is normally text.
        /// </summary>
        ObjDataPreviewFileFormat = 200,
        /// <summary>
        /// PreObjectData - This DataSet is defined by the IIM as "PreObject Data." The data to be placed here is related to information in the object data segment of the file, and is normally text.
        /// </summary>
        ObjDataPreviewFileFormatVer = 201,
        /// <summary>
        /// PreObjectData - This DataSet is defined by the IIM as "PreObject Data." The data to be placed here is related to information in the object data segment of the file, and is normally text.
        /// </summary>
        ObjDataPreviewData = 202,
    }
}
