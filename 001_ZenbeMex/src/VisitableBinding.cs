/// <summary>
/// A node that stores its DocumentBuilder2 owner, a replaceable Context3 target and a fixed scope.
/// Accept calls aguy on the visitor before the base Accept and aguz after it, so the visitor is
/// notified on both sides of the base traversal.
/// </summary>
internal sealed class VisitableBinding : DrawingBuilder
{
    private Context3 _target;
    private readonly DocumentBuilder2 _owner;

    private readonly RenderOptions2 _scope;

    public VisitableBinding(DocumentBuilder2 owner, Context3 target, RenderOptions2 scope)
    {
        this._owner = owner;
        this._target = target;
        this._scope = scope;
    }

    public override void Accept(INodeVisitor2 visitor)
    {
        visitor.aguy(this);
        base.Accept(visitor);
        visitor.aguz(this);
    }

    public DocumentBuilder2 GetOwner()
    {
        return _owner;
    }

    public Context3 GetTarget()
    {
        return _target;
    }

    public void SetTarget(Context3 value)
    {
        _target = value;
    }

    public RenderOptions2 GetScope()
    {
        return _scope;
    }
}
