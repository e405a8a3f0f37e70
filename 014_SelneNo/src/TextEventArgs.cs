/*
 * Event arguments carrying one string, set at construction and read through GetText.
 */
using System;

internal class TextEventArgs : System.EventArgs { 
public TextEventArgs (string text) { this.text = text; } 
public string GetText () { 
return text;
}
    private string text;
}
