/*
 * Parses a gradient function value from a chain of tokens into a FunctionExpression. ParseCore
 * checks the lowercased title, minus its last character, against one resource string and hands a
 * match to ParseGradient; any other title throws. ParseGradient walks the sibling chain with
 * GetNext, reading an optional direction through ReadDirection and then repeated color stops
 * through ReadColorStop. The three probe fields are reused across calls, and each signals a
 * non-match by throwing Observer, which the readers catch so they can try the next form.
 */
using System;
using System.Collections.Generic;

internal abstract class GradientParser : TokenDispatcher
{
    private readonly GradientParser.PrimaryPathProbe primaryProbe = new GradientParser.PrimaryPathProbe();
    private readonly GradientParser.SecondaryPathProbe secondaryProbe = new GradientParser.SecondaryPathProbe();
    private readonly GradientParser.AnglePathProbe angleProbe = new GradientParser.AnglePathProbe();

    protected GradientParser()
    {
    }

    protected override CodedValue ParseCore(IValueAccessor accessor, StyleResolver resolver)
    {
        string name = accessor.GetTitle().ToLowerInvariant();
        // The last character is dropped before the compare; an empty title would make Substring
        // throw.
        name = name.Substring(0, name.Length - 1);
        if (name == ResourceStrings2.GetString(-923505467))
        {
            return this.ParseGradient(name, accessor, resolver);
        }
        throw CharTables.CreateShortError(accessor.GetShortValue());
    }

    private CodedValue ParseGradient(string name, IValueAccessor accessor, StyleResolver resolver)
    {
        // Arguments start at the title's sibling; a gradient with no arguments is rejected.
        var current = accessor.GetSibling();
        if (current == null)
        {
            throw FromTypeName(name);
        }
        List<CodedValue> values = new List<CodedValue>();
        int stopCount = 0;
        Corner? corner = null;
        LengthValue angle = null;
        // The output always begins with a direction kind name and an angle entry, followed by one
        // entry per color stop. The angle entry is null when a corner was chosen from two
        // keywords.
        current = this.ReadDirection(name, current, resolver, out corner, out angle);
        if (corner != null)
        {
            values.Add(new TextIdentifier(corner.Value.ToString()));
            values.Add(angle);
            // ReadDirection has already moved past the direction, so this skips the single token
            // that follows it.
            if (current != null)
            {
                current = current.GetNext();
            }
        }
        else
        {
            // With no direction, the default is Corner.Angle with 180 in unit code 11.
            values.Add(new TextIdentifier(Corner.Angle.ToString()));
            values.Add(new LengthValue(180f, 11));
        }
        while (current != null)
        {
            PairExpression stop = null;
            current = this.ReadColorStop(name, current, resolver, out stop);
            if (stop != null)
            {
                values.Add(stop);
                stopCount++;
            }
            // After a stop, this skips the token that follows it. When no stop was read, the
            // unread token itself is skipped, so unrecognised tokens are ignored rather than
            // rejected.
            if (current != null)
            {
                current = current.GetNext();
            }
        }
        // Fewer than two stops, such as a single color, is an error.
        if (stopCount < 2)
        {
            throw FromTypeName(name);
        }
        return new FunctionExpression(name, values.ToArray());
    }

    private IValueAccessor ReadDirection(string name, IValueAccessor current, StyleResolver resolver, out Corner? corner, out LengthValue angle)
    {
        corner = null;
        angle = null;
        try
        {
            // An angle token is tried first. On Observer, corner and angle stay null and current
            // does not move.
            angle = (LengthValue)this.angleProbe.CreateExpression(current, resolver);
            corner = new Corner?(Corner.Angle);
            current = current.GetNext();
        }
        catch (Observer)
        {
        }
        // Otherwise a '/' token carries space-separated keywords. Each of four resource-string
        // keywords sets leftFlag or topFlag to true or false. Later keywords overwrite earlier
        // ones, and other words are ignored.
        if (angle == null && current.GetShortValue() == '/')
        {
            float? degrees = null;
            bool? leftFlag = null;
            bool? topFlag = null;
            string[] words = current.GetDescription().Split(new char[]
            {
                ' '
            }, StringSplitOptions.RemoveEmptyEntries);
            for (int index = 0; index < words.Length; index++)
            {
                string word = words[index];
                string text = word.ToLowerInvariant();
                if (text == ResourceStrings2.GetString(-923353367))
                {
                    leftFlag = new bool?(true);
                    continue;
                }
                if (text == ResourceStrings2.GetString(-923524699))
                {
                    topFlag = new bool?(true);
                    continue;
                }
                if (text == ResourceStrings2.GetString(-923347557))
                {
                    topFlag = new bool?(false);
                    continue;
                }
                if (text != ResourceStrings2.GetString(-923353346))
                {
                    continue;
                }
                leftFlag = new bool?(false);
            }
            current = current.GetNext();
            // Both flags together pick a corner and leave angle null; for example, leftFlag true
            // with topFlag false gives BottomLeft. A single flag gives an angle: leftFlag true
            // gives 270 and false gives 90, while topFlag true gives 0 and false gives 180.
            if (leftFlag != null && topFlag != null)
            {
                if (leftFlag.Value && topFlag.Value)
                {
                    corner = new Corner?(Corner.TopLeft);
                }
                else if (!leftFlag.Value && topFlag.Value)
                {
                    corner = new Corner?(Corner.TopRight);
                }
                else if (leftFlag.Value && !topFlag.Value)
                {
                    corner = new Corner?(Corner.BottomLeft);
                }
                else if (!leftFlag.Value && !topFlag.Value)
                {
                    corner = new Corner?(Corner.BottomRight);
                }
            }
            else if (leftFlag != null)
            {
                degrees = new float?(leftFlag.Value ? 270f : 90f);
                corner = new Corner?(Corner.Angle);
            }
            else if (topFlag != null)
            {
                degrees = new float?(topFlag.Value ? 0f : 180f);
                corner = new Corner?(Corner.Angle);
            }
            if (degrees != null)
            {
                angle = new LengthValue(degrees.Value, 11);
            }
        }
        return current;
    }

    private IValueAccessor ReadColorStop(string name, IValueAccessor current, StyleResolver resolver, out PairExpression stop)
    {
        stop = null;
        KeyedPropertyBase primary = null;
        KeyedPropertyBase secondary = null;
        try
        {
            // A stop needs a primary value. If the probe throws, stop stays null and current is
            // returned without moving.
            primary = (KeyedPropertyBase)this.primaryProbe.CreateExpression(current, resolver);
            current = current.GetNext();
        }
        catch (Observer)
        {
            return current;
        }
        try
        {
            // The secondary value is optional. If it fails to parse, secondary stays null and is
            // passed to PairExpression.Create as null.
            if (current != null)
            {
                secondary = (KeyedPropertyBase)this.secondaryProbe.CreateExpression(current, resolver);
                current = current.GetNext();
            }
        }
        catch (Observer)
        {
        }
        stop = PairExpression.Create(primary, secondary);
        return current;
    }

    private sealed class SecondaryPathProbe : PropertyRecordFactory
    {
    }

    private sealed class PrimaryPathProbe : ColorValueResolver
    {
    }

    private sealed class AnglePathProbe : EntityValueFactory
    {
    }
}
