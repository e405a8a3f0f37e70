/*
 * Turns the DICOM info strings of a DicomImage into typed entries, and those entries into an XMP
 * packet. Construction splits each "label: value" string on ": " and keeps only labels found in
 * the static label map. MergeEntries replaces stored entries by type. ToXmpPacket copies each
 * entry into a DicomPackage by calling its "Set" plus type-name method through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelneNo.Xmp;
using GalnoRas.Signature.Options;

internal sealed class DicomXmpMapper
{
    private List<DicomXmpEntry> xmpList = null;
    /// <summary>
    /// Labels must match these keys exactly with the default case-sensitive comparer; labels not
    /// listed are dropped during parsing.
    /// </summary>
    private static Dictionary<string, DicomXmpType> typeNames = new Dictionary<string, DicomXmpType>()
    {
        {"Institution Name", DicomXmpType.EquipmentInstitution},
        {"Manufacturer", DicomXmpType.EquipmentManufacturer},
        {"Patient's Birth Date", DicomXmpType.PatientBirthDate},
        { "Patient Id", DicomXmpType.PatientId },
        { "Patient's Name", DicomXmpType.PatientName },
        {"Patient's Sex", DicomXmpType.PatientSex},
        {"Series Date", DicomXmpType.SeriesDateTime},
        {"Series Description", DicomXmpType.SeriesDescription},
        {"Modality", DicomXmpType.SeriesModality},
        {"Series Number", DicomXmpType.SeriesNumber},
        {"Study Date", DicomXmpType.StudyDateTime},
        {"Study Description", DicomXmpType.StudyDescription},
        {"Study Id", DicomXmpType.StudyId},
        {"Name of Physician{s} Reading Study", DicomXmpType.StudyPhysician}
    };
    /// <summary>
    /// Limits each Regex.Split call; a timeout raises RegexMatchTimeoutException out of the
    /// constructor.
    /// </summary>
    private readonly static TimeSpan regTimeOut = TimeSpan.FromMilliseconds(100);

    internal static Dictionary<string, DicomXmpType> GetTypeMapping()
    {
        return typeNames;
    }

    /// <summary>
    /// Replaces the shared map for every instance. Parsing happens only in the constructor, so only
    /// mappers created afterwards see the change.
    /// </summary>
    internal static void SetTypeMapping(Dictionary<string, DicomXmpType> value)
    {
        typeNames = value;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by callers show up in later merges and
    /// packets.
    /// </summary>
    internal List<DicomXmpEntry> GetEntries()
    {
        return xmpList;
    }

    internal DicomXmpMapper(SelneNo.FileFormats.Dicom.DicomImage dicomImage)
    {
        InitXmp(dicomImage);
    }

    private void InitXmp(SelneNo.FileFormats.Dicom.DicomImage dicomImage)
    {
        string[] tokens = null;
        List<DicomXmpEntry> list = new List<DicomXmpEntry>();
        // A missing image, file info or info collection leaves an empty list rather than null.
        if (dicomImage is not null && dicomImage.FileInfo is not null && dicomImage.FileInfo.DicomInfo is not null)
        {
            foreach (string info in dicomImage.FileInfo.DicomInfo)
            {
                // The string is split at every ": " but only the first two parts are used.
                // Example: "Study Id: A: 1" stores the value "A".
                tokens = System.Text.RegularExpressions.Regex.Split(info, ": ", System.Text.RegularExpressions.RegexOptions.None, regTimeOut);
                if (tokens is not null && tokens.Length > 1)
                {
                    // A label that appears more than once adds one entry each time.
                    if (GetTypeMapping().ContainsKey(tokens[0]))
                        list.Add(new DicomXmpEntry(GetTypeMapping()[tokens[0]], tokens[1]));
                }
            }
        }

        this.CreateXmpFromEntries(list);
    }

    /// <summary>
    /// A null list does nothing. Each type in the incoming list first clears all stored entries of
    /// that type, then all incoming entries are appended. Example: a stored PatientName "X" merged
    /// with PatientName "Y" leaves only "Y".
    /// </summary>
    internal void MergeEntries(List<DicomXmpEntry> entres)
    {
        if (entres is null)
            return;
        foreach (var entry in entres)
        {
            var clearings = GetEntries().Where(a => a.Type == entry.Type).ToList();
            for (int i = 0; i < clearings.Count; i++)
            {
                GetEntries().Remove(clearings[i]);
            }
        }
        GetEntries().AddRange(entres);

    }

    private void CreateXmpFromEntries(List<DicomXmpEntry> entres)
    {
        this.xmpList = entres;
    }

    internal XmpPacketWrapper ToXmpPacket()
    {
        SelneNo.Xmp.Schemas.Dicom.DicomPackage dcPackage = new SelneNo.Xmp.Schemas.Dicom.DicomPackage();

        if (GetEntries() is not null)
            foreach (var entry in GetEntries())
            {
                // Looks up a public method named "Set" plus the enum name, such as SetPatientName,
                // and passes the entry value as its single argument. Types with no matching method
                // are skipped through the null-conditional call.
                dcPackage.GetType().GetMethod("Set" + entry.Type.ToString())?.Invoke(dcPackage, new Object[] { entry.Value });
            }
        XmpPacketWrapper xmp = new XmpPacketWrapper();
        xmp.AddPackage(dcPackage);
        return xmp;
    }


}
