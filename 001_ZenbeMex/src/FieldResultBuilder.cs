/*
 * Builds result content for one field. Its nested fragment builder assembles a detached tree: a
 * DocumentRoot holding a section, a body, a clone of a given paragraph and one new run. It keeps
 * that run for later writing. DocumentRoot is a composite node that reports itself as a document,
 * and its visitor hooks return at once.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed partial class FieldResultBuilder {
    private readonly ZenbeMex.Fields.Field mField;
    private NodeRange mNodeRange;
    private FieldResultBuilder.DocumentFragmentBuilder mDocumentBuilder;
    private string mDocumentBase;

    /// <summary>
    /// Only the field is set here; the range, the fragment builder and the base string keep their
    /// default values until something assigns them.
    /// </summary>
    internal FieldResultBuilder(ZenbeMex.Fields.Field e) {
        mField = e;
    }

    private sealed partial class CharHolder {
        private char mSurrogateChar;

        internal CharHolder() {
            // A new holder starts by handing the null character to SetChar.
            SetChar('\0');
        }
    }

    private sealed partial class DocumentFragmentBuilder : INodeObserver {
        private bool mHasNextChance;
        private readonly Dictionary<Node, Node> mNodeFromCloneMap = new Dictionary<Node, Node>();
        private readonly Dictionary<Node, Node> mCloneFromNodeMap = new Dictionary<Node, Node>();
        private readonly DocumentBase mDoc;
        private readonly FieldResultBuilder.DocumentRoot mCompositeNode;
        private readonly ZenbeMex.Run mRun;

        internal DocumentFragmentBuilder(DocumentBase d, Paragraph e) {
            // Called before any node of the fragment is created.
            SetTrackRevisions(true);
            ZenbeMex.Run f = new ZenbeMex.Run(d);
            Paragraph g = (Paragraph)e.Clone(false);
            Body h = new Body(d);
            Section i = new Section(d);
            mDoc = d;
            mCompositeNode = new DocumentRoot(d);
            // Links root, section, body, paragraph and run from the top down, so the stored run
            // sits under a full ancestry inside this fragment.
            mCompositeNode.AppendChild(i);
            i.AppendChild(h);
            h.AppendChild(g);
            g.AppendChild(f);
            mRun = f;
        }
    }

    private sealed class DocumentRoot : CompositeNode {
        internal DocumentRoot(DocumentBase e) {
            Initialize(e);
        }

        public override NodeType NodeType => NodeType.Document;

        public override bool Accept(DocumentVisitor d) {
            return true;
        }

        public override VisitorAction AcceptStart(DocumentVisitor d) {
            return VisitorAction.Continue;
        }

        public override VisitorAction AcceptEnd(DocumentVisitor d) {
            return VisitorAction.Continue;
        }
    }
}
