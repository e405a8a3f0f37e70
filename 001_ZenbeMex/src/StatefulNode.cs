/// <summary>
/// Holds one Datum state, passing 2 to its base. Assign accepts a source only when dreg() is 2, and
/// Clone copies both the state and the dreh value.
/// </summary>
internal sealed class StatefulNode : NodeBase3 {
    private Datum state;

    public StatefulNode() : base(2) {
        // empty
    }

    public Datum GetState() {
        return state;
    }

    public void SetState(Datum d) {
        state = d;
    }

    /// <summary>
    /// drei is updated before the kind check, so an unsupported source throws after that value has
    /// already changed.
    /// </summary>
    public override Datum Assign(Datum d) {
        this.drei(d.dreh());
        switch (d.dreg()) {
            case 2:
                SetState(((StatefulNode)(object)d).GetState());
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }

        return this;
    }

    public override Datum Clone() {
        var d = new StatefulNode();
        d.SetState(GetState());
        d.drei(dreh());
        return d;
    }
}
