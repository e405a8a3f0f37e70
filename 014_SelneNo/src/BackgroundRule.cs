/*
 * Splits a background shorthand value into five longhand lists (attachment, color, image,
 * position, repeat) and writes each one through the inherited ApplyValue overload with the same
 * important flag. Keyword identifiers are sorted by looking them up in the registries of the
 * readers that the context holds for the five longhands. Other item kinds go straight to a fixed
 * list. Any item the switch cannot place raises the exception from CreateFontByCode, so one
 * unknown item aborts the whole shorthand before anything is written.
 */
using System.Collections.Generic;

internal sealed class BackgroundRule : PropertyBinderBase
{
    public override string GetName()
    {
        return StringDecoder.DecodeString(312701154);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.Background;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
    {
        // Each cast assumes the context returns exactly that reader type for the longhand; a
        // different type fails with an InvalidCastException before any item is examined.
        Registry<ValueBase> attachments = ((NamedValueReader)context.GetProperty(CssProperty.BackgroundAttachment)).GetLookup();
        Registry<ValueBase> colors = ((NamedValueReader)context.GetProperty(CssProperty.BackgroundColor)).GetLookup();
        Registry<ValueBase> images = ((GradientAngleParser)context.GetProperty(CssProperty.BackgroundImage)).GetLookup();
        Registry<ValueBase> positions = ((TypeNameReader)context.GetProperty(CssProperty.BackgroundPosition)).GetKnownTypes();
        Registry<ValueBase> repeats = ((NamedValueReader)context.GetProperty(CssProperty.BackgroundRepeat)).GetLookup();

        List<Context2> attachmentValues = new List<Context2>();
        List<Context2> colorValues = new List<Context2>();
        List<Context2> imageValues = new List<Context2>();
        List<Context2> positionValues = new List<Context2>();
        List<Context2> repeatValues = new List<Context2>();

        foreach (Context2 item in ExpressionNode.Detach(value))
        {
            switch (item.Kind())
            {
                // Kind 12 is copied into all five lists, so every longhand receives it.
                case 12:
                    attachmentValues.Add(item);
                    colorValues.Add(item);
                    imageValues.Add(item);
                    positionValues.Add(item);
                    repeatValues.Add(item);
                    break;
                case 35:
                    // Lookups use the invariant lower-cased text, so spellings that differ only in
                    // case hit the same key. The checks run in a fixed order, so a keyword present
                    // in several registries lands only in the first one that holds it: attachment,
                    // then color, image, position and repeat.
                    string text = item.GetText().ToLowerInvariant();
                    if (attachments.Find(text) != null)
                    {
                        attachmentValues.Add(item);
                    }
                    else if (colors.Find(text) != null)
                    {
                        colorValues.Add(item);
                    }
                    else if (images.Find(text) != null)
                    {
                        imageValues.Add(item);
                    }
                    else if (positions.Find(text) != null)
                    {
                        positionValues.Add(item);
                    }
                    else if (repeats.Find(text) != null)
                    {
                        repeatValues.Add(item);
                    }
                    else if (StringDecoder.DecodeString(312694298) != text)
                    {
                        throw CreateFontByCode(item.Kind());
                    }
                    break;
                case 27:
                    colorValues.Add(item);
                    break;
                case 24:
                case 41:
                    imageValues.Add(item);
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                    positionValues.Add(item);
                    break;
                // Kind 4 items are dropped without being added to any list.
                case 4:
                    break;
                default:
                    throw CreateFontByCode(item.Kind());
            }
        }

        // Only color gets a default identifier when nothing was supplied; the other four lists are
        // written even when they are empty.
        if (colorValues.Count == 0)
        {
            colorValues.Add(ExpressionNode.CreateIdentifier(null, StringDecoder.DecodeString(312703125)));
        }

        ApplyValue(writer, StringDecoder.DecodeString(312701171), attachmentValues, important);
        ApplyValue(writer, StringDecoder.DecodeString(312701079), colorValues, important);
        ApplyValue(writer, StringDecoder.DecodeString(312701118), imageValues, important);
        ApplyValue(writer, StringDecoder.DecodeString(312701001), positionValues, important);
        ApplyValue(writer, StringDecoder.DecodeString(312701039), repeatValues, important);
    }
}
