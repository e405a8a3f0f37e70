/*
 * oWa subclass for a caller-given encoding; its line hook returns AWa.a's result cast to mWa.
 */
using System.Text;

namespace aspose
{
    using System.Text;

  internal sealed class BWa : oWa
  {
    internal BWa(Encoding encoding) : base(encoding, iEb.i(-612425022))
    {
    }

    protected override mWa oWa1RIg(string line)
    {
      return (mWa) AWa.a(line);
    }
  }
}
