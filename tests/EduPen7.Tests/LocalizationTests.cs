/*
 * Checks that every key named by a Localized* attribute in the program's assembly resolves to real
 * text for ko-KR. The keys are read from raw assembly metadata rather than by loading the
 * attributed types. Each key is passed to the matching attribute class, and the text it produces
 * is asserted to be neither empty nor the key itself.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using BraneTia;
using Localization;
using Xunit;

namespace EduPen7.Tests
{
    /// <summary>
    /// The property grid's row names, categories and descriptions come from LocalizationResources by
    /// the keys the item proxies' attributes name.
    /// </summary>
    public class LocalizationTests
    {
        [Fact]
        public void EveryPropertyGridKeyHasAText()
        {
            // As App.OnStartup and SetupLanguage set it up.
            LocalizationManager.LocalizationProvider = new ResourceFileProvider("LocalizationResources.LangLib", Assembly.Load("LocalizationResources"));
            LocalizationManager.CurrentCulture = new CultureInfo("ko-KR");

            // typeof(AppConfig) only locates the program assembly on disk, so its metadata can be
            // scanned.
            List<KeyValuePair<string, string>> uses = LocalizedAttributeKeys(typeof(AppConfig).Assembly.Location);
            Assert.NotEmpty(uses);
            foreach (KeyValuePair<string, string> use in uses)
            {
                // The attribute's type name picks the class that resolves the key. Any other name
                // starting with "Localized" is handled as a description, so
                // ("LocalizedDisplayNameAttribute", k) yields new
                // LocalizedDisplayNameAttribute(k).DisplayName.
                string text = use.Key == "LocalizedCategoryAttribute" ? new LocalizedCategoryAttribute(use.Value).Category
                    : use.Key == "LocalizedDisplayNameAttribute" ? new LocalizedDisplayNameAttribute(use.Value).DisplayName
                    : new LocalizedDescriptionAttribute(use.Value).Description;
                // The key is the assertion message, so a failure names the key that lacks a text.
                Assert.False(string.IsNullOrEmpty(text) || text == use.Value, use.Value);
            }
        }

        /// <summary>
        /// (attribute, key) of every Localized*Attribute in the assembly, read from its metadata: the
        /// proxy types themselves need WPF to load.
        /// </summary>
        private static List<KeyValuePair<string, string>> LocalizedAttributeKeys(string assemblyPath)
        {
            List<KeyValuePair<string, string>> uses = new List<KeyValuePair<string, string>>();
            using (PEReader pe = new PEReader(File.OpenRead(assemblyPath)))
            {
                MetadataReader md = pe.GetMetadataReader();
                foreach (CustomAttributeHandle handle in md.CustomAttributes)
                {
                    CustomAttribute attribute = md.GetCustomAttribute(handle);
                    // Only attributes whose constructor is defined in this same assembly appear as
                    // MethodDefinition handles. Attributes from referenced assemblies use
                    // MemberReference handles and are skipped here.
                    if (attribute.Constructor.Kind != HandleKind.MethodDefinition)
                        continue;
                    TypeDefinition type = md.GetTypeDefinition(md.GetMethodDefinition((MethodDefinitionHandle)attribute.Constructor).GetDeclaringType());
                    string name = md.GetString(type.Name);
                    // A prefix check, so it matches any attribute type whose name starts with
                    // "Localized", not only the three handled above.
                    if (!name.StartsWith("Localized"))
                        continue;
                    BlobReader blob = md.GetBlobReader(attribute.Value);
                    // The value blob begins with a two-byte prolog. What follows is read as the
                    // first constructor argument.
                    blob.ReadUInt16();
                    // Only the first fixed argument is read, and it is taken to be the key string.
                    uses.Add(new KeyValuePair<string, string>(name, blob.ReadSerializedString()));
                }
            }
            return uses;
        }
    }
}
