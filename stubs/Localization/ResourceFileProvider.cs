// Stand-in for the outside Localization library (no registry serves it): only the members EduPen7 calls.
using System.Reflection;
using System.Resources;

namespace Localization
{
    /// <summary>
    /// Reads texts from the resources named baseName in the given assembly, in LocalizationManager.CurrentCulture.
    /// </summary>
    public class ResourceFileProvider
    {
        private readonly ResourceManager resourceManager;

        public ResourceFileProvider(string baseName, Assembly assembly)
        {
            resourceManager = new ResourceManager(baseName, assembly);
        }

        public object GetValue(string key)
        {
            return resourceManager.GetObject(key, LocalizationManager.CurrentCulture);
        }
    }
}
