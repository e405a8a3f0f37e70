/*
 * Keeps a tab strip and the form controls in one control list in step. Each added form gets an
 * item, named after the form, on the first tab strip in the list. Removing a form removes the item
 * at that form's position among forms. Forms are counted and indexed by their order among
 * Form-type entries only, skipping the tab strip and other control types.
 */
using System.Collections.Generic;
using ZenbeMex.Drawing.Ole;

internal sealed class FormControlList
{
    private readonly List<Forms2OleControl> controls;

    internal FormControlList(Forms2OleControlCollection collection)
    {
        controls = collection.GetControlList();
    }

    internal FormControl AddControl(FormControl control)
    {
        // A tab strip with an empty name is created and appended on first use, so it comes before
        // every form added afterwards.
        TabStripControl tabStrip = FindTabStrip();
        if (tabStrip == null)
        {
            tabStrip = new TabStripControl(string.Empty);
            controls.Add(tabStrip);
        }
        ControlItem item = new ControlItem(((IDocumentWriter2)control).GetName());
        tabStrip.GetItems().Add(item);
        controls.Add(control);
        return control;
    }

    internal void RemoveControl(FormControl control)
    {
        int index = IndexOfForm(control);
        if (index != -1)
        {
            // Relies on the tab strip items being in the same order as the forms, which AddControl
            // keeps by adding both in step.
            FindTabStrip().GetItems().RemoveAt(index);
            controls.Remove(control);
        }
    }

    private TabStripControl FindTabStrip()
    {
        foreach (Forms2OleControl control in controls)
        {
            if (control.Type == Forms2OleControlType.TabStrip)
            {
                return (TabStripControl)control;
            }
        }
        return null;
    }

    private int IndexOfForm(FormControl form)
    {
        int index = 0;
        foreach (Forms2OleControl control in controls)
        {
            if (control.Type == Forms2OleControlType.Form)
            {
                if (control.Equals(form))
                {
                    return index;
                }
                index++;
            }
        }
        return -1;
    }

    internal FormControl this[int index]
    {
        get
        {
            // Zero-based among forms. With entries [tab strip, form A, another control, form B],
            // index 1 returns form B; negative or too large indexes return null.
            int current = -1;
            foreach (Forms2OleControl control in controls)
            {
                if (control.Type == Forms2OleControlType.Form)
                {
                    current++;
                    if (current == index)
                    {
                        return (FormControl)control;
                    }
                }
            }
            return null;
        }
    }

    internal int CountForms()
    {
        int count = 0;
        foreach (Forms2OleControl control in controls)
        {
            if (control.Type == Forms2OleControlType.Form)
            {
                count++;
            }
        }
        return count;
    }
}
