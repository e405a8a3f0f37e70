/*
 * Tracks which story types are open, using a stack plus two flags. EnterStory pushes a type and
 * may set a flag, and ExitStory pops and may clear one. CurrentStory reads the top of the stack,
 * and IsInStory is true while either flag is set.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class StoryStateTracker
{
    private bool hasHeaderState;
    private bool hasFootnoteState;
    private readonly System.Collections.Generic.Stack<ZenbeMex.StoryType> storyStack =
        new System.Collections.Generic.Stack<ZenbeMex.StoryType>();

    public StoryStateTracker()
    {
    }

    internal void EnterStory(ZenbeMex.StoryType storyType)
    {
        storyStack.Push(storyType);
        UpdateState(storyType, true);
    }

    internal void ExitStory(ZenbeMex.StoryType storyType)
    {
        // Pops without checking that the removed type equals the argument; the flags are updated
        // from the argument. Pop on an empty stack throws InvalidOperationException.
        storyStack.Pop();
        UpdateState(storyType, false);
    }

    private void UpdateState(ZenbeMex.StoryType storyType, bool entering)
    {
        // The header case is tested first and returns, so a type that passes it never reaches the
        // footer test. A flag is set only when entering while clear and cleared only when leaving
        // while set.
        if ((entering ? !HasHeaderState() : HasHeaderState()) && StoryTypeHelper.IsHeader(storyType))
        {
            SetHeaderState(entering);
            return;
        }

        if ((entering ? !HasFootnoteState() : HasFootnoteState()) && StoryTypeHelper.IsFooter(storyType))
        {
            SetFootnoteState(entering);
        }
    }

    internal ZenbeMex.StoryType CurrentStory()
    {
        // Peek throws InvalidOperationException when no story has been entered.
        return storyStack.Peek();
    }

    internal bool IsInStory()
    {
        return HasHeaderState() || HasFootnoteState();
    }

    internal bool HasHeaderState()
    {
        return hasHeaderState;
    }

    private void SetHeaderState(bool value)
    {
        hasHeaderState = value;
    }

    internal bool HasFootnoteState()
    {
        return hasFootnoteState;
    }

    private void SetFootnoteState(bool value)
    {
        hasFootnoteState = value;
    }
}
