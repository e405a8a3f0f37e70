using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.SunStudy;

internal sealed class SunStudyWriter : CadObjectWriter2
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string __nccee5204db7a81a8c7f43a5f()
    {
        return ResourceStrings2.GetString(-923316197);
    }

    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter data)
    {
        base.WriteSubclassData(obj, data);
        CadSunStudy cadSunStudy = (CadSunStudy)obj;
        data.WriteOptionalAttribute(CadEntityAttribute.Cad090, cadSunStudy.ClassVersion);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad001, cadSunStudy.SunSetupName);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad002, cadSunStudy.Description);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad070, cadSunStudy.OutputType);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad003, cadSunStudy.SheetSetName);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad290, cadSunStudy.UseSubsetFlag);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad004, cadSunStudy.SheetSubsetName);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad291, cadSunStudy.SelectDates);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad091, cadSunStudy.DateInputArraySize);
        foreach (CadSunStudyDate sunStudyDate in cadSunStudy.SunStudyDates)
        {
            data.WriteAttribute(CadEntityAttribute.Cad090, sunStudyDate.JulianDay);
            data.WriteAttribute(CadEntityAttribute.Cad090, sunStudyDate.SecondsPastMidnight);
        }
        data.WriteOptionalAttribute(CadEntityAttribute.Cad292, cadSunStudy.DatesFlagSelectRange);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad093, cadSunStudy.StartTime);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad094, cadSunStudy.EndTime);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad095, cadSunStudy.IntervalInSeconds);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad073, cadSunStudy.HoursNumber);
        foreach (bool hours in cadSunStudy.HoursList)
        {
            data.WriteAttribute(CadEntityAttribute.Cad290, hours);
        }
        data.WriteOptionalAttribute(CadEntityAttribute.Cad340, cadSunStudy.PageSetupWizardHardPointerId);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad341, cadSunStudy.ViewHardPointerId);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad342, cadSunStudy.VisualStyleId);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad074, cadSunStudy.ShadePlotType);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad075, cadSunStudy.ViewportsPerPage);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad076, cadSunStudy.ViewportDistributionRowsNumber);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad077, cadSunStudy.ViewportDistributionColumnsNumber);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad040, cadSunStudy.Spacing);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad293, cadSunStudy.LockViewportsFlag);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad294, cadSunStudy.LabelViewportsFlag);
        data.WriteOptionalAttribute(CadEntityAttribute.Cad343, cadSunStudy.TextStyleId);
    }
}
