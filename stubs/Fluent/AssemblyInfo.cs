// Stand-in for the outside Fluent ribbon library (no registry serves it): the default styles of its controls live in Themes/Generic.xaml.
using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
