/// <summary>
/// Abstract ReadContext subclass whose two constructors only pass either a ReadContext or an
/// ActionContext to the base class.
/// </summary>
abstract class WrapperBase : ReadContext
{
    internal WrapperBase(ReadContext context) : base(context) { }
    protected WrapperBase(ActionContext context) : base(context) { }
}
