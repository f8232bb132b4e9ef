/*
 * Proxies for media-player and image items on the canvas. Both mirror the chosen file into the
 * ItemDesc kept in the component's Tag, so the stored content and the displayed element change
 * together. Volume and stretch are read from and written to the wrapped element directly.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.ComponentModel;
using ToolbarControlLibrary;
using System.Printing;
using System.Windows.Documents.Serialization;
using System.IO;
using System.Windows.Xps.Serialization;
using System.Windows.Ink;

using WpfPropertyGrid;
using WpfPropertyGrid.ValueEditors;


namespace BraneTia
{
	public class MediaItemProxy : DrawingItemProxy
	{
		/// <summary>
		/// The same object as component, held under its MediaPlayerCtrl type; the constructor's
		/// cast makes a component of any other type throw there rather than in a later accessor.
		/// </summary>
		private MediaPlayerCtrl mediaCtrl;
		
		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.File")]
		[LocalizedDescription("Attr.Description.File")]
		[Editor(typeof(FileBrowserDialogPropertyValueEditor), typeof(PropertyValueEditor))]
		[OpenFileDialogOptions("Movie File (*.wmv,*.asf,*.avi,*.mpeg,*.mpg,*.mp4)|*.wmv;*.avi;*.asf;*.mpeg;*.mpg;*.mp4|All Files(*.*)|*.*", Title = "Select movie file")]
		public string MediaFile
		{
			get
			{
				return ((ItemDesc) component.Tag).ContentData;
			}
			set
			{
				((ItemDesc) component.Tag).ContentData = value;
				// ItemDesc keeps the path and the player is handed the same string, so the two
				// stay in step.
				mediaCtrl.MediaFile = value;
			}
		}

		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.WebUrl")]
		[LocalizedDescription("Attr.Description.WebUrl")]
		public string WebUri
		{
			// An alias of MediaFile, so a URL and a file path share the same stored value.
			get { return this.MediaFile; }
			set { this.MediaFile = value; }
		}

		[LocalizedCategory("Attr.Category.Effect")]
		[LocalizedDisplayName("Attr.DisplayName.Sound")]
		[LocalizedDescription("Attr.Description.Sound")]
		[Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor)), NumberRange(0, 1, 0.1)]
		public double SoundVolume
		{
			get
			{
				return mediaCtrl.Player.Volume;
			}
			set
			{
				// Volume goes straight to the player; the slider limits it to 0 through 1 in 0.1
				// steps.
				mediaCtrl.Player.Volume = value;
			}
		}
		
		[LocalizedCategory("Attr.Category.Effect")]
		[LocalizedDisplayName("Attr.DisplayName.AspectRatio")]
		[LocalizedDescription("Attr.Description.AspectRatio")]
        public Stretch UseAspactRatio
		{
			get
			{
                return mediaCtrl.Player.Stretch;
			}
            set
			{
				mediaCtrl.Player.Stretch = value;
			}
		}

		public MediaItemProxy(FrameworkElement component)
		{
			if (component == null)
			{
				throw new ArgumentNullException("component");
			}
			this.component = component;
            this.mediaCtrl = (MediaPlayerCtrl) component;
		}
	}

	
	public class ImageItemProxy : DrawingItemProxy
	{
		[LocalizedCategory("Attr.Category.Data")]
		[LocalizedDisplayName("Attr.DisplayName.File")]
		[LocalizedDescription("Attr.Description.File")]
		[Editor(typeof(FileBrowserDialogPropertyValueEditor), typeof(PropertyValueEditor))]
		[OpenFileDialogOptions("Image File (*.jpg,*.png,*.gif,*.bmp)|*.jpg;*.png;*.gif;*.bmp|All Files(*.*)|*.*", Title = "Select Image File")]
		public ImageSource MediaFile
		{
			get
			{ 
				return ((Image) component).Source;
			}
			// The source's string form is stored before the image changes; a null value throws at
			// ToString, which leaves both the image and ContentData unchanged.
			set
			{
				((ItemDesc) component.Tag).ContentData = value.ToString();
				((Image) component).Source = value;
			}
		}


		[LocalizedCategory("Attr.Category.Effect")]
		[LocalizedDisplayName("Attr.DisplayName.AspectRatio")]
		[LocalizedDescription("Attr.Description.AspectRatio")]
		public Stretch UseAspactRatio
		{
			get
			{
				return ((Image) component).Stretch;
			}
			set
			{
				((Image) component).Stretch = value;
			}
		}

		public ImageItemProxy(FrameworkElement comp)
		{
			if (comp == null)
			{
				throw new ArgumentNullException("component");
			}
			component = comp;
		}
	}
}
