using System.ComponentModel;
using Localization;

namespace BraneTia
{
	/// <summary>
	/// Category of a property grid row, read by key from the localization resources in the
	/// current culture.
	/// </summary>
	public class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(string key)
			: base(key)
		{
		}

		protected override string GetLocalizedString(string value)
		{
			return LocalizationManager.LocalizationProvider.GetValue(value) as string;
		}
	}

	/// <summary>
	/// Name of a property grid row, read by key from the localization resources.
	/// </summary>
	public class LocalizedDisplayNameAttribute : DisplayNameAttribute
	{
		public LocalizedDisplayNameAttribute(string key)
			: base(key)
		{
		}

		public override string DisplayName
		{
			get { return LocalizationManager.LocalizationProvider.GetValue(DisplayNameValue) as string; }
		}
	}

	/// <summary>
	/// Description of a property grid row, read by key from the localization resources.
	/// </summary>
	public class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		public LocalizedDescriptionAttribute(string key)
			: base(key)
		{
		}

		public override string Description
		{
			get { return LocalizationManager.LocalizationProvider.GetValue(DescriptionValue) as string; }
		}
	}
}
