/*
 * Writes a document's list data through the tUR writer. Write does nothing when the document has
 * neither list templates nor lists. Otherwise it runs four passes between the element returned by
 * writer.j3 and the closing jpiFm and writer.Q calls: picture bullets, templates, lists, then the
 * last list id. Templates are numbered by their position, and WriteLists refers to them by the
 * index that document.Lists.j returns. WriteListLevel serves both template levels and level
 * overrides, and it calls WriteNumberStyle for each level's numbering style.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex;

internal static class ListsWriter
{
    internal static void Write(tUR writer)
    {
        DocumentBase document = writer.vURiFd();

        // The early return needs both counts to be zero; a document with templates but no lists,
        // or lists but no templates, still gets the whole block.
        if (document.Lists.f() == 0 && document.Lists.Count == 0)
        {
            return;
        }

        VCk element = writer.j3(YFP.O(-746445679), YFP.O(-746445683), writer.k3().M());
        writer.s3(element);
        element.m(YFP.O(-746445768));
        // The passes run in this fixed order, so moving a call changes the order in which the
        // sections appear inside the block.
        ListsWriter.WritePictureBullets(document, writer);
        ListsWriter.WriteListTemplates(document, writer);
        ListsWriter.WriteLists(document, writer);
        ListsWriter.WriteLastListId(document, writer);
        element.jpiFm();
        writer.Q();
    }

    private static void WriteLastListId(DocumentBase document, tUR writer)
    {
        // P() returns an object. When it is null nothing is written; otherwise it is unboxed as
        // int, so a value that is not a boxed int throws InvalidCastException at the cast.
        object lastListId = document.Lists.P();

        if (lastListId != null)
        {
            writer.a3().e(YFP.O(-746445782), (int)lastListId);
        }
    }

    private static void WritePictureBullets(DocumentBase document, tUR writer)
    {
        VCk element = writer.a3();

        // Picture bullets are numbered by loop position, from 0 to Q()-1, and that index is
        // written as the entry's attribute.
        for (int index = 0; index < document.Lists.Q(); index++)
        {
            ZenbeMex.Drawing.Shape shape = document.Lists.C(index);
            element.jpiFv(YFP.O(-746445812));
            element.Y(YFP.O(-746445319), index);

            // When U4() is non-null, writer.E runs before the shape content and writer.q runs
            // after it, so these two calls bracket the shape body.
            if (shape.U4() != null)
            {
                writer.E(shape);
            }
            // Shapes marked Vml go through sCo.d with the current element; any other markup
            // language goes through lUN.d and then lUN.v.
            if (shape.MarkupLanguage == ShapeMarkupLanguage.Vml)
            {
                element.jpiFv(YFP.O(-746449078));

                sCo.d(shape, element, writer);

                element.jpiFO();
                element.jpiFO();
            }
            else
            {
                lUN.d(shape, writer);
                lUN.v(shape, writer);
            }

            if (shape.U4() != null)
            {
                writer.q(shape);
            }

            element.jpiFO();
        }
    }

    private static void WriteListTemplates(DocumentBase document, tUR writer)
    {
        VCk element = writer.a3();
        Document fullDocument = document as Document;
        // The template code is written only when the document is a Document whose KK() is non-null
        // and whose T() cast to int is at least 15; a DocumentBase that is not a Document never
        // gets it.
        bool writeTemplateCode = fullDocument != null && fullDocument.KK() != null && (int)fullDocument.KK().T() >= 15;
        for (int index = 0; index < document.Lists.f(); index++)
        {
            rUa template;
            template = document.Lists.U(index);

            element.jpiFv(YFP.O(-746445360));
            element.Y(YFP.O(-746445364), index);

            if (writeTemplateCode)
            {
                element.kURiFX(YFP.O(-746445382), template.A());
            }
            element.B(YFP.O(-746445433), IUb.B(template.Y()));
            element.B(YFP.O(-746445452), IUC.m(template.p()));
            element.B(YFP.O(-746445469), IUb.B(template.M()));

            element.B(YFP.O(-746450383), template.y());

            // r() and L() both write template.T() through vURiFv, under different attribute names.
            // When L() is true no levels are written; when it is false, every level from f() goes
            // through WriteListLevel in order.
            if (template.r())
            {
                element.B(YFP.O(-746445488), writer.vURiFv(template.T()));
            }

            if (template.L())
            {
                element.B(YFP.O(-746445502), writer.vURiFv(template.T()));
            }
            else
            {
                for (int levelIndex = 0; levelIndex < template.f().Count; levelIndex++)
                {
                    WriteListLevel(template.f()[levelIndex], writer);
                }
            }
            element.jpiFO();
        }
    }

    private static void WriteLists(DocumentBase document, tUR writer)
    {
        VCk element = writer.a3();
        foreach (ZenbeMex.Lists.List list in document.Lists)
        {
            // j maps the list's m() to a template index. A negative result skips the list
            // entirely, so nothing is written for it.
            int templateIndex = document.Lists.j(list.m());
            if (templateIndex >= 0)
            {
                element.jpiFv(YFP.O(-746445505));
                element.Y(YFP.O(-746445533), list.ListId);
                // O() is written only when it is non-zero and writer.E3() cast to int is at least
                // 16.
                if (list.O() != 0 && (int)writer.E3() >= 16)
                {
                    element.Y(YFP.O(-746452096), list.O());
                }

                element.e(YFP.O(-746445364), templateIndex);
                foreach (HUa levelOverride in list.Y())
                {
                    element.jpiFv(YFP.O(-746445551));
                    // Each override is keyed by Q() of its level. v decides whether d is written,
                    // with 0 as the third argument, and c decides whether the whole level goes
                    // through WriteListLevel.
                    element.Y(YFP.O(-746445555), levelOverride.O().Q());
                    if (levelOverride.v)
                    {
                        element.j(YFP.O(-746444046), levelOverride.d, 0);
                    }

                    if (levelOverride.c)
                    {
                        WriteListLevel(levelOverride.O(), writer);
                    }

                    element.jpiFO();
                }

                element.jpiFO();
            }
        }
    }

    private static void WriteListLevel(ListLevel level, tUR writer)
    {
        VCk element = writer.a3();
        element.jpiFv(YFP.O(-746444056));
        element.Y(YFP.O(-746445555), level.Q());
        // The d flag chooses between a fixed string and string.Empty as this attribute's value.
        element.O(YFP.O(-746444068), level.d ? YFP.O(-745844349) : string.Empty);

        if (level.c)
        {
            // StartAt is written only when c is set.
            element.e(YFP.O(-746444082), level.StartAt);
        }

        ListsWriter.WriteNumberStyle(level, writer);

        if (level.t3())
        {
            // RestartAfterLevel is written plus one; a RestartAfterLevel of 0 is written as 1.
            element.e(YFP.O(-746444100), level.RestartAfterLevel + 1);
        }

        // An i() of 12287 is omitted; any other value is passed through vURiFv.
        if (level.i() != 12287)
        {
            element.B(YFP.O(-746444113), writer.vURiFv(level.i()));
        }

        element.U(YFP.O(-746444130), level.IsLegal);
        // A Tab trailing character writes nothing; every other value goes through IUC.B.
        if (level.TrailingCharacter != ListTrailingCharacter.Tab)
        {
            element.B(YFP.O(-746444148), IUC.B(level.TrailingCharacter));
        }

        // The number format element is written when MN.t accepts the format or when v is set.
        if (MN.t(level.NumberFormat) || level.v)
        {
            element.jpiFv(YFP.O(-746444175));
            element.jpiFY(YFP.O(-746447120), IUb.v(level.NumberFormat));
            element.jpiFO();
        }

        if (level.c3())
        {
            element.e(YFP.O(-746444191), level.f());
        }

        if (level.n3())
        {
            element.p(YFP.O(-746444200), new object[] { YFP.O(-746444200), level.n3(), YFP.O(-746444209), level.a(), YFP.O(-746444229), level.H() });
        }

        // The flag passed with Alignment is true only when writer.cURiFB() equals (cCb)2.
        element.B(YFP.O(-746444272), IUC.t(level.Alignment, writer.cURiFB() == (cCb)2));

        // T3() goes to pCk.v, and K3() is passed twice to IUR.v, before the level element closes.
        pCk.v(level.T3(), writer);
        IUR.v(level.K3(), level.K3(), writer);
        element.jpiFO();
    }

    private static void WriteNumberStyle(ListLevel level, tUR writer)
    {
        VCk element = writer.a3();
        // A Custom style writes a nested structure. The first branch holds the custom style name
        // plus d3(), which becomes null when MN.t rejects it. A second branch holds Arabic.
        if (level.NumberStyle == NumberStyle.Custom)
        {
            element.jpiFv(YFP.O(-746339279));
            element.jpiFv(YFP.O(-746339302));
            element.O(YFP.O(-746339318), YFP.O(-745998043));
            element.p(YFP.O(-746444282), new object[] { YFP.O(-746447120), nUb.R(level.NumberStyle), YFP.O(-746448429),
                MN.t(level.d3()) ? level.d3() : null });

            element.jpiFc(YFP.O(-746339302));
            element.jpiFv(YFP.O(-746338849));
            element.B(YFP.O(-746444282), nUb.R(NumberStyle.Arabic));
            element.jpiFc(YFP.O(-746338849));
            element.jpiFc(YFP.O(-746339279));
        }
        else
        {
            // Any style other than Custom is written as a single attribute through nUb.R.
            element.B(YFP.O(-746444282), nUb.R(level.NumberStyle));
        }
    }
}
