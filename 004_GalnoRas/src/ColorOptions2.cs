/*
 * Holds display color settings: two nullable colors, where null means no color is set, and three
 * independent flags, each exposed through a plain get/set method pair with no validation or side
 * effects.
 */
using System;
/// <summary>
/// Nothing here ties usePrimaryColor to whether primaryColor has a value, so callers must keep the
/// two consistent themselves.
/// </summary>
internal sealed class ColorOptions2{private System.Nullable<System.Drawing.Color>primaryColor;private bool usePrimaryColor;private bool isHidden;private System.Nullable<System.Drawing.Color>secondaryColor;private bool isEnabled;public System.Nullable<System.Drawing.Color> GetPrimaryColor(){return(this.primaryColor);}public void SetPrimaryColor(System.Nullable<System.Drawing.Color> value){this.primaryColor=value;}public bool GetUsePrimaryColor(){return(this.usePrimaryColor);}public void SetUsePrimaryColor(bool value){this.usePrimaryColor=value;}public bool GetIsHidden(){return(this.isHidden);}public void SetIsHidden(bool value){this.isHidden=value;}public System.Nullable<System.Drawing.Color> GetSecondaryColor(){return(this.secondaryColor);}public void SetSecondaryColor(System.Nullable<System.Drawing.Color> value){this.secondaryColor=value;}public bool GetIsEnabled(){return(this.isEnabled);}public void SetIsEnabled(bool value){this.isEnabled=value;}}
