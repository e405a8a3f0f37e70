/// <summary>
/// A VCc subclass in which TCfiFg always returns false, TCfiFx always returns kCf.b10, VCciFd
/// requires both Q() and d's own VCciFd, and TCfiFw negates QUJiFO.
/// </summary>
internal sealed class DependentNode : VCc

{

    internal DependentNode(xCf owner, int index)

      : base(owner, index)

    {

    }



    internal override bool TCfiFg(TCf node)

    {

      return false;

    }



    internal override kCf TCfiFx()

    {

      return kCf.b10;

    }



    internal override bool VCciFd()

    {

      // The && short-circuits, so d is cast and queried only when Q() is true.
      return this.Q() && ((VCc) this.d).VCciFd();

    }



    protected override bool TCfiFw()

    {

      return !QUJiFO();

    }

}
