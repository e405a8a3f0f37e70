/*
 * Collects signing metadata from DigitalSignOptions into one object. A PdfDigitalSignature
 * supplies contact, location and reason unless they are empty, in which case the options' values
 * are used; it also supplies type, timestamp and the show-properties flag. Any other signature, or
 * none, takes those three strings from the options. The constructor ends by replacing null name,
 * contact, location, reason and comments with empty strings, so they read as non-null right after
 * construction; name is never taken from the inputs and therefore starts empty.
 */
using System;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class DigitalSignatureSettings
{
    string comments;
    string name;
    string contact;
    string location;
    string reason;
    PdfDigitalSignatureType signatureType;
    TimeStamp timeStamp;
    /// <summary>
    /// Set to the construction time and kept when the options carry no signature; otherwise it is
    /// replaced by signature.SignTime.
    /// </summary>
    System.DateTime signTime = DateTime.UtcNow;
    /// <summary>
    /// Stays true unless a PdfDigitalSignature supplies its own ShowProperties.
    /// </summary>
    bool showProperties = true;

    public DigitalSignatureSettings(DigitalSignOptions options)
    {
        DigitalSignature signature = options.Signature;
        if (signature != null)
        {
            PdfDigitalSignature pdfDigitalSignature;
            if ((pdfDigitalSignature = (signature as PdfDigitalSignature)) != null)
            {
                // The signature's value wins unless it is null or empty. For example, an empty
                // ContactInfo with options.Contact "desk" gives "desk".
                SetContact(string.IsNullOrEmpty(pdfDigitalSignature.ContactInfo) ? options.Contact : pdfDigitalSignature.ContactInfo);
                SetLocation(string.IsNullOrEmpty(pdfDigitalSignature.Location) ? options.Location : pdfDigitalSignature.Location);
                SetReason(string.IsNullOrEmpty(pdfDigitalSignature.Reason) ? options.Reason : pdfDigitalSignature.Reason);
                SetSignatureType(pdfDigitalSignature.Type);
                SetTimeStamp(pdfDigitalSignature.TimeStamp);
                SetShowProperties(pdfDigitalSignature.ShowProperties);
            }
            else
            {
                SetContact(options.Contact);
                SetLocation(options.Location);
                SetReason(options.Reason);
            }

            // Comments and sign time come from any signature type, not only PdfDigitalSignature.
            SetComments(signature.Comments);
            SetSignTime(signature.SignTime);
        }
        else
        {
            SetContact(options.Contact);
            SetLocation(options.Location);
            SetReason(options.Reason);
        }
        // The setters can still store null later; this normalization happens only here.
        SetName(GetName() ?? string.Empty);
        SetContact(GetContact() ?? string.Empty);
        SetLocation(GetLocation() ?? string.Empty);
        SetReason(GetReason() ?? string.Empty);
        SetComments(GetComments() ?? string.Empty);
    }

    public string GetComments()
    {
        return comments;
    }

    public void SetComments(string value)
    {
        comments = value;
    }

    public System.DateTime GetSignTime()
    {
        return signTime;
    }

    public void SetSignTime(System.DateTime value)
    {
        signTime = value;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public string GetContact()
    {
        return contact;
    }

    public void SetContact(string value)
    {
        contact = value;
    }

    public string GetLocation()
    {
        return location;
    }

    public void SetLocation(string value)
    {
        location = value;
    }

    public string GetReason()
    {
        return reason;
    }

    public void SetReason(string value)
    {
        reason = value;
    }

    public PdfDigitalSignatureType GetSignatureType()
    {
        return signatureType;
    }

    public void SetSignatureType(PdfDigitalSignatureType value)
    {
        signatureType = value;
    }

    public TimeStamp GetTimeStamp()
    {
        return timeStamp;
    }

    public void SetTimeStamp(TimeStamp value)
    {
        timeStamp = value;
    }

    public bool GetShowProperties()
    {
        return showProperties;
    }

    public void SetShowProperties(bool value)
    {
        showProperties = value;
    }
}
