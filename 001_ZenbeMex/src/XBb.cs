/*
 * Builds WBb responses around a status-info structure that combines status, accumulated status
 * strings and fail bits. l validates request a against the accepted lists, generates a token and
 * wraps it with status Granted. An eCb turns the result into a Rejection with no token. m builds a
 * response from a caller-chosen status. status, failInfo and statusStrings are never reset, so a
 * later call on the same instance still carries earlier strings and fail bits.
 */
using System;
using System.IO;

internal sealed class XBb
{
    public XBb(ZBb a, System.Collections.IList b) : this(a, b, null, null)
    {
    }

    public XBb(ZBb a, System.Collections.IList b, System.Collections.IList c) : this(a, b, c, null)
    {
    }

    public XBb(ZBb a, System.Collections.IList b, System.Collections.IList c, System.Collections.IList d)
    {
        this.tokenGenerator = a;
        this.acceptedAlgorithms = b;
        this.acceptedPolicies = c;
        this.acceptedExtensions = d;
        // Starts empty, and GetPkiStatusInfo leaves it out while it has no entries.
        this.statusStrings = new mib(new lib[0]);
    }

    private void AddStatusString(string text)
    {
        this.statusStrings.b(new lib[] { new Tlb(text) });
    }

    private void SetFailInfo(int failInfo)
    {
        // Bits are OR-merged: starting at 0, adding 512 gives 512, and then adding 4 gives 516.
        this.failInfo |= failInfo;
    }

    private Ljb GetPkiStatusInfo()
    {
        var statusInfo = new mib(new lib[]{
            new nlb((int)status)
        });
        // The strings element is added only when at least one string exists, and the fail element
        // only when some bit is set.
        if (this.statusStrings.h() > 0)
        {
            statusInfo.b(new lib[] { new Ejb(new Uib(this.statusStrings)) });
        }
        if (this.failInfo != 0)
        {
            statusInfo.b(new lib[] { new FailInfo(this.failInfo) });
        }
        return new Ljb(new Uib(statusInfo));
    }

    public WBb k(UBb a, Hzb b, DateTime c)
    {
        return this.l(a, b, new vCb(c));
    }

    public WBb l(UBb a, Hzb b, vCb c)
    {
        zob response;
        try
        {
            if (c == null)
            {
                // This is thrown inside the outer try, so a null time turns into a Rejection
                // response with code 512 rather than escaping.
                throw new eCb(iEb.i(-612645760), 512);
            }
            a.i(this.acceptedAlgorithms, this.acceptedPolicies, this.acceptedExtensions);
            status = Jjb.Granted;
            this.AddStatusString(iEb.i(-612645672));
            // The status info is captured before the token is generated. If an eCb follows, the
            // rejection info lists both the granted string and the exception message.
            var statusInfo = this.GetPkiStatusInfo();
            YBb token;
            byte[] encodedToken;
            hkb tokenContent;
            try
            {
                token = this.tokenGenerator.u(a, b, c.b());
                encodedToken = token.l().s();
                tokenContent = hkb.c(rib.a(encodedToken));
            }
            catch (IOException cause)
            {
                // IOException during generation or encoding is rethrown as cCb instead of becoming
                // a rejection.
                throw new cCb(iEb.i(-612645681), cause);
            }
            response = new zob(statusInfo, tokenContent);
        }
        catch (eCb validationException)
        {
            status = Jjb.Rejection;
            // Merges the exception's code into any bits already set.
            this.SetFailInfo(validationException.b());
            this.AddStatusString(validationException.Message);
            var rejectionInfo = this.GetPkiStatusInfo();
            response = new zob(rejectionInfo, null);
        }
        try
        {
            // Building the WBb can fail with IOException, and that failure is rethrown as cCb.
            return new WBb(response);
        }
        catch (IOException cause2)
        {
            throw new cCb(iEb.i(-612645887), cause2);
        }
    }

    public WBb m(Jjb a, int b, string c)
    {
        status = a;
        this.SetFailInfo(b);
        // A null c adds no status string, but the status and fail bits are still applied.
        if (c != null)
        {
            this.AddStatusString(c);
        }
        var statusInfo = this.GetPkiStatusInfo();
        zob response = new zob(statusInfo, null);
        try
        {
            return new WBb(response);
        }
        catch (IOException cause)
        {
            throw new cCb(iEb.i(-612645887), cause);
        }
    }

    private sealed class FailInfo : Cjb
    {
        internal FailInfo(int failInfo) : base(Cjb.e(failInfo), Cjb.d(failInfo))
        {
        }
    }

    private ZBb tokenGenerator;

    private mib statusStrings;

    private int failInfo;

    private Jjb status;

    private System.Collections.IList acceptedAlgorithms;

    private System.Collections.IList acceptedPolicies;

    private System.Collections.IList acceptedExtensions;
}
