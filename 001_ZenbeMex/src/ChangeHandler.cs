/*
 * Sender and EventArgs handler marked obsolete, so every use raises a compiler warning.
 */
using System;

[Obsolete]
internal delegate void ChangeHandler(object sender, EventArgs e);
