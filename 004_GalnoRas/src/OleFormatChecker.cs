/*
 * Validates a Forms2 OLE control. Null arguments throw, and the method returns true only for a
 * Forms2 check box, which it first passes to ProcessControl together with the element root.
 */
using System;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Ole;

internal static partial class OleFormatChecker
{
    internal static bool IsForms2OleControlValid(OleFormat oleFormat, ElementNode4 oleElementsRoot)
    {
        if (oleFormat == null)
        {
            throw new ArgumentNullException("oleFormat", "Internal error - Input element cannot be NULL");
        }

        if (oleElementsRoot == null)
        {
            throw new ArgumentNullException("rootElement", "Internal error - Input element cannot be NULL");
        }

        // The checks from here on return false rather than throwing, so OLE objects without a
        // control and every Forms2 type other than CheckBox simply yield false.
        if (oleFormat.OleControl == null)
        {
            return false;
        }

        if (!oleFormat.OleControl.IsForms2OleControl)
        {
            return false;
        }

        Forms2OleControl control = oleFormat.OleControl as Forms2OleControl;
        if (control == null)
        {
            return false;
        }

        if (control.Type == Forms2OleControlType.CheckBox)
        {
            ProcessControl(control, oleElementsRoot);
        }
        else
        {
            return false;
        }

        return true;
    }
}
