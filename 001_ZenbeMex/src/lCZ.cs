/// <summary>
/// Turns a field read by the converter's parser into document field nodes, for the two field types
/// it accepts. The entry method d registers a new zCZ through vr and reads it back through dr();
/// the helpers then share that object and the parser from YK(). The steps run in a fixed order: d
/// names the field, resolves its type, optionally opens a section, reads switches and then entries,
/// and finally closes the field. BeginSection pushes a section onto the JK() stack under the same
/// test that d later uses to pop it, and sets rK(true); d sets LK(true) when it pops. Unsupported
/// field names consume their content with a data-loss warning and end the conversion early.
/// </summary>
internal static class lCZ
{
    internal static bool d(OCZ converter, ZenbeMex.CompositeNode parent, qC7 marker, string warningText)
    {
        converter.vr(new zCZ());
        zCZ field = converter.dr();
        // The field's name is taken from the parser's current token, so the parser must be
        // positioned on the field name when d is called.
        field.M(converter.YK().s());
        
        // Both strings are built from the name just stored, so these lines must stay after M.
        field.I(string.Format(YFP.O(-746082378), field.u()));
        field.V(string.Format(YFP.O(-746082393), field.u()));
        
        // On false, no section is opened and no FieldEnd is added by d; for the five unsupported
        // names the entries have already been consumed inside ResolveFieldType.
        if (!ResolveFieldType(converter, parent, warningText))
        {
            return false; 
        }
        
        BeginSection(converter, marker);
        ProcessSwitches(converter);
        ProcessEntries(converter, parent);
        
        // This is the same MN.t test that BeginSection used before pushing a section, so the Pop
        // balances that Push.
        if (MN.t(field.g()))
        {
            converter.LK(true);
            converter.JK().Pop();
        }
        
        if (field.F())
        {
            // With no parent, the FieldEnd goes into the body of the last section of the document
            // returned by eK().
            if (parent == null)
            {
                parent = converter.eK().LastSection.Body;
            }
            
            // Only direct child paragraphs are searched (deep is false), and a new paragraph is
            // appended when there are none.
            ZenbeMex.NodeCollection paragraphs = parent.GetChildNodes(ZenbeMex.NodeType.Paragraph, false);
            (paragraphs.Count == 0 ? parent.AppendChild<ZenbeMex.Paragraph>(new ZenbeMex.Paragraph(converter.eK())) : (ZenbeMex.Paragraph)paragraphs[paragraphs.Count - 1])
                .AppendChild<ZenbeMex.Fields.FieldEnd>(new ZenbeMex.Fields.FieldEnd(converter.eK(), new qCF(), field.U(), true));
        }
        else {
            field.O();
        }
        return true;
    }
    
    private static void BeginSection(OCZ converter, qC7 marker)
    {
        zCZ field = converter.dr();
        // The option is read with a null default and passed through CCk.C before being stored with
        // T; the test below then reads it back through g().
        field.T(CCk.C(converter.YK().O(YFP.O(-746566193), null)));
        if (!MN.t(field.g())) return;

        ZenbeMex.Section section = MCZ.v(marker);
        section.m().j(ZenbeMex.SectionStart.Continuous);
        
        // The cast is a hard cast, so a lookup result of another type throws, while a null result
        // simply skips the settings copy.
        TCZ block = (TCZ)d_TK(converter, field);
        if (block != null && block.c() != null)
        {
            // The section's current settings are cloned before being replaced by a clone of the
            // block's settings, and the new settings are then passed to j on the saved clone.
            FCb previous = zw.d<FCb>(section.m());
            section.O(zw.d<FCb>(block.c()));
            previous.j(section.m());
        }
        converter.JK().Push(section);
        converter.rK(true);
    }

    private static object d_TK(OCZ converter, zCZ field)
    {
        return converter.TK().u(field.g(), YFP.O(-745835957), converter.o());
    }
    
    /// <summary>
    /// Returns true only for the two names mapped to FieldTOC and FieldIndex; a null name or any
    /// other name returns false.
    /// </summary>
    private static bool ResolveFieldType(OCZ converter, ZenbeMex.CompositeNode parent, string warningText)
    {
        string fieldName = converter.dr().u();
        if (fieldName == null)
        {
            return false;
        }
        if (fieldName == YFP.O(-746571924))
        {
            converter.dr().X(ZenbeMex.Fields.FieldType.FieldTOC);
            converter.dr().K(YFP.O(-746043086));
            return true;
        }
        if (fieldName == YFP.O(-746571941))
        {
            converter.dr().X(ZenbeMex.Fields.FieldType.FieldIndex);
            converter.dr().K(YFP.O(-746042487));
            return true;
        }
        if (fieldName == YFP.O(-746571972) || fieldName == YFP.O(-746572025) || fieldName == YFP.O(-746395956)
            || fieldName == YFP.O(-746572011) || fieldName == YFP.O(-746572558))
        {
            // Marks the field with p(true) and raises a DataLoss warning with the caller's text
            // before skipping its content.
            converter.dr().p(true);
            converter.e3(ZenbeMex.WarningType.DataLoss, true, warningText);
            ProcessEntries(converter, parent);
            return false;
        }
        return false;
    }

    /// <summary>
    /// Reads switches while parser.I() holds. The one matching key stores its value through T, and
    /// seven known names only raise a MajorFormattingLoss warning. Every other switch goes to Y3
    /// together with the field name.
    /// </summary>
    private static void ProcessSwitches(OCZ converter)
    {
        bCZ parser = converter.YK();
        while (parser.I())
        {
            string name = parser.s();
            if (name == YFP.O(-746566193))
            {
                converter.dr().T(parser.r());
            }
            else if (name == YFP.O(-745893540) || name == YFP.O(-746085442) || name == YFP.O(-746426638)
                || name == YFP.O(-746085461) || name == YFP.O(-745882630) || name == YFP.O(-746085426)
                || name == YFP.O(-746557766))
            {
                converter.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, converter.dr().u());
            }
            else
            {
                converter.Y3(converter.dr().u(), parser.s());
            }
        }
    }

    /// <summary>
    /// Reads tokens until parser.t reports the end of this field. A token equal to the field's N()
    /// value starts the second-switch handling, one specific token is delegated to QCZ.d, and
    /// anything else is skipped.
    /// </summary>
    private static void ProcessEntries(OCZ converter, ZenbeMex.CompositeNode parent)
    {
        bCZ parser = converter.YK();
        string fieldName = converter.dr().u();
        while (parser.t(fieldName))
        {
            if (parser.s() == converter.dr().N())
            {
                // Index fields get an extra MajorFormattingLoss warning each time that token
                // appears.
                if (fieldName == YFP.O(-746571941)) {
                    converter.e3(ZenbeMex.WarningType.MajorFormattingLoss, true, fieldName);
                }
                ProcessSecondSwitch(converter);
            }
            else if (parser.s() == YFP.O(-746082408)) {
                QCZ.d(converter, YFP.O(-746082408), parent);
            }
            else {
                parser.TUbiFb();
            }
        }
        // Unlike BeginSection, this read supplies a non-null default value.
        converter.mK(CCk.C(converter.YK().O(YFP.O(-746566193), YFP.O(-745560825))));
        
        // dr() is checked for null before F() is called.
        if (converter.dr() != null && converter.dr().F())
        {
            qC7 marker = QCZ.V(converter);
            parent = QCZ.t(converter, marker, parent);
            ZenbeMex.Fields.FieldEnd fieldEnd = new ZenbeMex.Fields.FieldEnd(converter.eK(), new qCF(), converter.dr().U(), true);
            (parent.u() is ZenbeMex.Paragraph p ? p : parent.AppendChild<ZenbeMex.Paragraph>(new ZenbeMex.Paragraph(converter.eK())))
                .AppendChild<ZenbeMex.Fields.FieldEnd>(fieldEnd);
        }
    }

    /// <summary>
    /// Options are read before the content is skipped, because both consume tokens from the same
    /// parser.
    /// </summary>
    private static void ProcessSecondSwitch(OCZ converter)
    {
        ProcessSecondSwitchOptions(converter);
        SkipSecondSwitchContent(converter);
    }

    private static void ProcessSecondSwitchOptions(OCZ converter)
    {
        bCZ parser = converter.YK();
        while (parser.I())
        {
            string name = parser.s();
            if (name == YFP.O(-746086799))
            {
                // Combines e() with the switch value r() using the format string and stores the
                // result through K.
                converter.dr().K(string.Format(YFP.O(-746082552), converter.dr().e(), parser.r()));
            }
            else if (name == YFP.O(-746082423) || name == YFP.O(-746082463) || name == YFP.O(-746082465)
                || name == YFP.O(-746082499) || name == YFP.O(-746082513))
            {
                converter.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, converter.dr().N());
            }
            else
            {
                converter.Y3(converter.dr().N(), parser.s());
            }
        }
    }

    private static void SkipSecondSwitchContent(OCZ converter)
    {
        bCZ parser = converter.YK();
        while (parser.t(converter.dr().N()))
        {
            string name = parser.s();
            // Besides two fixed names, the field's own Y() value also raises a warning instead of
            // being skipped.
            if (name == YFP.O(-746083099) || name == converter.dr().Y() || name == YFP.O(-746083112))
            {
                converter.e3(ZenbeMex.WarningType.MajorFormattingLoss, true, converter.dr().N());
            }
            else
            {
                parser.TUbiFb();
            }
        }
    }
}
