/*
 * A four-way tree node that extends LayerNode with a parent link, four children and start and end
 * locators. CreateChildren splits a node once. It stores the locators, creates four empty children
 * that point back at this node, lets the base initialize them and returns the first child.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class PartitionNode : LayerNode
{
    private PartitionNode parent;
    private PartitionNode childOne;
    private PartitionNode childTwo;
    private PartitionNode childThree;
    private PartitionNode childFour;
    public Locator startLocator;
    public Locator endLocator;
    public int level;

    public PartitionNode()
    {
    }

    public PartitionNode(int minX, int minY, int maxX, int maxY, int depth, ElementSpec[] startElements, ElementSpec[] endElements)
        : base(minX, minY, maxX, maxY, depth, startElements, endElements)
    {
    }

    [SpecialName]
    public override LayerNode Parent()
    {
        return parent;
    }

    [SpecialName]
    public override LayerNode ChildOne()
    {
        return childOne;
    }

    [SpecialName]
    public override LayerNode ChildTwo()
    {
        return childTwo;
    }

    [SpecialName]
    public override LayerNode ChildThree()
    {
        return childThree;
    }

    [SpecialName]
    public override LayerNode ChildFour()
    {
        return childFour;
    }

    [SpecialName]
    public override ElementSpec StartLocator()
    {
        return startLocator;
    }

    [SpecialName]
    public override ElementSpec EndLocator()
    {
        return endLocator;
    }

    protected internal override LayerNode CreateChildren(ElementSpec start, ElementSpec end)
    {
        // A node can be split only once, and a second call throws ArgumentException.
        if (childrenCreated)
        {
            throw new ArgumentException();
        }
        childrenCreated = true;
        // Both arguments must be Locator instances, or the casts throw InvalidCastException.
        startLocator = (Locator)start;
        endLocator = (Locator)end;
        childOne = new PartitionNode();
        childThree = new PartitionNode();
        childTwo = new PartitionNode();
        childFour = new PartitionNode();
        // The parent links are in place before InitializeChildren runs.
        childOne.parent = this;
        childTwo.parent = this;
        childThree.parent = this;
        childFour.parent = this;
        InitializeChildren();
        return childOne;
    }
}
