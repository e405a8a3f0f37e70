/*
 * Abstract base whose subclasses return an hfj key, a Node2 parent and an ArrayList.
 */
using System.Collections;

internal abstract class Node2
{
    public abstract hfj GetKey();

    internal abstract Node2 GetParent();

    internal abstract ArrayList GetChildren();
}
