/*
 * Enum-like level type with three shared instances, Low, Medium and High, which hold 1, 2 and 3.
 * The public constructor accepts any integer without a check. The class has no Equals override, so
 * two instances with the same level are distinct objects; compare their GetLevel values instead.
 */
using System;
using System.Security.Cryptography;
using System.Security;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Net.Caching;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security.Principal;

[ConfigurationAttribute(FormatKind.Enum)]
internal sealed class PhaseLevel
{
    #region Static Fields

    public static readonly PhaseLevel Low = new PhaseLevel(1);
    public static readonly PhaseLevel Medium = new PhaseLevel(2);
    public static readonly PhaseLevel High = new PhaseLevel(3);

    #endregion

    #region Fields

    [SerializedAttribute]
    private int level;

    #endregion

    #region .ctors

    /// <summary>
    /// Leaves level at 0.
    /// </summary>
    [DefaultConstructorAttribute]
    private PhaseLevel()
    {
    }

    public PhaseLevel(Int32 value)
    {
        level = value;
    }

    #endregion

    #region Methods

    public int GetLevel()
    {
        return level;
    }

    #endregion
}
