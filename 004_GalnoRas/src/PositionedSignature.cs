/*
 * Describes a signature placed on a page. The bounds go to the BoundedElement base, and the text,
 * author, reason, location, certificate value, signing time and source list are kept in readonly
 * fields behind getters. CreateCopy rebuilds an instance from those getters and then copies the
 * order value. CreateRenderer reports ElementKind5.Exif.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class PositionedSignature : BoundedElement
{
    private readonly string text;

    private readonly string author;

    private readonly string reason;

    private readonly string location;

    private readonly ArgbColor3 certificate;

    private readonly DateTime signingTime;

    private readonly RectangleList source;

    public PositionedSignature(RectangleF bounds, RectangleList source, string text, string author, string reason, string location, ArgbColor3 certificate, DateTime signingTime) : base(bounds)
    {
        this.source = source;
        this.text = text;
        this.author = author;
        this.reason = reason;
        this.location = location;
        this.certificate = certificate;
        this.signingTime = signingTime;
    }

    public override BoundedElement CreateCopy()
    {
        RectangleF imageBounds = GetBounds();
        RectangleList type2 = GetSource();
        PositionedSignature copy = new PositionedSignature(imageBounds, type2, GetText(), GetAuthor(), GetReason(), GetLocation(), GetCertificate(), GetSigningTime());
        // The order is not a constructor argument, so it has to be copied separately for the copy
        // to keep the same order.
        copy.SetOrder(GetOrder());
        return copy;
    }

    public string GetReason()
    {
        return reason;
    }

    public string GetLocation()
    {
        return location;
    }

    public string GetText()
    {
        return text;
    }

    public string GetAuthor()
    {
        return author;
    }

    public ArgbColor3 GetCertificate()
    {
        return certificate;
    }

    public DateTime GetSigningTime()
    {
        return signingTime;
    }

    public RectangleList GetSource()
    {
        return source;
    }

    [SpecialName]
    public override ElementKind5 CreateRenderer()
    {
        return ElementKind5.Exif;
    }
}
