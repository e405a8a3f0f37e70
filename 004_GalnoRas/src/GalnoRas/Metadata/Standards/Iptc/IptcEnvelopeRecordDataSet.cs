/*
 * Dataset numbers for the IPTC IIM envelope record, which IptcRecordType numbers 1. Values are
 * sparse and mostly multiples of ten, from ModelVersion at 0 to ArmVersion at 122.
 */
namespace GalnoRas.Metadata.Standards.Iptc
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum IptcEnvelopeRecordDataSet
    {
        ModelVersion = 0,
        Destination = 5,
        FileFormat = 20,
        FileFormatVersion = 22,
        ServiceIdentifier = 30,
        EnvelopeNumber = 40,
        ProductID = 50,
        EnvelopePriority = 60,
        DateSent = 70,
        TimeSent = 80,
        CodedCharacterSet = 90,
        Uno = 100,
        ArmIdentifier = 120,
        ArmVersion = 122,
    }
}
