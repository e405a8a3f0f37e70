using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ZenviNor.FileFormats.Cad.CadConsts;

/// <summary>
/// Registry of entity handlers, optionally extended from an external assembly.
/// </summary>
internal static class EntityHandlerRegistry {
    /// <summary>
    /// The _folder path
    /// </summary>
    private static string _folderPath;

    private static Dictionary<CadEntityTypeName, ICadEntityHandler> caadEntityTypesMap;

    static EntityHandlerRegistry() {
        caadEntityTypesMap = new Dictionary<CadEntityTypeName, ICadEntityHandler>();
        RegisterDefaults();
    }

    /// <summary>
    /// Loads the handler assembly from the given folder.
    /// </summary>
    /// <param name="folderPath">The folder path.</param>
    public static void Initialize(string folderPath) {
        // A registered PDF underlay handler means initialization has already run; later calls,
        // even with another folder, do nothing.
        if (caadEntityTypesMap.ContainsKey(CadEntityTypeName.PDFUNDERLAY)) {
            return;
        }

        _folderPath = folderPath;
        if (LoadCadAssembly()) {
            Register(new PdfRendererLoader(_folderPath));
        }
    }

    /// <summary>
    /// Gets the handler for the entity type.
    /// </summary>
    /// <returns></returns>
    public static ICadEntityHandler GetHandler(CadEntityTypeName entityName) {
        // Reads under the same lock that Register uses.
        lock(caadEntityTypesMap){
            bool found = caadEntityTypesMap.TryGetValue(entityName, out ICadEntityHandler handler);
            return found ? handler : null;
        }
    }

    /// <summary>
    /// The first handler registered for an entity type wins; later ones for the same type are
    /// ignored.
    /// </summary>
    public static void Register(ICadEntityHandler entityAddor) {
        lock(caadEntityTypesMap){
            if (!caadEntityTypesMap.ContainsKey(entityAddor.GetEntityType()))
                caadEntityTypesMap.Add(entityAddor.GetEntityType(), entityAddor);
        }
    }

    /// <summary>
    /// Loads the cad assembly.
    /// </summary>
    /// <returns></returns>
    private static bool LoadCadAssembly() {
        // An empty or null folder loads nothing and returns false, so no PDF handler is
        // registered.
        if (!string.IsNullOrEmpty(_folderPath)) {
            // The resolve hook is attached only while the load runs, so dependencies of the loaded
            // assembly resolve from the same folder. The finally removes it even if LoadFrom
            // throws.
            AppDomain.CurrentDomain.AssemblyResolve += ResolveCad;
            try {
                Assembly.LoadFrom(Path.Combine(_folderPath, ResourceStrings2.GetString(-923314408)));
                return true;
            } finally {
                AppDomain.CurrentDomain.AssemblyResolve -= ResolveCad;
            }
        }

        return false;
    }

    /// <summary>
    /// Resolves the assembly.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="args">The <see cref="ResolveEventArgs" /> instance containing the event data.</param>
    /// <returns>Assembly.</returns>
    private static Assembly ResolveCad(object sender, ResolveEventArgs args) {
        // Only names with the expected prefix are redirected; returning null lets the runtime keep
        // searching.
        if (args.Name.StartsWith(ResourceStrings2.GetString(-923309837))) {
            return Assembly.LoadFile(Path.Combine(_folderPath, ResourceStrings2.GetString(-923314408)));
        }

        return null;
    }

    private static void RegisterDefaults() {
        Bootstrapper.LoadAssembly(ConfigKey.CadEntities);
    }
}
