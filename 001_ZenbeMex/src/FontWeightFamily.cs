/// <summary>
/// A profile named "Default", built with the flag true and a default of ColorKind2.ezmh. Its
/// allowed values are four ColorKind2 members and the numeric scalars 100 through 900 in steps of
/// 100.
/// </summary>
internal sealed class FontWeightFamily : ProfileBase
{
    internal FontWeightFamily()
        : base("Default",
               true,
               ColorKind2.ezmh,
               ConditionFactory.OfItems(new ColorKind2[]
                   {
                       ColorKind2.ezmh,
                       ColorKind2.ezmp,
                       ColorKind2.ezmq,
                       ColorKind2.ezmr,
                       new FieldScalar(100d),
                       new FieldScalar(200d),
                       new FieldScalar(300d),
                       new FieldScalar(400d),
                       new FieldScalar(500d),
                       new FieldScalar(600d),
                       new FieldScalar(700d),
                       new FieldScalar(800d),
                       new FieldScalar(900d),
                   }))
    {
    }
}
