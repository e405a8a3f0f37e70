/*
 * Registered entity whose numeric override returns 6 and whose label is read from the resource
 * strings.
 */
using ZenviNor;using System;using System.Collections;using System.Collections.Generic;using System.IO;using System.Linq;using System.Runtime.Serialization;using System.Security.Permissions;using System.Text;


/// <summary>
/// Has the same shape as Layout9Spec and differs only in the returned number and the resource key.
/// </summary>
internal sealed class Layout6Spec:RegisteredEntity
{[System.Runtime.CompilerServices.SpecialName]internal override double __n0eedc3885a238fdf3f77b451(){return 6;}internal override string GetLabel(){return ResourceStrings2.GetString(-923452587);}
}
