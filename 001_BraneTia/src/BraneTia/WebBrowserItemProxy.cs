/*
 * Holds WebBrowserItemProxy, FlashItemProxy, PptItemProxy and XamlItemProxy, each exposing an
 * item's content location to the property grid. Every content setter first stores the string in
 * the ItemDesc held in the component's Tag, then points the hosted Frame or WebBrowser at a Uri
 * built from it. In the Flash, Ppt and XAML proxies, the file property forwards to WebUri, so both
 * share one stored value. The web item alone tells a file from a URL, using a flag kept on the
 * proxy.
 */
using System;
using System.Windows;
using System.Windows.Documents.Serialization;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Windows.Xps.Serialization;
using System.Printing;
using System.Windows.Xps.Packaging;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.ComponentModel;
using ToolbarControlLibrary;

namespace BraneTia
{
	public class WebBrowserItemProxy : DrawingItemProxy
	{
		/// <summary>
		/// This is kept only on the proxy instance and is false by default, so a freshly built
		/// proxy shows the stored content as a URL until LocalFile is set.
		/// </summary>
		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDescription("Attr.Description.IsFile")]
		[LocalizedDisplayName("Attr.DisplayName.IsFile")]
		public bool IsLocalFile { get; set; }


		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.File")]
		[LocalizedDescription("Attr.Description.File")]
		[Editor(typeof(WpfPropertyGrid.ValueEditors.FileBrowserDialogPropertyValueEditor), typeof(WpfPropertyGrid.PropertyValueEditor))]
		[WpfPropertyGrid.OpenFileDialogOptions("Web File (*.html,*.html)|*.html;*.htm|All Files(*.*)|*.*", Title="Select Web File")]
		public string LocalFile
		{ 
			get
			{
				// LocalFile and WebUri read the same ContentData; the flag decides which of them
				// shows it, and the other returns null.
				if (IsLocalFile)
				{
					return ((ItemDesc)component.Tag).ContentData;
				}
				else
				{
					return null;
				}
			}
			// ContentData and the flag change before the Uri is built, so a relative path or null
			// still updates both and then throws from the Uri constructor.
			set
			{
				((ItemDesc)component.Tag).ContentData = value;
				IsLocalFile =  true;
				((Frame) component).Source = new Uri(value); // a web item is a Frame (DrawingCanvas.MakeMediaObject)
			}
		}

		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.InputUrl")]
		[LocalizedDescription("Attr.Description.InputUrl")]
		public string WebUri
		{
			get
			{
				if (IsLocalFile == false)
				{
					return ((ItemDesc)component.Tag).ContentData;
				}
				else
				{
					return null;
				}
			}
			set
			{
				((ItemDesc)component.Tag).ContentData = value;
				// Setting a URL clears the flag, so the grid moves the value from LocalFile to
				// WebUri.
				IsLocalFile = false;
				((Frame)component).Source = new Uri(value);
			}
		}


		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.Visible")]
		[LocalizedDescription("Attr.Description.Visible")]
		public Visibility MediaVisible
		{
			// Read and written on the component itself; nothing about visibility is kept in
			// ItemDesc.
			get { return component.Visibility; }
			set { component.Visibility = value; }
		}

		[LocalizedCategory("Attr.Category.Effect")]
		[LocalizedDisplayName("Attr.DisplayName.BorderColor")]
		[LocalizedDescription("Attr.Description.BorderColor")]
		public Brush StrokeBrush
		{
			// A Frame is a Control, so the border brush and thickness come from the Control
			// properties.
			get { return ((Control) component).BorderBrush; }
			set { ((Control) component).BorderBrush = value; }
		}

		[LocalizedCategory("Attr.Category.Effect")]
		[LocalizedDisplayName("Attr.DisplayName.BorderWidth")]
		[LocalizedDescription("Attr.Description.BorderWidth")]
		[Editor(typeof(WpfPropertyGrid.ValueEditors.SliderPropertyValueEditor), typeof(WpfPropertyGrid.PropertyValueEditor)), WpfPropertyGrid.NumberRange(0, 100, 1)]
		public Thickness BorderWidth
		{
			get { return ((Control) component).BorderThickness; }
			set { ((Control) component).BorderThickness = value; }
		}

		public WebBrowserItemProxy(FrameworkElement comp)
		{
			if (comp == null)
			{
				throw new ArgumentNullException("comp");
			}
			component = comp;
		}
	}

	public class FlashItemProxy : DrawingItemProxy
	{
		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.InputUrl")]
		[LocalizedDescription("Attr.Description.InputUrl")]
		public string WebUri
		{
			get
			{
				// Tag must be an ItemDesc.
				return ((ItemDesc)component.Tag).ContentData;
			}
			// The hosted element must be a WebBrowser. The string is stored and then navigated to,
			// so a value that is not an absolute URI throws from the Uri constructor after it has
			// been stored.
			set
			{
				((ItemDesc)component.Tag).ContentData = value;
				((WebBrowser)component).Source = new Uri(value);
			}
		}

		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.File")]
		[LocalizedDescription("Attr.Description.File")]
		[WpfPropertyGrid.OpenFileDialogOptions("Flash File (*.swf,*)|*.swf|All Files(*.*)|*.*", Title = "Select Flash File")]
		[Editor(typeof(WpfPropertyGrid.ValueEditors.FileBrowserDialogPropertyValueEditor), typeof(WpfPropertyGrid.PropertyValueEditor))]
		public string DataUri
		{
			// DataUri is the file-dialog entry for WebUri; both read and write the same
			// ContentData.
			get { return WebUri; }
			set { WebUri = value; }
		}

		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.Visible")]
		[LocalizedDescription("Attr.Description.Visible")]
		public Visibility MediaVisible
		{
			get { return component.Visibility; }
			set { component.Visibility = value; }
		}

		public FlashItemProxy(FrameworkElement component)
		{
			if (component == null)
			{
				throw new ArgumentNullException("component");
			}
			this.component = component;
		}
	}

	public class PptItemProxy : DrawingItemProxy
	{
		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.File")]
		[LocalizedDescription("Attr.Description.File")]
		[Editor(typeof(WpfPropertyGrid.ValueEditors.FileBrowserDialogPropertyValueEditor), typeof(WpfPropertyGrid.PropertyValueEditor))]
		[WpfPropertyGrid.OpenFileDialogOptions("PPT SHOW File (*.ppt,*.pps)|*.ppt;*.pps|All Files(*.*)|*.*", Title="Select PPT SHOW File")]
		public string LocalFile
		{
			// LocalFile forwards to WebUri, so a chosen file path is loaded into the WebBrowser as
			// a Uri, like any URL.
			get { return WebUri; }
			set { WebUri = value; }
		}

		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.InputUrl")]
		[LocalizedDescription("Attr.Description.InputUrl")]
		public string WebUri
		{
			get
			{
				return ((ItemDesc)component.Tag).ContentData;
			}
			set
			{
				((ItemDesc)component.Tag).ContentData = value;
				((WebBrowser) component).Source = new Uri(value);
			}
		}

		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.Visible")]
		[LocalizedDescription("Attr.Description.Visible")]
		public Visibility MediaVisible
		{
			get { return component.Visibility; }
			set { component.Visibility = value; }
		}

		public PptItemProxy(FrameworkElement component)
		{
			if (component == null)
			{
				throw new ArgumentNullException("component");
			}
			this.component = component;
		}
	}

	public class XamlItemProxy : DrawingItemProxy
	{
		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.File")]
		[LocalizedDescription("Attr.Description.File")]
		[Editor(typeof(WpfPropertyGrid.ValueEditors.FileBrowserDialogPropertyValueEditor), typeof (WpfPropertyGrid.PropertyValueEditor))]
		[WpfPropertyGrid.OpenFileDialogOptions("Xaml File(*.xaml)|*.xaml|All Files(*.*)|*.*", Title = "Select XAML File")]
		public string LocalFile
		{
			// An alias of WebUri, so a XAML file picked in the dialog goes through the same
			// catch-and-clear path.
			get { return WebUri; }
			set { WebUri = value; }
		}

		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.InputUrl")]
		[LocalizedDescription("Attr.Description.InputUrl")]
		public string WebUri
		{
			get
			{
				return ((ItemDesc)component.Tag).ContentData;

			}
			set
			{
				((ItemDesc)component.Tag).ContentData = value;
				// Any failure to build the Uri or set the Source clears both the Frame and the
				// stored value, so ContentData ends up null. For example, a relative path such as
				// page.xaml makes the Uri constructor throw.
				try
				{
					((Frame) component).Source = new Uri(((ItemDesc) component.Tag).ContentData);
				}
				catch (Exception)
				{
					((Frame) component).Source = null;
					((ItemDesc) component.Tag).ContentData = null;
				}
			}
		}

		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.Visible")]
		[LocalizedDescription("Attr.Description.Visible")]
		public Visibility MediaVisible
		{
			get { return component.Visibility; }
			set { component.Visibility = value; }
		}

		public XamlItemProxy(FrameworkElement component)
		{
			if (component == null)
			{
				throw new ArgumentNullException("component");
			}
			this.component = component;
		}
	}
}
