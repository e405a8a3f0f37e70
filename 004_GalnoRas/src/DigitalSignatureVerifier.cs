/*
 * Checks a workbook's digital signatures against the caller's DigitalVerifyOptions. Verify2 first
 * marks every option invalid. It then offers each non-null signature to every option that has not
 * matched yet. VerifySignature compares the optional date window, comments and certificate
 * identity, and records each accepted signature on its option.
 */
using GalnoRas.Signature.Domain;
using System;
using System.Collections.Generic;

sealed class DigitalSignatureVerifier:TypeCache<DigitalSignatureVerifier>,IVerifier
{
private bool VerifySignature(GalnoRas.Signature.Options.DigitalVerifyOptions a0,Aspose.Cells.DigitalSignatures.DigitalSignature a1)
{
// Only an option not yet matched, paired with a signature the library reports valid, is examined
// further.
bool f=!a0.IsValid&&a1.IsValid;
if(f)
{
a0.SetValid(true);
if(a0.SignDateTimeFrom.HasValue)
{
System.DateTime v,w;
v=a0.SignDateTimeFrom.Value;
// Truncates to whole seconds on both sides, so 10:15:30.750 and 10:15:30.100 compare as equal.
w=new System.DateTime (v.Year,v.Month,v.Day,v.Hour,v.Minute,v.Second);
System.DateTime x,y;
x=a1.SignTime;
y=new System.DateTime (x.Year,x.Month,x.Day,x.Hour,x.Minute,x.Second);
f=y>=w;
}
if(f)
{
if(a0.SignDateTimeTo.HasValue)
{
System.DateTime v,w;
v=a0.SignDateTimeTo.Value;
w=new System.DateTime (v.Year,v.Month,v.Day,v.Hour,v.Minute,v.Second);
System.DateTime x,y;
x=a1.SignTime;
y=new System.DateTime (x.Year,x.Month,x.Day,x.Hour,x.Minute,x.Second);
f=y<=w;
}
}
// An empty comments filter means comments are not compared.
if(f&&!string.IsNullOrEmpty(a0.Comments))
{
f=a0.Comments.Equals (a1.Comments);
}
// The certificate check is skipped unless both sides carry a certificate.
if(f&&a0.Certificate!=null&&a1.Certificate!=null)
{
f=a1.Certificate.SerialNumber.Equals (a0.Certificate.SerialNumber)&&a1.Certificate.Thumbprint.Equals (a0.Certificate.Thumbprint);
}
if(f)
{
var v=new DigitalSignature (a1);
a0.GetSignatures().Add (v);
}
a0.SetValid(f);
}
return f;
}

public bool Verify2(StyleSourceBinding a0)
{
var v=a0.GetDocument().GetInnerDocument() as Aspose.Cells.Workbook;
foreach (GalnoRas.Signature.Options.VerifyOptions w in a0.GetSource().GetVerifyOptions())
{
w.SetValid (false);
}
var c=v.GetDigitalSignature();
if(c!=null)
{
foreach (Aspose.Cells.DigitalSignatures.DigitalSignature d in c)
{
if(d!=null)
{
foreach (GalnoRas.Signature.Options.VerifyOptions o in a0.GetSource().GetVerifyOptions())
{
if(!o.IsValid)
{
var x=o as GalnoRas.Signature.Options.DigitalVerifyOptions;
if(x!=null)
{
o.SetValid(VerifySignature(x,d));
}
}
// A false return ends only the loop over options for this signature; the next signature is still
// processed.
if(!a0.RaiseProcessProgress())
{
break;
}
}
}
}
}
return a0.GetSource().IsVerified();
}

public List<GalnoRas.Signature.Options.VerifyOptions> GetVerifyOptions(StyleSourceBinding a0)
{
var v=a0;
{
return v.GetSource().GetVerifyOptions();
}
}

public bool VerifyAt(StyleSourceBinding a0,int a1,object a2,GalnoRas.Signature.Options.VerifyOptions a3)
{
return false;
}

}
