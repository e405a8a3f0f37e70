/*
 * Inherits its construction from vCf and overrides vCfiFI so that each call adds size.Height plus
 * b.O() to c.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Drawing;
using ZenbeMex.Saving;
namespace ZenbeMex
{
    internal sealed class OCf : vCf
    {
        internal OCf(MultiPageLayout layout, ue document, IReadOnlyCollection<y0> nodeSet)
            : base(layout, document, nodeSet)
        {
        }
        
        protected override void vCfiFI(SizeF size)
        {
            c += size.Height + b.O();
        }
    }    
}
