/// <summary>
/// Groups the render, export and import settings behind getters and setters. A new bundle starts
/// with fresh export and import settings and the RenderSettings.oui value. Setters store what they
/// are given, null included, without checks.
/// </summary>
internal sealed class ConfigurationBundle {
    private RenderSettings renderSettings;
    private ExportSettings exportSettings;
    private ImportSettings importSettings;
    public ConfigurationBundle() {
        this.SetExportSettings(new ExportSettings());
        this.renderSettings = RenderSettings.oui;
        this.SetImportSettings(new ImportSettings());
    }
    public RenderSettings GetRenderSettings() {
        return this.renderSettings;
    }
    public void SetRenderSettings(RenderSettings value) {
        this.renderSettings = value;
    }
    public ExportSettings GetExportSettings() {
        return this.exportSettings;
    }
    public void SetExportSettings(ExportSettings value) {
        this.exportSettings = value;
    }
    internal ImportSettings GetImportSettings() {
        return this.importSettings;
    }
    internal void SetImportSettings(ImportSettings value) {
        this.importSettings = value;
    }
}
