using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Settings;
using ZenbeMex.Tables;
using ZenbeMex.Themes;
using ZenbeMex.Math;
using System.Linq;
