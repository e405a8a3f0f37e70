/*
 * Reads a table from the reader's token stream and builds Table nodes on the reader's node stack.
 * d pushes a table, parses its group with c, then closes it and may center it. c loops over the
 * tokens of one group, and t routes each token to a handler, recursing into c for tokens it does
 * not recognize. Some tokens end the current table and open another.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal static class xUO
{
    internal static void d(CUC reader)
    {
        reader.Y3(new Table(reader.hUCiFd()));

        WCx tableProps = new WCx();
        tableProps.j3(true);
        Table table = (Table)reader.Z3();
        reader.j3(table);
        c(reader, tableProps);
        reader.I3(NodeType.Table);

        // Centering is applied after the table is closed, and only when the parsed alignment is
        // Center and property 4170 is set.
        if (tableProps.s3() == TableAlignment.Center && tableProps.EgiFA(4170))
        {
            table.q(4180, HorizontalAlignment.Center);
        }

        // When XK().L() is true, YK is not called. The same test makes the row-state branch in t
        // consume its token with g instead.
        if (!reader.XK().L())
        {
            reader.YK(table);
        }
    }

    internal static void c(CUC reader, WCx tableProps)
    {
        KUb tokenizer = reader.hUCiFv();
        tokenizer.K();
        string groupToken = tokenizer.s();
        // groupToken is taken once, after K, so each nested call to c tracks its own group and
        // returns when t reports false for it.
        while (tokenizer.t(groupToken))
        {
            t(reader, tableProps);
        }
    }

    internal static void t(CUC reader, WCx tableProps)
    {
        KUb tokenizer = reader.hUCiFv();
        rUb rowState = reader.FK();
        string token = tokenizer.s();

        if (YFP.O(-746380368) == token)
        {
            lUO.d(reader, tableProps);
            return;
        }

        if (YFP.O(-746379690) == token)
        {
            // The container and its child count are recorded so that changes made by the handler
            // can be detected. If the handler switched containers or changed the count, for
            // example from 3 to 4, the table stays open. Otherwise the table is closed, a
            // paragraph is pushed and closed, and a new table with copied properties is opened.
            CompositeNode current = reader.Z3();
            int childCount = current.Count;
            FUO.F(tableProps).t(reader);
            if (!ReferenceEquals(current, reader.Z3()) || childCount != current.Count)
            {
                return;
            }

            Table finished = (Table)reader.Z3();
            reader.I3(NodeType.Table);
            reader.Y3(new Paragraph(reader.hUCiFd()));
            reader.I3(NodeType.Paragraph);
            Table next = new Table(reader.hUCiFd());
            CopyTableProperties(finished, next);
            reader.Y3(next);
            return;
        }

        if (YFP.O(-746398089) == token)
        {
            FUO.I(tableProps).t(reader);
            return;
        }

        if (YFP.O(-745837290) == token)
        {
            xUO.FlushTable(reader);
            return;
        }

        if (YFP.O(-746454302) == token)
        {
            if (reader.XK().L())
            {
                tokenizer.g();
                return;
            }

            DCW.v(tokenizer, ((Table)reader.Z3()).R(), rowState);
            return;
        }

        if (YFP.O(-746022588) == token)
        {
            AUC.d(reader);
            return;
        }

        if (YFP.O(-746022608) == token)
        {
            AUC.v(reader);
            return;
        }

        if (YFP.O(-746399478) == token)
        {
            wUC.v(reader);
            return;
        }

        if (YFP.O(-746397982) == token)
        {
            wUC.c(reader);
            return;
        }

        if (YFP.O(-746397992) == token)
        {
            bCk.d(reader);
            return;
        }

        if (YFP.O(-746398008) == token)
        {
            bCk.v(reader);
            return;
        }

        if (YFP.O(-746380387) == token || YFP.O(-746398179) == token)
        {
            pUC.s(reader);
            return;
        }

        if (YFP.O(-746380430) == token || YFP.O(-746397710) == token)
        {
            pUC.A(reader);
            return;
        }

        if (YFP.O(-746397816) == token || YFP.O(-746397742) == token
            || YFP.O(-746397774) == token || YFP.O(-746397803) == token)
        {
            pUC.r(reader);
            return;
        }

        if (YFP.O(-746398087) == token)
        {
            pUC.j(reader, true);
            return;
        }

        if (YFP.O(-746398126) == token)
        {
            pUC.p(reader, true);
            return;
        }

        if (YFP.O(-746398135) == token)
        {
            pUC.j(reader, false);
            return;
        }

        if (YFP.O(-746398176) == token)
        {
            pUC.p(reader, false);
            return;
        }

        if (YFP.O(-745852695) == token)
        {
            pUO.d(reader, tableProps);
            return;
        }

        // Any token without a case starts a nested group read, so that token's group is consumed
        // through c.
        c(reader, tableProps);
    }

    private static void FlushTable(CUC reader)
    {
        // The table is closed before the VUO pipeline runs over the reader. A new table is opened
        // afterwards so parsing can continue.
        reader.I3(NodeType.Table);
        new VUO(new KUO(new sUO(), new fUO()), new uUO(new mUO(), new aUO())).IUOiFd(reader);
        reader.Y3(new Table(reader.hUCiFd()));
    }

    private static void CopyTableProperties(Table source, Table target)
    {
        // Only keys 5103 and 5107 are carried over, and a null source value leaves that key unset
        // on the target. The 5103 value is copied into a new sg through K, and the 5107 value
        // through ZViFv.
        object shading = source.R()[5103];
        if (shading != null)
        {
            sg copy = new sg();
            copy.K((sg)shading);
            target.R().m(5103, copy);
        }

        object other = source.R()[5107];
        if (other != null)
        {
            target.R().m(5107, ((ZV)other).ZViFv());
        }
    }
}
