/*
 * Runs operations on the object stack returned by GetTextStyles. Mutators pop the top, change its
 * IsVertical flag or Mode when it is a StyleNode2, and push the same object back, so the depth is
 * unchanged. Tests pop the top and push a bool in its place, which is false for anything that is
 * not a StyleNode2. Other operations push values read from the stack, or replace the top with a
 * KeyHolder. The nested DelegateCache keeps shared delegate instances that are created the first
 * time they are needed.
 */
using System;
using System.Text;

internal sealed class StackOperations3 : ElementBase2
{
    public StackOperations3()
    {
    }

    public void PushText()
    {
        // Consumes the top value and pushes a KeyHolder keyed by ColorTypeNames' name for it, with
        // both flags false; the depth stays the same.
        var a = ColorTypeNames.GetTypeName(this.GetTextStyles().Pop());
        this.GetTextStyles().Push((object)new KeyHolder(a, false, false));
    }

    public void ClearSelected()
    {
        // A new Notifier is built on every call here, whereas SetSelected reuses the one cached in
        // DelegateCache.
        this.ApplyToTop(new Notifier<StyleNode2>(a =>
        {
            a.IsVertical = false;
        }));
    }

    public void SetSelected()
    {
        // The selection state lives in the node's IsVertical property: SetSelected sets it true,
        // ClearSelected sets it false, and PushIsSelected reads it.
        this.ApplyToTop(StackOperations3.DelegateCache.SetSelectedAction != null ? StackOperations3.DelegateCache.SetSelectedAction : (StackOperations3.DelegateCache.SetSelectedAction = new Notifier<StyleNode2>(StackOperations3.DelegateCache.Instance.MarkSelected)));
    }

    public void PushValueA()
    {
        // Pushes without popping first, so the stack grows by one.
        this.GetTextStyles().Push((object)this.GetTextStyles().ReadValueA());
    }

    public void PushValueB()
    {
        this.GetTextStyles().Push((object)this.GetTextStyles().ReadValueB());
    }

    public void PushIsSelected()
    {
        // TestTop has already removed the node, so the bool takes its place instead of sitting
        // above it.
        this.GetTextStyles().Push((object)this.TestTop(StackOperations3.DelegateCache.IsSelectedTest != null ? StackOperations3.DelegateCache.IsSelectedTest : (StackOperations3.DelegateCache.IsSelectedTest = new Selector<StyleNode2, bool>(StackOperations3.DelegateCache.Instance.IsSelected))));
    }

    public void PushIsPending()
    {
        // True for Pending and also for Complete; PushIsComplete is the narrower test.
        this.GetTextStyles().Push((object)this.TestTop(StackOperations3.DelegateCache.IsPendingTest != null ? StackOperations3.DelegateCache.IsPendingTest : (StackOperations3.DelegateCache.IsPendingTest = new Selector<StyleNode2, bool>(StackOperations3.DelegateCache.Instance.IsPendingOrDone))));
    }

    public void PushIsComplete()
    {
        this.GetTextStyles().Push((object)this.TestTop(StackOperations3.DelegateCache.IsCompleteTest != null ? StackOperations3.DelegateCache.IsCompleteTest : (StackOperations3.DelegateCache.IsCompleteTest = new Selector<StyleNode2, bool>(StackOperations3.DelegateCache.Instance.IsComplete))));
    }

    public void SetStateReady()
    {
        this.ApplyToTop(new Notifier<StyleNode2>(a =>
        {
            a.Mode = LayoutMode.Ready;
        }));
    }

    public void SetStatePending()
    {
        this.ApplyToTop(StackOperations3.DelegateCache.SetStatePendingAction != null ? StackOperations3.DelegateCache.SetStatePendingAction : (StackOperations3.DelegateCache.SetStatePendingAction = new Notifier<StyleNode2>(StackOperations3.DelegateCache.Instance.SetPending)));
    }

    public void SetStateIdle()
    {
        this.ApplyToTop(StackOperations3.DelegateCache.SetStateIdleAction != null ? StackOperations3.DelegateCache.SetStateIdleAction : (StackOperations3.DelegateCache.SetStateIdleAction = new Notifier<StyleNode2>(StackOperations3.DelegateCache.Instance.SetIdle)));
    }

    private void ApplyToTop(Notifier<StyleNode2> A_0)
    {
        // The popped object goes back even when it is not a StyleNode2, so a top of another type
        // stays in place untouched rather than being lost.
        object A_1 = this.GetTextStyles().Pop();
        StyleNode2 A_2 = A_1 as StyleNode2;
        if (A_2 != null)
            A_0.Invoke(A_2);
        this.GetTextStyles().Push(A_1);
    }

    private bool TestTop(Selector<StyleNode2, bool> A_0)
    {
        // The node is not pushed back, because callers push the result in its place. A top that is
        // not a StyleNode2 yields false without calling the selector.
        StyleNode2 A_1 = this.GetTextStyles().Pop() as StyleNode2;
        return A_1 != null && A_0.Invoke(A_1);
    }

    private string GetDisplayText(object A_0)
    {
        // The type tests run in this order. A value that is none of the three types and is not
        // numeric yields a fixed string-table text instead of its ToString.
        if (A_0 is ByteText)
            return ((ByteText)A_0).ToText();
        if (A_0 is KeyHolder)
            return ((KeyHolder)A_0).Key;
        if (A_0 is CommandGroup)
            return ((CommandGroup)A_0).Name;
        if (!TypeConversions.IsNumericValue(A_0))
            return StringTable.GetString(1522688847);
        else
            return A_0.ToString();
    }

    private KeyHolder CreateKeyHolder(ByteText A_0)
    {
        // Carries over the text and the IsVertical state; the third KeyHolder argument is always
        // false here.
        return new KeyHolder(A_0.ToText(), A_0.IsVertical, false);
    }

    [System.Serializable]
    private sealed class DelegateCache
    {
        /// <summary>
        /// These fields start null. The operations that use them fill them on first run and reuse
        /// them afterwards, and the check and assignment are not locked.
        /// </summary>
        public static Notifier<StyleNode2> SelectAction;
        public static Notifier<StyleNode2> SetSelectedAction;
        public static Selector<StyleNode2, bool> IsSelectedTest;
        public static Selector<StyleNode2, bool> IsPendingTest;
        public static Selector<StyleNode2, bool> IsCompleteTest;
        public static Notifier<StyleNode2> ResetAction;
        public static Notifier<StyleNode2> SetStatePendingAction;
        public static Notifier<StyleNode2> SetStateIdleAction;
        public static readonly StackOperations3.DelegateCache Instance;

        /// <summary>
        /// Creates the single Instance whose methods back the cached delegates.
        /// </summary>
        static DelegateCache()
        {
            StackOperations3.DelegateCache.Instance = new StackOperations3.DelegateCache();
        }

        public DelegateCache()
        {
        }

        internal void MarkSelected(StyleNode2 A_1)
        {
            A_1.IsVertical = true;
        }

        internal bool IsSelected(StyleNode2 A_1)
        {
            return A_1.IsVertical;
        }

        /// <summary>
        /// Both Complete and Pending count, so a node marked Complete also passes the pending test.
        /// </summary>
        internal bool IsPendingOrDone(StyleNode2 A_1)
        {
            return A_1.Mode == LayoutMode.Complete || A_1.Mode == LayoutMode.Pending;
        }

        internal bool IsComplete(StyleNode2 A_1)
        {
            return A_1.Mode == LayoutMode.Complete;
        }

        internal void SetPending(StyleNode2 A_1)
        {
            A_1.Mode = LayoutMode.Pending;
        }

        internal void SetIdle(StyleNode2 A_1)
        {
            A_1.Mode = LayoutMode.Idle;
        }
    }
}
