/*
 * Builds a visitor node for a shape and walks the shape's clients with a visitor. The constructor
 * looks up a position entry keyed by the shape's SUZiFK().SUZiFT() value, in a cell's container or
 * the node's own, and stores it. oU0iFb first lets VisitPaintOnlyClients visit a temporary group
 * built from cloned shapes. It then calls xPiFN, visits each client that shares the same document
 * with uUo, and closes with xPiFY.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenbeMex;

internal sealed class sUo : oU0
{
    /// <summary>
    /// Initializes a new instance of this node.
    /// </summary>
    internal sUo(GUZ node)
        : base(node)
    {
        HUQ shapeNode = (HUQ)node;
        if (fUQ.u(shapeNode))
        {
            // The container comes from the enclosing cell when the parent is a cell, otherwise
            // from the node itself; if none is found, the position stays unset.
            cUJ container = node.GUZiFg().GUZiFu() == jUQ.Cell
                ? ((vU5)node.GUZiFg()).p(false)
                : node.Z().W(false);
            if (container != null)
            {
                GU5 entry = container.B(shapeNode.SUZiFK().SUZiFT());
                if (entry != null)
                {
                    qUZ position = entry.g3();
                    oU0iFY(position.b());
                    oU0iFM(position.g());
                }
            }
        }
    }

    internal override void oU0iFb(xP visitor)
    {
        VisitPaintOnlyClients(visitor);
        visitor.xPiFN(this);

        // Acceptor shape can have one or more clients. Visit them all.
        CUZ doc = b().SUZiFK().SUZiFT();
        GUZ client = b();
        // Clients are chained through X(); the walk ends at the first client whose
        // SUZiFO().SUZiFO() is not the same object as doc, or at the end of the chain.
        while (client != null && (object)client.SUZiFO().SUZiFO() == (object)doc)
        {
            (new uUo(client)).oU0iFb(visitor);

            client = client.X();
        }

        // dzf keeps the first client past the visited run, or null when the chain ran out.
        dzf = client;

        visitor.xPiFY(this);
    }

    private bool VisitPaintOnlyClients(xP visitor)
    {
        int shapeCount = 0;
        List<HUQ> list = new List<HUQ>();

        // Counts clients up to and including the one whose SUZiFO().K() is true, keeping only
        // those uUo.c rejects.
        for (HUQ client = b(); client != null; client = ((GUZ)client).X() as HUQ)
        {
            shapeCount++;
            // We should ignore shape that group only for painting.
            if (!uUo.c(client))
                list.Add(client);

            // Is it the last client of the current set(e.g. member shape)?
            if (client.SUZiFO().K())
                break;
        }

        // True only when no client was filtered out.
        bool visitShape = shapeCount == list.Count;
        if (list.Count <= 0)
            return visitShape;

        // Store shapes overlapped by groups in a separate collection.
        List<OUi> list2 = new List<OUi>();
        // Takes the group of the first collected client that has one; list2 is filled only when
        // such a group exists, so group is non-null below.
        rUq group = null;

        foreach (HUQ client in list)
        {
            GUZ anchor = ((GUZ)client).F();
            if (anchor is HUQ)
                anchor = ((HUQ)anchor).f().K() as rUq;
            rUq anchorGroup = anchor as rUq;
            anchor = anchorGroup?.F3();
            rUq clientGroup = (((ZUZ)client).K() as vU5).K() as rUq;
            if (clientGroup != null)
            {
                if (group == null)
                    group = clientGroup;
                wUq enumerator = client.SUZiFn().X();
                // Scans shapes from the group's F3() start and stops at the client's anchor,
                // collecting OUi shapes for which l() or bUiiFx() holds.
                enumerator.X(clientGroup.F3());
                while (enumerator.e())
                {
                    bUi shape = enumerator.B() as bUi;
                    if ((object)shape == (object)anchor)
                        break;
                    if (shape.l() || shape.bUiiFx())
                    {
                        OUi groupedShape = shape as OUi;

                        if (groupedShape != null) list2.Add(groupedShape);
                    }
                }
            }
        }

        if (list2.Count <= 0)
            return visitShape;

        CUZ subDoc = group.SUZiFO();
        ZUZ shapeParent = group.GUZiFg();

        // The group and each collected shape are replaced by clones from GUZiFj, with owner and
        // parent copied over, so the visit below works on copies.
        group = group.GUZiFj() as rUq;
        group.SUZiFu(subDoc);
        group.GUZiFN(shapeParent);
        group.a(-1);
        {
            int i;
            CUZ ownerDoc;
            for (i = 0; i < list2.Count; i++)
            {
                ownerDoc = list2[i].SUZiFO();
                list2[i] = list2[i].GUZiFj() as OUi;
                list2[i].SUZiFu(ownerDoc);
            }

            // After reversal, each clone is linked to its neighbours through J and G and given the
            // cloned group as parent. For three shapes A, B, C, the result is C–B–A, with C passed
            // to L and A passed to i.
            list2.Reverse();

            for (i = 0; i < list2.Count; i++)
            {
                if (i > 0)
                {
                    list2[i - 1].J(list2[i]);
                    list2[i].G(list2[i - 1]);
                }
                if (i < list2.Count - 1)
                {
                    list2[i + 1].G(list2[i]);
                    list2[i].J(list2[i + 1]);
                }
                list2[i].GUZiFN(group);
            }

            group.L(list2[0]);
            group.i(list2[list2.Count - 1]);
        }

        // The cloned group is visited between the xPiFg and xPiFe calls, at Point.Empty.
        mUo groupVisitor = new mUo(group);
        visitor.xPiFg(groupVisitor);
        new tUo(group, Point.Empty).oU0iFb(visitor);
        visitor.xPiFe(groupVisitor);

        return visitShape;
    }

    internal static Point v(HUQ shape)
    {
        // Reads the location of the shape returned by H(), not of the shape passed in.
        HUQ source = shape.H();
        return new Point(source.GUZiFH(), source.GUZiFw());
    }

    /// <summary>
    /// Allows to identify the shape when profiling.
    /// </summary>
    internal string c()
    {
        return ((HUQ)a()).SUZiFK().SUZiFT().p().C();
    }

    /// <summary>
    /// Allows to identify the shape when profiling.
    /// </summary>
    internal string t()
    {
        return ((HUQ)a()).SUZiFK().SUZiFT().p().W();
    }

    internal int n()
    {
        return b().SUZiFK().SUZiFT().GetHashCode();
    }

    internal HUQ b()
    {
        return (HUQ)a();
    }

    internal int B()
    {
        return ((HUQ)a()).SUZiFK().SUZiFT().L().CustomNodeId;
    }
}
