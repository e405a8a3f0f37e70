/*
 * A layout node for a text box that links back to a LinkedShape, reports kind TextBox at position
 * 0,0, and stores shading and an index. FindAncestor falls back to the linked shape when its own
 * base search finds nothing, using mIsSearching to detect when that search comes back into this
 * node.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenbeMex;

internal sealed class TextBoxFrame : LayoutNode
{
    private bool mIsSearching;
    private Shading mShading;
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly LinkedShape mTextBox;
    private int mIndex;

    internal TextBoxFrame(LinkedShape textBox)
    {
        mTextBox = textBox;
    }

    [SpecialName]
    internal override LayoutElementKinds Kind()
    {
        return LayoutElementKinds.TextBox;
    }

    [SpecialName]
    internal override bool IsEmpty()
    {
        // This is true exactly when PreviousLink() returns a node.
        return PreviousLink() != null;
    }

    [SpecialName]
    internal override int Left()
    {
        return 0;
    }

    [SpecialName]
    internal override int Top()
    {
        return 0;
    }

    internal Shading GetShading()
    {
        return mShading;
    }

    internal void SetShading(Shading value)
    {
        mShading = value;
    }

    internal LinkedShape GetParent()
    {
        return mTextBox;
    }

    internal int GetIndex()
    {
        return mIndex;
    }

    internal void SetIndex(int value)
    {
        mIndex = value;
    }

    internal override LayoutEntity2 FindAncestor(LayoutElementKinds type)
    {
        LayoutEntity2 shapeNode = base.FindAncestor(type);

        if (shapeNode == null)
        {
            if (mIsSearching)
            {
                // Re-entered while searching: continue the search from the preceding sibling.
                IList<LayoutEntity2> nodeList = aqxa().yfb(null, null);

                // Scans from the end for this node, by reference. A result of -1 means it is
                // absent. For example, with the list [A, B, this] the scan stops at 2 and the
                // search moves to B.
                int thisPosition = nodeList.Count - 1;
                for (; thisPosition >= 0; thisPosition--)
                    if (nodeList[thisPosition] == this)
                        break;

                // Being absent (-1) or first (0) both leave no preceding node, so either case
                // throws here.
                if (thisPosition <= 0)
                    throw new Exception(StringTable2.Lookup(-2076978490));

                return nodeList[thisPosition - 1].FindAncestor(type);
            }

            try
            {
                // The flag is set before the call so that a re-entry from the linked shape takes
                // the sibling branch above instead of asking the shape again.
                mIsSearching = true;
                shapeNode = GetParent().FindAncestor(type);
            }
            finally
            {
                // The finally block clears the flag even if the search throws, so the next call
                // starts with a fresh search.
                mIsSearching = false;
            }
        }

        return shapeNode;
    }

    internal override void InsertChild(LayoutEntity2 pos, bool forward)
    {
        // The forward argument is ignored, and the base always receives false.
        base.InsertChild(pos, false);
    }
}
