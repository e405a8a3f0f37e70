using System.Resources;
using System.Runtime.CompilerServices;
using Aspose.Drawing;

/// <summary>
/// Provides the system colors.
/// </summary>
internal static class SystemColorPalette
{
    /// <summary>
    /// Active border color.
    /// </summary>
    /// <returns>The Color structure that is the active border color.</returns>
    public static Color ActiveBorder()
    {
        // Each member forwards to the matching SystemColors property with no change.
        return SystemColors.ActiveBorder;
    }

    /// <summary>
    /// Active caption color.
    /// </summary>
    /// <returns>The Color structure that is the active caption color.</returns>
    public static Color ActiveCaption()
    {
        return SystemColors.ActiveCaption;
    }

    /// <summary>
    /// Active caption text color.
    /// </summary>
    /// <returns>The Color structure that is the active caption text color.</returns>
    public static Color ActiveCaptionText()
    {
        return SystemColors.ActiveCaptionText;
    }

    /// <summary>
    /// Application workspace color.
    /// </summary>
    /// <returns>The Color structure that is the application workspace color.</returns>
    public static Color AppWorkspace()
    {
        return SystemColors.AppWorkspace;
    }

    /// <summary>
    /// Button face color.
    /// </summary>
    /// <returns>The Color structure that is the face color of a 3-D element.</returns>
    public static Color ButtonFace()
    {
        return SystemColors.ButtonFace;
    }

    /// <summary>
    /// Button highlight color.
    /// </summary>
    /// <returns>The Color structure that is the highlight color of a 3-D element.</returns>
    public static Color ButtonHighlight()
    {
        return SystemColors.ButtonHighlight;
    }

    /// <summary>
    /// Button shadow color.
    /// </summary>
    /// <returns>The button shadow color.</returns>
    public static Color ButtonShadow()
    {
        return SystemColors.ButtonShadow;
    }

    /// <summary>
    /// Control face color.
    /// </summary>
    /// <returns>The default Color structure that is the face color of a 3-D element.</returns>
    public static Color Control()
    {
        return SystemColors.Control;
    }

    /// <summary>
    /// Control shadow color.
    /// </summary>
    /// <returns>The Color structure that is the shadow color of a 3-D element.</returns>
    public static Color ControlDark()
    {
        return SystemColors.ControlDark;
    }

    /// <summary>
    /// Control dark shadow color.
    /// </summary>
    /// <returns>The Color structure that is the dark shadow color of a 3-D element.</returns>
    public static Color ControlDarkDark()
    {
        return SystemColors.ControlDarkDark;
    }

    /// <summary>
    /// Control light color.
    /// </summary>
    /// <returns>The Color structure that is the light color of a 3-D element.</returns>
    public static Color ControlLight()
    {
        return SystemColors.ControlLight;
    }

    /// <summary>
    /// Control highlight color.
    /// </summary>
    /// <returns>The Color structure that is the light-light color of a 3-D element.</returns>
    public static Color ControlLightLight()
    {
        return SystemColors.ControlLightLight;
    }

    /// <summary>
    /// Control text color.
    /// </summary>
    /// <returns>The Color structure that is the color of the text of a 3-D element.</returns>
    public static Color ControlText()
    {
        return SystemColors.ControlText;
    }

    /// <summary>
    /// Desktop color.
    /// </summary>
    /// <returns>The Color structure that is the desktop color.</returns>
    public static Color Desktop()
    {
        return SystemColors.Desktop;
    }

    /// <summary>
    /// Beginning color of the active caption gradient.
    /// </summary>
    /// <returns>The Color structure that specifies the beginning color of gradient effect on a caption of an active window when gradients are supported.</returns>
    public static Color GradientActiveCaption()
    {
        return SystemColors.GradientActiveCaption;
    }

    /// <summary>
    /// Beginning color of the inactive caption gradient.
    /// </summary>
    /// <returns>The Color structure that specifies the beginning color of gradient effect on a caption of an inactive window when gradients are supported.</returns>
    public static Color GradientInactiveCaption()
    {
        return SystemColors.GradientInactiveCaption;
    }

    /// <summary>
    /// Disabled text color.
    /// </summary>
    /// <returns>The Color structure that is the color of disabled (grayed) text.</returns>
    public static Color GrayText()
    {
        return SystemColors.GrayText;
    }

    /// <summary>
    /// Background color of a selected item in a control.
    /// </summary>
    /// <returns>The background color of a selected item.</returns>
    public static Color Highlight()
    {
        return SystemColors.Highlight;
    }

    /// <summary>
    /// Text color of a selected item in a control.
    /// </summary>
    /// <returns>The default Color structure of a selected item in a control.</returns>
    public static Color HighlightText()
    {
        return SystemColors.HighlightText;
    }

    /// <summary>
    /// Hot-tracked item color.
    /// </summary>
    /// <returns>The Color structure that is the default color of a hot-tracked item in a control.</returns>
    public static Color HotTrack()
    {
        return SystemColors.HotTrack;
    }

    /// <summary>
    /// Inactive border color.
    /// </summary>
    /// <returns>The Color structure that is the inactive border color.</returns>
    public static Color InactiveBorder()
    {
        return SystemColors.InactiveBorder;
    }

    /// <summary>
    /// Inactive caption color.
    /// </summary>
    /// <returns>The Color structure that is the inactive caption color.</returns>
    public static Color InactiveCaption()
    {
        return SystemColors.InactiveCaption;
    }

    /// <summary>
    /// Inactive caption text color.
    /// </summary>
    /// <returns>The Color structure that is the color of the text in an inactive caption.</returns>
    public static Color InactiveCaptionText()
    {
        return SystemColors.InactiveCaptionText;
    }

    /// <summary>
    /// Tooltip background color.
    /// </summary>
    /// <returns>The Color structure that is the default background color for ToolTip controls.</returns>
    public static Color Info()
    {
        return SystemColors.Info;
    }

    /// <summary>
    /// Tooltip text color.
    /// </summary>
    /// <returns>The default Color structure for ToolTip controls.</returns>
    public static Color InfoText()
    {
        return SystemColors.InfoText;
    }

    /// <summary>
    /// Menu background color.
    /// </summary>
    /// <returns>The Color structure that is the background color of a menu.</returns>
    public static Color Menu()
    {
        return SystemColors.Menu;
    }

    /// <summary>
    /// Menu bar background color.
    /// </summary>
    /// <returns>The Color structure that is the background color for the menu bar.</returns>
    public static Color MenuBar()
    {
        return SystemColors.MenuBar;
    }

    /// <summary>
    /// Menu highlight color.
    /// </summary>
    /// <returns>The Color structure that is the color used to highlight menu items when the menu appears as a flat menu.</returns>
    public static Color MenuHighlight()
    {
        return SystemColors.MenuHighlight;
    }

    /// <summary>
    /// Menu text color.
    /// </summary>
    /// <returns>The Color structure that is the color of text in menus.</returns>
    public static Color MenuText()
    {
        return SystemColors.MenuText;
    }

    /// <summary>
    /// Scroll bar color.
    /// </summary>
    /// <returns>The Color structure that is the scroll bar color.</returns>
    public static Color ScrollBar()
    {
        return SystemColors.ScrollBar;
    }

    /// <summary>
    /// Window background color.
    /// </summary>
    /// <returns>The Color structure that is the window background color.</returns>
    public static Color Window()
    {
        return SystemColors.Window;
    }

    /// <summary>
    /// Window frame color.
    /// </summary>
    /// <returns>The Color structure that is the window frame color.</returns>
    public static Color WindowFrame()
    {
        return SystemColors.WindowFrame;
    }

    /// <summary>
    /// Window text color.
    /// </summary>
    /// <returns>The Color structure that is the default window text color.</returns>
    public static Color WindowText()
    {
        return SystemColors.WindowText;
    }
}
