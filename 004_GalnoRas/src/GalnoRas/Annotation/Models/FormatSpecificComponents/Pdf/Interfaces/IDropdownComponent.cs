/*
 * Describes a dropdown form component with a box and pen width, style and color. It also holds a
 * list of option strings, a nullable selected option and a placeholder.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;

namespace GalnoRas.Annotation.Models.FormatSpecificComponents.Pdf.Interfaces
{
    public interface IDropdownComponent : IBox, IPenWidth, IPenStyle, IPenColor
    {
        List<String> Options { get; set; }
        int? SelectedOption { get; set; }
        string Placeholder { get; set; }
    }
}
