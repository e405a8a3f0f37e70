/*
 * Collects the elements handed to its Visit callback and then answers questions about the material
 * links beneath them. Visit appends each element in visiting order; BuildArray and HasChildren
 * look only at the first collected element, and HasNamedChild looks at the first one with a
 * matching label. HasChildren and HasNamedChild check for an ObjMaterialLink child holding a
 * NamedReferenceNode, while BuildArray keeps only the given settings nodes whose key equals the
 * name of such a link.
 */
using System.Collections.Generic;

internal sealed class ChildCollection2 : ObjectVisitor
{
    /// <summary>
    /// Created empty by the constructor and set only through the private setter, so the queries
    /// never meet a null list.
    /// </summary>
    private List<DwfXmlElement> children;

    internal ChildCollection2()
    {
        SetChildren(new List<DwfXmlElement>());
    }

    internal List<DwfXmlElement> GetChildren()
    {
        return children;
    }

    private void SetChildren(List<DwfXmlElement> value)
    {
        children = value;
    }

    /// <summary>
    /// Appends without checking for duplicates, so an element visited twice is stored twice;
    /// position 0 is the element that BuildArray and HasChildren use.
    /// </summary>
    internal override void Visit(DwfXmlElement element)
    {
        GetChildren().Add(element);
    }

    /// <summary>
    /// With nothing visited, this returns the caller's own array instance unfiltered; otherwise it
    /// returns a new array built against the first visited element only.
    /// </summary>
    internal XmlElementNode[] BuildArray(XmlElementNode[] elements)
    {
        if (GetChildren().Count <= 0)
        {
            return elements;
        }

        return BuildArray(elements, GetChildren()[0]);
    }

    internal bool HasChildren()
    {
        if (GetChildren().Count <= 0)
        {
            return false;
        }

        return HasReference(GetChildren()[0]);
    }

    /// <summary>
    /// Stops at the first child whose label equals label (case-sensitive string equality) and
    /// returns that child's HasReference result, so a later child with the same label is never
    /// checked.
    /// </summary>
    internal bool HasNamedChild(string label)
    {
        foreach (var child in GetChildren())
        {
            if (child.GetLabel() != label)
            {
                continue;
            }

            return HasReference(child);
        }

        return false;
    }

    /// <summary>
    /// Example: elements [A key "m", B key "n", C not a settings node] and one link named "m" with
    /// a matching reference child. The pass moves A to the result, re-queues B and drops C, giving
    /// [A]. A matched node leaves the queue, so it appears once even if several links match it.
    /// </summary>
    private XmlElementNode[] BuildArray(XmlElementNode[] elements, DwfXmlElement element)
    {
        var matched = new List<XmlElementNode>();
        var pending = new Queue<XmlElementNode>(elements);
        foreach (var node in element.GetChildren())
        {
            var link = node as ObjMaterialLink;
            if (link == null)
            {
                continue;
            }

            foreach (var linkChild in link.GetChildren())
            {
                var reference = linkChild as NamedReferenceNode;
                // Only reference children equal to the fixed resource string trigger a pass over
                // the pending nodes.
                if (reference == null || reference.GetReference() != ResourceStrings2.GetString(-923284429))
                {
                    continue;
                }

                // The count is taken before the loop, so each queued node is examined once per
                // pass even though unmatched nodes are put back at the tail.
                for (var remaining = pending.Count; remaining > 0; --remaining)
                {
                    var setting = pending.Dequeue() as XmlSettingsElement;
                    if (setting == null)
                    {
                        continue;
                    }

                    if (setting.GetKey() == link.GetMaterialName())
                    {
                        matched.Add(setting);
                        continue;
                    }

                    pending.Enqueue(setting);
                }
            }
        }

        return matched.ToArray();
    }

    /// <summary>
    /// Any NamedReferenceNode under any ObjMaterialLink counts here, whatever its reference value,
    /// unlike BuildArray, which requires the fixed string.
    /// </summary>
    private bool HasReference(DwfXmlElement element)
    {
        foreach (var node in element.GetChildren())
        {
            var link = node as ObjMaterialLink;
            if ((object) link == null)
            {
                continue;
            }

            foreach (var linkChild in link.GetChildren())
            {
                if ((object) linkChild is NamedReferenceNode)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
