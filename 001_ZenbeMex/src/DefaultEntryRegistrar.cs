/// <summary>
/// Its MCKiFd override ignores context and passes one new cC3 entry to entries.b.
/// </summary>
internal sealed class DefaultEntryRegistrar : MCK

{

    public DefaultEntryRegistrar()

      : base()

    {

    }



    protected override void MCKiFd(



      dC4 context,

      lU9 entries)

    {

      entries.b(new cC3(YFP.O(-746426638), VU9.e3));

    }

}
