/// <summary>
/// Reads a text token from a header and places it in a node tree kept on the render state's stack.
/// ReadEntity fills the token, and ProcessEntity links it into the tree before the base processing
/// runs.
/// </summary>
internal sealed class StringTokenHandler : CodecBase4 {
    internal override StyledElement CreateEntity() {
        return new TextToken2();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement element) {
        if (state == null) {
            throw new System.Exception(ResourceStrings2.GetString(-923393497));
        }
        TextToken2 token = element as TextToken2;
        if (token == null) {
            return false;
        }
        if (state.GetHeader() == null) {
            return false;
        }
        try {
            // A one-byte length prefix allows 0 to 255 characters. For example, a prefix of 5
            // reads the next 5 bytes as ASCII. Any read failure returns false instead of throwing.
            byte length = state.GetHeader().ReadBytes(1)[0];
            token.SetText(System.Text.Encoding.ASCII.GetString(state.GetHeader().ReadBytes(length)));
            int width = state.GetWidth();
            // The width grows by one for each token read successfully.
            state.SetWidth(width + 1);
        } catch (System.Exception) {
            return false;
        }
        return true;
    }

    internal override bool ProcessEntity(IRenderState2 state, StyledElement element) {
        if (state == null) {
            return false;
        }
        TextToken2 token = element as TextToken2;
        if (token == null) {
            return false;
        }
        WhipNode node = new WhipNode(token.GetText());
        // The node becomes a child of the stack's top unless it is a tagged name. It is pushed in
        // every case, so on an empty stack it becomes the root.
        if (state.GetStack().Count > 0) {
            if (!node.IsTaggedName()) {
                state.GetStack().Peek().GetChildren().Add(node);
            }
        }
        state.GetStack().Push(node);
        return base.ProcessEntity(state, token);
    }
}
