/// <summary>
/// Holds shared state for an ImageDataLoader. That state is a ScopeStack built from a
/// BlockHandlerRegistry over this same context, a MarkedStack, a ConfigStore and a
/// PropertyDictionary. It also holds the current GraphicsState beside a separate stack of
/// GraphicsStates, a pending StreamWrapper, and skipping and closed flags. Apart from the
/// constructor and GetRecoveryMode, which defers to the owner, every member only reads or writes
/// one field, so any ordering of state changes is left to the callers.
/// </summary>
internal sealed class LoadContext2 {
    private readonly ImageDataLoader owner;
    private readonly ScopeStack eventSink;
    private readonly MarkedStack cache;
    private readonly ConfigStore buffers;
    private StreamWrapper pendingState;
    private readonly PropertyDictionary pool;
    private GraphicsState currentNode;
    private bool skipping;
    private bool closed;
    private readonly System.Collections.Generic.Stack<GraphicsState> nodeStack = new System.Collections.Generic.Stack<GraphicsState>();
    public LoadContext2(ImageDataLoader loader, RenderState6 renderState) {
        if (loader == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522693205));
        }
        if (renderState == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522693214));
        }
        owner = loader;
        // The registry receives this context while cache, buffers, pool and the current node are
        // still null, so anything it reads from them during its own construction is null. Its
        // HandlerMap then seeds the ScopeStack.
        BlockHandlerRegistry registry = new BlockHandlerRegistry(this);
        eventSink = new ScopeStack(registry.HandlerMap);
        cache = new MarkedStack();
        buffers = new ConfigStore();
        pool = new PropertyDictionary();
        // The starting GraphicsState wraps the given RenderState6 and is not placed on nodeStack,
        // which starts empty.
        SetCurrentNode(new GraphicsState(renderState));
    }
    public SelneNo.DataRecoveryMode GetRecoveryMode() {
        return GetOwner().GetRecoveryMode();
    }
    public ImageDataLoader GetOwner() {
        return owner;
    }
    public ScopeStack GetEventSink() {
        return eventSink;
    }
    public MarkedStack GetCache() {
        return cache;
    }
    public System.Collections.Generic.Stack<GraphicsState> GetNodeStack() {
        return nodeStack;
    }
    public ConfigStore GetBuffers() {
        return buffers;
    }
    public StreamWrapper GetPendingState() {
        return pendingState;
    }
    public void SetPendingState(StreamWrapper value) {
        pendingState = value;
    }
    public PropertyDictionary GetPool() {
        return pool;
    }
    public GraphicsState GetCurrentNode() {
        return currentNode;
    }
    public void SetCurrentNode(GraphicsState value) {
        currentNode = value;
    }
    public bool IsSkipping() {
        return skipping;
    }
    public void SetSkipping(bool value) {
        skipping = value;
    }
    public bool IsClosed() {
        return closed;
    }
    public void SetClosed(bool value) {
        closed = value;
    }
}
