// Stand-in for the outside WpfPropertyGrid library: the OpenFileDialog settings of a
// FileBrowserDialogPropertyValueEditor.
using System;

namespace WpfPropertyGrid
{
    [AttributeUsage(AttributeTargets.Property)]
    public class OpenFileDialogOptionsAttribute : Attribute
    {
        public OpenFileDialogOptionsAttribute(string filter)
        {
            Filter = filter;
        }

        /// <summary>An OpenFileDialog filter, e.g. "Image (*.png)|*.png|All Files(*.*)|*.*".</summary>
        public string Filter { get; }

        public string Title { get; set; }
    }
}
