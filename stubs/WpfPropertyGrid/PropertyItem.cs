// Stand-in for the outside WpfPropertyGrid library: one row of the PropertyGrid, the bindable value
// of one property of the selected object.
using System.ComponentModel;

namespace WpfPropertyGrid
{
    /// <summary>
    /// Value is what editors bind to; reading it calls the property's getter, writing it goes
    /// through SetValue.
    /// </summary>
    public class PropertyItem : INotifyPropertyChanged
    {
        private readonly PropertyGrid owner;
        private readonly object component;

        internal PropertyItem(PropertyGrid owner, object component, PropertyDescriptor descriptor)
        {
            this.owner = owner;
            this.component = component;
            Descriptor = descriptor;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal PropertyDescriptor Descriptor { get; }

        public string DisplayName
        {
            get { return Descriptor.DisplayName; }
        }

        internal string Category
        {
            get { return Descriptor.Category; }
        }

        internal string Description
        {
            get { return Descriptor.Description; }
        }

        public object Value
        {
            get { return Descriptor.GetValue(component); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Writes value to the property. A string the property's type cannot hold is first
        /// converted by the property's TypeConverter in the current culture, the culture that
        /// Rect.ToString() and the editors' text use.
        /// </summary>
        public void SetValue(object value)
        {
            if (value is string text && !Descriptor.PropertyType.IsInstanceOfType(text))
                value = Descriptor.Converter.ConvertFromString(text);
            Descriptor.SetValue(component, value);
            owner.OnValueWritten(this);
        }

        internal void Refresh()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
        }
    }
}
