/*
 * Routes a stream of document-building events to one of two destinations: while
 * writerDelegate.dylu() is true, each event goes to the writer returned by dylv(), and otherwise
 * it goes to currentBuilder. AddNode switches currentBuilder to a builder cached per node key
 * (aydt), creating it on first use through CreateBuilder. RemoveNode closes that builder and falls
 * back to defaultBuilder, so the two calls are expected to bracket the events for one node.
 * Segment, run and field start and end events are handed to writerDelegate, which decides when
 * forwarding is active. Nodes flagged by IsSkipped are ignored by AddNode and RemoveNode.
 */
using ZenbeMex.Drawing;

internal class NodeWriter : WriterBase
    {
        private readonly NodeLayout layout;
        protected readonly LayoutState state;
        private readonly NodeCounter counter;
        private readonly WriterDelegate writerDelegate;
        private readonly OutputBuilder outputBuilder;
        private LayoutBuilderBase2 currentBuilder;
        private readonly LayoutBuilderBase2 defaultBuilder;
        /// <summary>
        /// Indexed by node.aydt(); AddNode treats a null slot as a builder not yet created.
        /// </summary>
        private readonly IndexedList<LayoutBuilderBase2> builders = new IndexedList<LayoutBuilderBase2>();

        /// <summary>Initializes a new instance of the <see cref="T:NodeWriter" /> class.</summary>
        public NodeWriter(LayoutState state, NodeLayout layout)
        {
            this.state = state;
            // layout must be set before the helpers below, because GetContext returns it and each
            // of them is built from that context.
            this.layout = layout;

            this.counter = new NodeCounter(this.GetContext());
            this.writerDelegate = new WriterDelegate(this.state, this.GetContext());
            this.outputBuilder = new OutputBuilder(this.GetContext());

            this.defaultBuilder = new DefaultWriter(this.state, this.GetContext());
            // Starts on defaultBuilder, which is also where RemoveNode returns.
            currentBuilder = this.defaultBuilder;
        }

        public void EnterScope()
        {
        }

        public void ExitScope()
        {
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool IsPassthrough()
        {
            return false;
        }

        public void FlushCounter()
        {
            this.counter.bmlj();
        }

        public void AddNode(INode node)
        {
            if (IsSkipped(node))
                return;

            // While the delegate is forwarding, the node goes to the inner writer and
            // currentBuilder is left unchanged.
            if (writerDelegate.dylu())
            {
                this.writerDelegate.dylv().AddNode(node);
            }
            else
            {
                var builder = this.builders[node.aydt()];
                if (builder == null)
                {
                    builder = this.CreateBuilder(node);

                    // OnEnterNode and RegisterLayout run only when the builder is first created;
                    // later AddNode calls with the same key just make it current again.
                    this.builders.abdr(node.aydt(), builder);

                    builder.OnEnterNode();
                    state.RegisterLayout(node, builder.GetCurrentLayer());

                }

                currentBuilder = builder;
            }
        }

        private LayoutBuilderBase2 CreateBuilder(INode node)
        {
            // Three outcomes in order: if outputBuilder accepts the node (erox), the counter is
            // flushed and the eroy result is wrapped; otherwise the counter takes the node and, if
            // bmll is true, a GroupWriter is built from bmlm; otherwise a new RecordBuilder is
            // created, registered with the context through cndi and wrapped.
            this.outputBuilder.erow(node);
            if (this.outputBuilder.erox())
            {
                this.counter.bmlj();
                return new DefaultWriter(this.state, this.outputBuilder.eroy());
            }

            this.counter.bmlj(node);

            if (this.counter.bmll())
                return new GroupWriter(this.state, this.counter.bmlm());

            var record = new RecordBuilder((int) node.cnxc());
            record.cndk(RecordFactory.ajif(node.cnxo()));
            this.GetContext().cndi(record);

            return new DefaultWriter(this.state, record);
        }

        public void RemoveNode(INode node)
        {
            if (IsSkipped(node))
                return;

            if (writerDelegate.dylu())
            {
                this.writerDelegate.dylv().RemoveNode(node);
            }
            else
            {
                // Falls back to defaultBuilder no matter which builder was current before the
                // matching AddNode, so ending a nested node does not restore the outer node's
                // builder.
                currentBuilder.OnLeaveNode();
                currentBuilder = defaultBuilder;
            }
        }

        public void StartSegment(ISegmentNode segment)
        {
            this.counter.bmlj();
            this.outputBuilder.erow();
            this.writerDelegate.dyls(segment);
        }

        public void EndSegment(ISegmentNode segment)
        {
            this.writerDelegate.dylt(segment);
        }

        public void StartRun(IRunNode run)
        {
            this.writerDelegate.dyls(run);
        }

        public void EndRun(IRunNode run)
        {
            this.writerDelegate.dylt(run);
        }

        public void StartField(IFieldNode2 field)
        {
            this.writerDelegate.dyls(field);
        }

        public void EndField(IFieldNode2 field)
        {
            // Field end uses dylw, not dylt as segments and runs do.
            this.writerDelegate.dylw(field);
        }

        public void AddText(ITextNode text)
        {
            if (this.writerDelegate.dylu())
            {
                this.writerDelegate.dylv().AddText(text);
                return;
            }

            // Builder methods differ in name from these events: text goes to ApplySpec, breaks to
            // RestoreBlock, tabs to EndLayer and comments to Process.
            currentBuilder.ApplySpec(text);
        }

        public void AddBreak()
        {
            if (this.writerDelegate.dylu())
            {
                this.writerDelegate.dylv().AddBreak();
                return;
            }

            currentBuilder.RestoreBlock();
        }

        public void AddShape(IShapeNode shape)
        {
            if (this.writerDelegate.dylu())
            {
                this.writerDelegate.dylv().AddShape(shape);
                return;
            }

            // The cast throws InvalidCastException if the shape is not an Element4.
            currentBuilder.ApplyNode((Element4)shape);
        }

        public void AddTab()
        {
            if (this.writerDelegate.dylu())
            {
                this.writerDelegate.dylv().AddTab();
                return;
            }

            currentBuilder.EndLayer();
        }

        public void AddComment(ICommentNode comment)
        {
            if (this.writerDelegate.dylu())
            {
                this.writerDelegate.dylv().AddComment(comment);
                return;
            }

            currentBuilder.Process(comment);
        }
        
        public void EndParagraph()
        {
            // Forwarding here needs dylw() as well as dylu(); when the delegate is active but
            // dylw() is false, the paragraph end goes to currentBuilder.
            if (writerDelegate.dylu() && writerDelegate.dylw())
            {
                writerDelegate.dylv().EndParagraph();
                return;
            }
            currentBuilder.EndShape();
        }

        public IRangeSource AddStructure(IStructureNode structure)
        {
            // A structure with bpxk false is sent to defaultBuilder when the render context's ejut
            // is also false, bypassing both the delegate and currentBuilder.
            if (!structure.bpxk() && !state.GetRenderContext().ejut())
            {
                return this.defaultBuilder.BuildObject(structure);
            }

            if (!this.writerDelegate.dylu())
                return this.currentBuilder.BuildObject(structure);

            return this.writerDelegate.dylv().AddStructure(structure);
        }

        public void CloseGroup()
        {
            if (this.writerDelegate.dylu())
            {
                this.writerDelegate.dylv().CloseGroup();
                return;
            }

            currentBuilder.PushState();
        }

        public void CloseBlock()
        {
            if (this.writerDelegate.dylu())
            {
                this.writerDelegate.dylv().CloseBlock();
                return;
            }

            currentBuilder.PopState();
        }

        public Drawable GetCurrentRecord()
        {
            if (!this.writerDelegate.dylu())
                return this.currentBuilder.CreateDefaultNode();

            return this.writerDelegate.dylv().GetCurrentRecord();
        }

        public Drawable GetDefaultRecord()
        {
            // Does not depend on delegate or builder state.
            return RecordFactory.ajif();
        }

        public NodeLayout GetCurrentContext()
        {
            if (!this.writerDelegate.dylu())
                return this.currentBuilder.GetCurrentLayer();

            return this.writerDelegate.dylv().GetCurrentContext();
        }

        public void AddElement(IElementNode element)
        {
            if (this.writerDelegate.dylu())
            {
                this.writerDelegate.dylv().AddElement(element);
                return;
            }

            this.currentBuilder.AddItem(element);
        }

        private static bool IsSkipped(INode node)
        {
            return node.cnxk().dngw();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public NodeLayout GetContext()
        {
            return this.layout;
        }
    }
