    /// <summary>
    /// Rewraps content under an ancestor container. Reset finds the nearest ancestor of the node
    /// whose ejhi() matches either of two names, moves all of that ancestor's children, in order,
    /// into a newly built ContainerNode with preset properties, and adds the new node back as the
    /// ancestor's only child. IsCompatible treats two rules as equal when both resolve to the same
    /// ancestor.
    /// </summary>
    internal sealed class FieldWrapper2 : ElementRule
    {
        /// <summary>
        /// The node whose ancestors FindContainer searches; it is set once at construction.
        /// </summary>
        private readonly ContainerNode node;

        internal FieldWrapper2(ContainerNode result)
        {
            this.node = result;
        }

        internal override void Reset()
        {
            ContainerNode shape0 = FindContainer();

            ContainerNode shape1 = new ContainerNode(StringTable.cgza(1247037694));
            ContextProvider shape1Props = new ContextProvider();

            shape1Props.fbpi(StringTable.cgza(1247615198), StringTable.cgza(1247610247));
            shape1Props.fbpi(StringTable.cgza(1247103445), StringTable.cgza(1247610003));
            // Both values are preset to 100. The first can be overridden below by the entry found
            // on the ancestor's parent.
            shape1Props.fbpj(StringTable.cgza(1247139313), 100d);
            shape1Props.fbpj(StringTable.cgza(1247139337), 100d);

            // The entry is looked up on shape0's parent, not on shape0 itself. When the entry is
            // null, the preset 100 stays.
            PropertyEntry dim = shape0.dzph().dbck()[StringTable.cgza(1247139313)];

            if (dim != null)
            {
                var format = (CellWidth)dim.bmlt().cssi();
                shape1Props.fbpi(StringTable.cgza(1247139313), format.bavt(), format.bavs());
            }

            shape1.ejhk().ceuc(new ftr(shape1Props.fbpk()));

            // Each pass takes the current first child, removes it from shape0 with aqor and adds
            // it to shape1 with aqoq. Children therefore keep their order, and the loop ends when
            // shape0 has no children left.
            while (shape0.ejhj().aqor() != 0)
            {
                Node4 shape = shape0.ejhj()[0];
                shape0.ejhj().aqor(shape);
                shape1.ejhj().aqoq(shape);
            }

            // shape1 is added only after the loop, so it is not moved with the others and ends up
            // as shape0's single child.
            shape0.ejhj().aqoq(shape1);
        }

        internal override bool IsCompatible(ElementRule other)
        {
            FieldWrapper2 otherborderBox = other as FieldWrapper2;
            return otherborderBox != null && FindContainer() == otherborderBox.FindContainer();
        }

        /// <summary>
        /// The search starts at the node's parent, so the node itself is never returned. It climbs
        /// until an ancestor matches or the chain ends, and returns null if none matches.
        /// </summary>
        private ContainerNode FindContainer()
        {
            ContainerNode result = null;
            ContainerNode resultParent = node.dzph();
            while (resultParent != null && result == null)
            {
                if (resultParent.ejhi() == StringTable.cgza(1247037743) || resultParent.ejhi() == StringTable.cgza(1247037744))
                {
                    result = resultParent;
                }
                else
                {
                    resultParent = resultParent.dzph();
                }
            }

            return result;
        }
    }
