/*
 * Holds one numeric action code that is parsed from a token, replayed against an interactive
 * document state and written back out as text. IndexOf or SetCode fills the code field, Accept
 * reads it to pick a session or cursor operation, and ToString formats it again, so the code must
 * be set before Accept runs.
 */
using System;

internal sealed class ActionCommand : NumericFormatBase
{
    private int code;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797645);
    }

    public int GetCode()
    {
        return this.code;
    }

    public void SetCode(int value)
    {
        this.code = value;
    }

    public override int IndexOf(string text)
    {
        // Drops the first two characters and the last one and keeps the middle as digits, so a
        // five-character token becomes Substring(2, 2); text shorter than three characters makes
        // Substring throw, and a non-numeric middle makes int.Parse throw.
        string digits = text.Substring(2, text.Length - 1 - 2);
        if (digits.Length > 0)
        {
            this.code = int.Parse(digits);
        }
        else
        {
            // An empty middle, as in a three-character token, gives code 0.
            this.code = 0;
        }

        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        IInteractive interactive = state as IInteractive;
        // A state that is not interactive is ignored without error.
        if (interactive != null)
        {
            switch (this.code)
            {
                case 0:
                    interactive.Begin();
                    return;
                case 1:
                    interactive.End();
                    return;
                case 2:
                    interactive.SetEnabled(true);
                    return;
                case 3:
                    interactive.SetEnabled(false);
                    return;
                case 4:
                    interactive.GetCursor().PushPosition(interactive.GetCursor().GetPosition());
                    return;
                case 5:
                    interactive.GetCursor().PopPosition();
                    return;
                case 6:
                    interactive.GetCursor().SaveState();
                    return;
                case 7:
                    interactive.GetCursor().RestoreState();
                    return;
                case 8:
                    interactive.GetCursor().SetPosition(interactive.GetCursor().GetPosition());
                    return;
                case 9:
                    interactive.GetCursor().Select(interactive.GetCursor().GetPosition(), true);
                    return;
                case 10:
                    interactive.GetCursor().Select(interactive.GetCursor().GetPosition(), false);
                    return;
                default:
                    break;
            }

            // Only codes outside 0 to 10 fall through the switch to here.
            throw new NotSupportedException();
        }
    }

    public override string ToString()
    {
        string value = this.code.ToString();
        // The code's decimal text replaces the placeholder in the template, which follows the
        // separator prefix.
        return string.Concat(TextSeparator, ResourceStrings2.GetString(-922797639).Replace(ResourceStrings2.GetString(-923331296), value));
    }
}
