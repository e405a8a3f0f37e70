/*
 * Builds a node tree for the processor on a stack. Each Push method and EnterFunction creates a
 * node of a numeric kind through the processor's node factory, passing the current scope and the
 * stack top as parent, and pushes it. ExitNode pops the node and hands it to its container.
 * CreateScope must run first, because node creation and namespaces use the scope. Write stores
 * resolved style properties into currentProperties, which function, block and frame nodes set.
 */
using System.Collections.Generic;

internal sealed class ProgramBuilder : BuilderBase, IWriter
{
    private Stack<IPacket> nodes;
    private ExecutionScope2 scope;
    /// <summary>
    /// Target for Write. It is null until a function, block or frame node sets it, and it is
    /// cleared when a kind 1 node is exited.
    /// </summary>
    private NamedPropertyCollection currentProperties;
    private StyleResolver styleResolver;
    private BaseProcessor processor;
    private IConfigNode configuration;

    public ProgramBuilder(BaseProcessor processor, StyleResolver styleResolver, IConfigNode configuration)
    {
        this.processor = processor;
        this.styleResolver = styleResolver;
        this.configuration = configuration;
        this.nodes = new Stack<IPacket>();
    }

    public IStreamReader GetScope()
    {
        return this.scope;
    }

    public IPacket PeekNode()
    {
        if (this.nodes.Count == 0)
        {
            return null;
        }

        return this.nodes.Peek();
    }

    public void PushNode(IPacket node)
    {
        this.nodes.Push(node);
    }

    public void CreateScope()
    {
        if (this.configuration != null)
        {
            // With a configuration, the scope comes from its definitions lookup; otherwise a plain
            // ExecutionScope2 is created. Either way it is then initialized with the resolver and
            // the configuration.
            IDefinitionLookup lookup = (IDefinitionLookup)this.configuration.GetMetadata().GetDefinitions();
            this.scope = (ExecutionScope2)lookup.CreateObject(string.Empty, StringTable.GetString(1522927336));
        }
        else
        {
            this.scope = new ExecutionScope2();
        }

        this.scope.Initialize(this.styleResolver, this.configuration);
    }

    public void Finish()
    {
    }

    public void EnterFunction()
    {
        this.PushNode(this.processor.GetNodeFactory().CreateNode(1, this.scope, this.PeekNode()));
        this.currentProperties = (NamedPropertyCollection)((ReferenceNode)this.PeekNode()).Target();
    }

    public void ExitNode()
    {
        // A node popped from an otherwise empty stack is top-level and goes to the scope.
        // Otherwise only a kind 4 parent collects it; other parents keep no link to it here.
        IPacket node = this.nodes.Pop();
        if (this.nodes.Count == 0)
        {
            ((IChildCollector)this.scope.GetSource2()).AddChild(node);
        }
        else
        {
            IPacket parent = this.PeekNode();
            if (parent.GetKind() == 4)
            {
                ((IChildCollector)((NodeSection)parent).GetFontMetrics()).AddChild(node);
            }
        }

        if (node.GetKind() == 1)
        {
            this.currentProperties = null;
        }
    }

    public void PushList(IList<IIdentifiable> items)
    {
        // Kind 4 nodes copy the given items into their shared state before being pushed.
        NodeSection section = (NodeSection)this.processor.GetNodeFactory().CreateNode(4, this.scope, this.PeekNode());
        ItemCollection2 sharedState = section.GetSharedState();
        foreach (IIdentifiable item in items)
        {
            sharedState.Add(item);
        }

        this.PushNode(section);
    }

    public void PushBlock()
    {
        IPacket node = this.processor.GetNodeFactory().CreateNode(5, this.scope, this.PeekNode());
        this.currentProperties = (NamedPropertyCollection)((FontFaceRule)node).GetProperties();
        this.PushNode(node);
    }

    public void AddNamespace2(string prefix, string uri)
    {
        this.scope.GetNamespaces().AddNamespace(prefix, uri);
    }

    public void PushName(string name)
    {
        IRootWriter node = (IRootWriter)this.processor.GetNodeFactory().CreateNode(11, this.scope, this.PeekNode());
        node.SetName(name);
        this.PushNode(node);
    }

    public void PushText(string text)
    {
        ITextSource node = (ITextSource)this.processor.GetNodeFactory().CreateNode(2, this.scope, this.PeekNode());
        node.SetText(text);
        this.PushNode(node);
    }

    public void PushCall(string name, IList<IIdentifiable> arguments)
    {
        Reference reference = (Reference)this.processor.GetNodeFactory().CreateNode(3, this.scope, this.PeekNode());
        reference.SetLabel(name);
        ItemCollection2 metadata = reference.Metadata();
        foreach (IIdentifiable argument in arguments)
        {
            metadata.Add(argument);
        }

        this.PushNode(reference);
    }

    public void PushFrame()
    {
        IHyperlink node = (IHyperlink)this.processor.GetNodeFactory().CreateNode(6, this.scope, this.PeekNode());
        this.currentProperties = (NamedPropertyCollection)node.GetDestination();
        this.PushNode(node);
    }

    public void PushLabel(string label)
    {
        LabelNode node = (LabelNode)this.processor.GetNodeFactory().CreateNode(0, this.scope, this.PeekNode());
        node.SetPayload(label);
        this.PushNode(node);
    }

    public void AttachNode(IStreamReader reader)
    {
        Reference reference = this.PeekNode() as Reference;
        ((ExecutionScope2)reader).SetParentScope(this.scope);
        // If the stack top is not a Reference, the error is reported and no owner is set on either
        // side.
        if (reference == null)
        {
            this.styleResolver.GetOptions().ReportError(new CodecException2(string.Format(StringTable.GetString(1522999462), this.PeekNode().GetKind())));
            return;
        }

        ((ExecutionScope2)reader).SetOwnerNode(this.PeekNode());
        reference.SetOwner(reader);
    }

    public void AddElements(ITextSearcher[] elements)
    {
        IPacket node = this.PeekNode();
        // The foreach casts each element to ProcessorBase2, so any other element type throws
        // InvalidCastException. Elements reach only kind 1 or kind 6 nodes and are dropped for
        // other kinds.
        foreach (ProcessorBase2 element in elements)
        {
            if (node.GetKind() == 1)
            {
                ((ReferenceNode)node).Context().Add(element);
            }
            else if (node.GetKind() == 6)
            {
                ((ChildSection)node).GetItems().Add(element);
            }
        }
    }

    public void Write(string name, INodeTree value, bool important)
    {
        // Names are matched after lowering them. An unknown name (index -1) is reported as an
        // error rather than thrown.
        int index = this.styleResolver.GetIndexByName(name.ToLowerInvariant());
        if (index != -1)
        {
            PropertyRule rule = this.styleResolver.GetPropertyByIndex(index);
            // Indexes flagged by IsImportant go to the rule's CollectBorderRules with this
            // builder; others are resolved and stored at their index.
            if (!this.styleResolver.IsImportant(index))
            {
                ValueCodeBase resolved = rule.Resolve(value, this.styleResolver);
                // A resolved code other than 2 is rejected only when the value tree has a first
                // child.
                if (resolved.GetCode() != 2 && value.GetFirstChild() != null)
                {
                    throw ErrorFactory.CreateInvalidValue(name);
                }

                this.currentProperties.SetValueAt(index, resolved, important);
                return;
            }

            (rule as ParameterWriterBase).CollectBorderRules(this.styleResolver, this, value, important);
            return;
        }

        this.styleResolver.GetOptions().ReportError(new CodecException2(string.Format(StringTable.GetString(1522999493), name)));
    }
}
