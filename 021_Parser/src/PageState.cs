/// <summary>
/// Holds one OperandBase value as page state. Assign first copies the target's raw search type onto
/// this object, so that type has already changed even when the TableOfContents check then throws
/// ArgumentOutOfRangeException. It then casts the target to PageState and copies its state. Clone
/// builds a new PageState with the same state value and raw search type.
/// </summary>
internal sealed class PageState : ReadOnlyValueBase
{
    private OperandBase _state;

    public OperandBase GetState()
    {
        return _state;
    }

    public void SetState(OperandBase state)
    {
        _state = state;
    }

    public override OperandBase Assign(OperandBase target)
    {
        this.SetSearchType(target.GetRawSearchType());
        if (target.GetSearchType() != SearchType.TableOfContents)
        {
            throw new System.ArgumentOutOfRangeException();
        }

        var pageState = (PageState)target;
        SetState(pageState.GetState());
        return this;
    }

    public override OperandBase Clone()
    {
        var target = new PageState();
        target.SetState(GetState());
        target.SetSearchType(this.GetRawSearchType());
        return target;
    }
}
