/*
 * Applies a WMF ellipse record's bounding rectangle to a target and throws ArgumentException for
 * any other record type. b chooses between setting the rectangle as c's position and handing it to
 * bpmy on the object returned by c.__n5494c4c189119ddac4bbeb55().
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

#pragma warning disable
    internal sealed class WmfEllipseRenderer : WmfRecordHandler
#pragma warning restore
    {
#pragma warning disable
        public override void DrawEllipse(WmfObject a, System.Boolean b, IPositionable c)
#pragma warning restore
        {
            if (a is not WmfEllipse ellipse)
            {
                throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + a.GetType().Name);
            }

            if (b)
            {
                c.SetPosition(ellipse.Rectangle);
            }
            else
            {
                c.__n5494c4c189119ddac4bbeb55().bpmy(ellipse.Rectangle);
            }
        }
    }
