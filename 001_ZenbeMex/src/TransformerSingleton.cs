/// <summary>
/// Takes a CoordinateValue through bacu and passes back, through back, a new one holding bmjq of
/// its number; one shared Instance.
/// </summary>
internal sealed class TransformerSingleton : NodeVisitorBase
{
    public static readonly TransformerSingleton Instance = new TransformerSingleton();
    public override void ProcessNode (EvalStack stack)
    {
        CoordinateValue value = stack.bacu ();
        stack.back (new CoordinateValue (value.GetNumber ().bmjq ()));
    }
}
