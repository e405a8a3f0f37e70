/*
 * Wraps a result into a pvz envelope carrying the status id. A null result gives no content, a gzj
 * is encoded and tagged with OcspOids.OcspBasic, and anything else throws iju.
 */
using System;
#pragma warning disable CS1591
internal sealed class ResponseBuilder
{
    public pvz BuildResponse(int id, object obj)
    {
        if (obj is null)
        {
            return new pvz(new ResponseEnvelope(new ResponseStatusInfo(id), (ResponsePair)null));
        }
        else if (obj is gzj)
        {
            gzj response = (gzj)obj;
            DerOctets2 frame;
            try
            {
                frame = new BinaryPartWriter(response.avzw());
            }
            catch (Exception x)
            {
                throw new iju("can't encode object.", x);
            }
            ResponsePair content = new ResponsePair(OcspOids.OcspBasic, frame);
            return new pvz(new ResponseEnvelope(new ResponseStatusInfo(id), content));
        }
        else
        {
            throw new iju("unknown response object");
        }
    }
}
