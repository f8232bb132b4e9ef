/*
 * Wraps one drawing item, either a FrameworkElement or a StrokeCollection, in a templated control
 * that holds its selection frame, thumbs and tools for that kind of item. A constructor copies the
 * item's size and render transform, or builds a rotate, scale and translate group from the
 * strokes' bounds. It then adds the adorner to a static selection list and sets ItemType, which
 * OnApplyTemplate later uses to decide which template parts to wire: movie controls, text input,
 * property grid, color gallery and size slider. Maximize saves and restores the normal bounds and
 * transform in the item's ItemDesc tag, Arrange copies size back to the item, and Cleanup unhooks
 * the movie and text handlers. The code expects the render transform to be a TransformGroup whose
 * children 0, 1 and 2 are a rotate, a scale and a translate.
 */
#pragma warning disable 1591

namespace BraneTia
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    
    using ToolbarControlLibrary;
    using System.Windows.Ink;

    using WpfPropertyGrid;

    using Fluent;
    using System.Windows.Input;
    using System.Windows.Controls.Primitives;

    public class DrawingItemAdorner : ContentControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Mirrors ItemDesc.IsMaximized from the item's Tag so templates can bind to it; the
        /// IsMaximized property keeps the two in step.
        /// </summary>
        public static readonly DependencyProperty IsMaximizedProperty =
            DependencyProperty.Register("IsMaximized", typeof(bool),
            typeof(DrawingItemAdorner));

        /// <summary>
        /// Shared by every adorner: each constructor appends the new adorner, and nothing in this
        /// class removes one.
        /// </summary>
        static List<FrameworkElement> mSelectedItems = new List<FrameworkElement>();

        /// <summary>
        /// Ten colors exposed through ThemeColors; the getter returns this same array, so any
        /// change a caller makes to it is seen by every later read from this adorner.
        /// </summary>
        Color[] themeColors = { Colors.Red, Colors.Green, Colors.Blue, Colors.White, Colors.Black,
                                  Colors.Purple, Colors.Aqua, Colors.Azure, Colors.BlueViolet, Colors.Crimson };
       
        public DrawingItemAdorner(FrameworkElement ele, Point center)
        {
            // The item must have an ItemDesc Tag, because the SetValue further down casts it
            // directly. A Tag of another type throws InvalidCastException, and a null Tag throws
            // NullReferenceException.
            this.AdornedItem = ele;
            SelectedItems.Add(this);
            this.RotateCenter = center;
            this.Width = ele.Width;
            this.Height = ele.Height;
            // The adorner takes over the item's transform and origin, so it is drawn over the item
            // without being placed inside it. Maximize, Arrange and GetBounds rely on this
            // transform being a TransformGroup with a TranslateTransform at index 2.
            this.RenderTransform = ele.RenderTransform;
            this.RenderTransformOrigin = ele.RenderTransformOrigin;
            ele.IsHitTestVisible = true;
            // Lays the adorner out at its own origin; where it appears on screen comes from the
            // render transform, not from the arrange rectangle.
            Arrange(new Rect(0, 0, Width, Height));

            // Types are tested in this order and the first match wins; any other element becomes
            // MISC. OnApplyTemplate and Cleanup branch on the result.
            if (AdornedItem is MediaPlayerCtrl)
            {
                ItemType = ItemTypes.MOVIE;
            }
            else if (this.AdornedItem is System.Windows.Controls.Image)
            {
                this.ItemType = ItemTypes.IMAGE;
            }
            else if (this.AdornedItem is Shape)
            {
                this.ItemType = ItemTypes.SHAPE;
            }
            else if (this.AdornedItem is XpsViewer)
            {
                ItemType = ItemTypes.XPS;
            }
            else if (this.AdornedItem is System.Windows.Controls.TextBlock)
            {
                ItemType = ItemTypes.TEXT;
            }
            else
            {
                this.ItemType = ItemTypes.MISC;
            }

            SetValue(IsMaximizedProperty, ((ItemDesc)((FrameworkElement)this.AdornedItem).Tag).IsMaximized);
            // The touch handlers capture each touching device on touch down and release it on
            // touch up. Until then, that finger's later touch events still go to this adorner when
            // it moves off the adorner's area.
            this.TouchDown += DrawingItemAdorner_TouchDown;
            this.TouchUp += DrawingItemAdorner_TouchUp;

        }

        private void DrawingItemAdorner_TouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            this.ReleaseTouchCapture(e.TouchDevice );
        }

        private void DrawingItemAdorner_TouchDown(object sender, System.Windows.Input.TouchEventArgs e)
        {
            this.CaptureTouch(e.TouchDevice );
            
        }

        /// <summary>
        /// HitPt is in this adorner's coordinates and is converted into each part's space before
        /// hit testing. The result is true when the point falls on the control grid, on the movie
        /// grid for movie items, or on the rotate or resize thumb. It is always true for
        /// DocumentViewer and TextBlock items.
        /// </summary>
        public bool IsCanceledTouchAction(Point HitPt)
        {
            bool ret = false;

            Grid gridCtrls = this.Template.FindName("gridCtrls", this) as Grid;

            // A template part that cannot be found ends the check with false at once, even if an
            // earlier part was hit.
            if (gridCtrls == null)
                return false;

            Point ctrlPos = TranslatePoint(HitPt, gridCtrls);
            HitTestResult hitTest = VisualTreeHelper.HitTest(gridCtrls, ctrlPos);
            if (hitTest != null && hitTest.VisualHit != null)
            {
                ret = true;
            }

            if (this.AdornedItem is MediaPlayerCtrl)
            {
                Grid gridMovie = this.Template.FindName("gridMovie", this) as Grid;
                if (gridMovie == null)
                    return false;
                Point hitPosMovieCtrl = TranslatePoint(HitPt, gridMovie);
                HitTestResult hitTestMoving = VisualTreeHelper.HitTest(gridMovie, hitPosMovieCtrl);
                if (hitTestMoving != null && hitTestMoving.VisualHit != null)
                {
                    ret = true;
                }
            }
            else if (AdornedItem is System.Windows.Controls.DocumentViewer || AdornedItem is TextBlock)
            {
                // For document and text items, every touch is treated as claimed. The drag thumb
                // also stops taking hits, and it is not switched back on anywhere in this class.
                ret = true;
                DrawingItemDragThumb thmb = Template.FindName("PART_DragThumb", this) as DrawingItemDragThumb;
                thmb.IsHitTestVisible = false;
            }


            // The thumbs are checked only when nothing has claimed the point yet, because once ret
            // is true it stays true.
            if (ret == false)
            {
                DrawingItemRotateThumb thumb = Template.FindName("PART_RotateDecorator", this) as DrawingItemRotateThumb;
                if (thumb == null) return false;
                
                Point hitPos = TranslatePoint( HitPt, thumb);
                HitTestResult hitTestResult = VisualTreeHelper.HitTest(thumb, hitPos);
                if (hitTestResult != null && hitTestResult.VisualHit != null)
                {
                    ret = true;
                }
            }

            if( ret == false )
            {
                DrawingItemResizeThumb thumb = Template.FindName("PART_ResizeThumb", this) as DrawingItemResizeThumb;
                if (thumb == null) return false;

                Point hitPos = TranslatePoint(HitPt, thumb);
                HitTestResult hitTestResult = VisualTreeHelper.HitTest(thumb, hitPos);
                if (hitTestResult != null && hitTestResult.VisualHit != null)
                {
                    ret = true;
                }
            }



            return ret;
        }

        /// <summary>
        /// Builds the transform group from the strokes' bounds in the rotate, scale, translate
        /// order that the index-based code in this class expects. For example, bounds of (40, 60,
        /// 120, 80) give a 120 x 80 adorner translated to (40, 60). This group has no fourth child,
        /// which Maximize checks for before using one.
        /// </summary>
        public DrawingItemAdorner(StrokeCollection ele, Point center)
        {
            this.AdornedItem = ele;
            SelectedItems.Add(this);
            this.RotateCenter = center;
            Rect bounds = ele.GetBounds();
            this.Width = bounds.Width;
            this.Height = bounds.Height;
            TransformGroup tg = new TransformGroup();
            tg.Children.Add(new RotateTransform(0));
            tg.Children.Add(new ScaleTransform(1.0, 1.0));
            tg.Children.Add(new TranslateTransform(bounds.X, bounds.Y));
            this.RenderTransform = tg;
            ItemType = ItemTypes.STROKE;
            Arrange(new Rect(0, 0, Width, Height));
        }

        public Point RotateCenter
        {
            get;
            set;
        }

        /// <summary>
        /// Stroke collections are never maximized. For element items, the ItemDesc tag is the
        /// source of truth: reading the property pushes the tag's value into the dependency
        /// property whenever the two differ.
        /// </summary>
        public bool IsMaximized
        {
            get 
            {
                
                if( AdornedItem is StrokeCollection )
                    return false;
                 
                bool ismaximized = (bool)GetValue(IsMaximizedProperty);
                ItemDesc tag = ((FrameworkElement)AdornedItem).Tag as ItemDesc;
                if( tag.IsMaximized != ismaximized )
                    SetValue(IsMaximizedProperty, tag.IsMaximized);
                return tag.IsMaximized;
                
            }

            // Writes both the tag and the dependency property so they agree; a stroke item ignores
            // the write.
            set
            {
                if (AdornedItem is StrokeCollection)
                    return;

                ItemDesc tag = ((FrameworkElement)AdornedItem).Tag as ItemDesc;
                tag.IsMaximized = value;
                SetValue(IsMaximizedProperty, value);
            }



        }


        /// <summary>
        /// For DocumentViewer items, a point more than 3 pixels inside the edge returns null, so
        /// the adorner is hit only on its thin frame. Example: with a 200 x 100 adorner, the inner
        /// rectangle is (3, 3, 194, 94); the point (10, 10) misses, and (1, 50) goes to the base
        /// hit test.
        /// </summary>
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            if (AdornedItem is DocumentViewer)
            {
                Rect includeFrameBound = new Rect(3, 3, Width - 6, Height - 6);
                if (includeFrameBound.Contains(hitTestParameters.HitPoint))
                {
                    return null;
                }
            }

            return base.HitTestCore(hitTestParameters);
        }

        /// <summary>
        /// Requires a FrameworkElement item with an ItemDesc Tag. A StrokeCollection item throws at
        /// the first cast. Maximizing saves a clone of the transform and the normal bounds in the
        /// tag, then clears rotation and scale and fills maxRect minus a 40-pixel margin on every
        /// side. Example: maxRect (0, 0, 1024, 768) gives translation (40, 40) and a size of 944 x
        /// 688.
        /// </summary>
        public void Maximize(Rect maxRect, bool bMax)
        {
            FrameworkElement ele = this;
            ItemDesc tag = ((FrameworkElement)AdornedItem).Tag as ItemDesc;
            if (bMax)
            {
                // A second maximize call returns here, which keeps the saved normal state from
                // being overwritten by the maximized one.
                if (this.IsMaximized) return;

                TransformGroup oldTfm = ele.RenderTransform as TransformGroup;
                tag.NormalTransformGroup = oldTfm.Clone();
                ((RotateTransform)oldTfm.Children[0]).Angle = 0;
                ((ScaleTransform)oldTfm.Children[1]).ScaleX = 1;
                ((ScaleTransform)oldTfm.Children[1]).ScaleY = 1;
                // The fourth transform (the flips' matrix) is reset, not dropped, so a maximized
                // item is left with only its translation and the flips still find it.
                if (oldTfm.Children.Count > 3)
                    oldTfm.Children[3] = new MatrixTransform(Matrix.Identity);

                // The normal bounds are recorded before the translation and size are changed just
                // below, so they hold the pre-maximize position.
                tag.NormalStateBounds = new Rect(((TranslateTransform)oldTfm.Children[2]).X,
                    ((TranslateTransform)oldTfm.Children[2]).Y, ele.Width, ele.Height);
                if (ele != null)
                {
                    ((TranslateTransform)oldTfm.Children[2]).X = maxRect.X+40;
                    ((TranslateTransform)oldTfm.Children[2]).Y = maxRect.Y+40;
                    ele.Width = maxRect.Width - 80;
                    ele.Height = maxRect.Height - 80;
                    ele.InvalidateMeasure();
                }

                // Copies the new adorner size onto the item and lays the adorner out again.
                this.Arrange();

            }
            else
            {

                // If no normal bounds were ever saved (width or height is 0), restoring would have
                // nothing to go back to. In that case the current state is recorded as the normal
                // state and left unchanged.
                if (tag.NormalStateBounds.Width == 0 || tag.NormalStateBounds.Height == 0)
                {
                    TransformGroup oldTfm = ele.RenderTransform as TransformGroup;
                    tag.NormalStateBounds = new Rect(((TranslateTransform)oldTfm.Children[2]).X,
                        ((TranslateTransform)oldTfm.Children[2]).Y, ele.Width, ele.Height);
                    tag.NormalTransformGroup = oldTfm.Clone();
                }
                else
                {
                    if (ele != null)
                    {
                        // The saved group is assigned to both the adorner and the item, so from
                        // here on the two share one transform object.
                        ele.RenderTransform = tag.NormalTransformGroup;
                        ele.Width = tag.NormalStateBounds.Width;
                        ele.Height = tag.NormalStateBounds.Height;
                        ((FrameworkElement)AdornedItem).RenderTransform = tag.NormalTransformGroup;
                        ele.InvalidateMeasure();
                    }

                }

                this.Arrange();

            }

            // Done last so the tag and the dependency property change only after the layout change
            // is done; a maximize call that returned early never reaches it.
            IsMaximized = bMax;


        }

        /// <summary>
        /// True for exactly the three item types whose Stretch ItemStretch can read and write.
        /// </summary>
        public bool ItemIsStretchable
        {
            get
            {
                if (this.AdornedItem is MediaPlayerCtrl || this.AdornedItem is System.Windows.Controls.Image || this.AdornedItem is System.Windows.Shapes.Shape)
                    return true;
                return false;

            }
        }

        /// <summary>
        /// Enum.GetNames returns the names in declaration order: None, Fill, Uniform,
        /// UniformToFill. Each index therefore matches the integer ItemStretch uses, 0 to 3.
        /// </summary>
        public string[] StretchTypes
        {
            get
            {
                return System.Enum.GetNames(typeof(System.Windows.Media.Stretch));
            }
        }

        /// <summary>
        /// Reads the Stretch of the player, image or shape as an int. Other items report Uniform,
        /// which is 2.
        /// </summary>
        public int ItemStretch
        {
            get
            {

                if (AdornedItem is MediaPlayerCtrl)
                {
                    MediaPlayerCtrl player = (MediaPlayerCtrl)this.AdornedItem;
                    return (int)player.Player.Stretch;
                }
                else if (AdornedItem is System.Windows.Controls.Image)
                    return (int)((System.Windows.Controls.Image)this.AdornedItem).Stretch;
                else if (this.AdornedItem is System.Windows.Shapes.Shape)
                    return (int)((System.Windows.Shapes.Shape)this.AdornedItem).Stretch;

                return (int)System.Windows.Media.Stretch.Uniform;
            }

            // For other item types, the value is dropped but PropertyChanged is still raised.
            set
            {
                if (AdornedItem is MediaPlayerCtrl)
                {
                    MediaPlayerCtrl player = (MediaPlayerCtrl)this.AdornedItem;
                    player.Player.Stretch = (Stretch)value;
                }
                else if (AdornedItem is System.Windows.Controls.Image)
                    ((System.Windows.Controls.Image)this.AdornedItem).Stretch = (Stretch)value;
                else if (this.AdornedItem is System.Windows.Shapes.Shape)
                    ((System.Windows.Shapes.Shape)this.AdornedItem).Stretch = (Stretch)value;
                OnPropertyChanged("ItemStretch");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// ItemStretch is the only property in this class that raises this event.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public object AdornedItem { get; set; }

        public static List<FrameworkElement> SelectedItems
        {
            get { return mSelectedItems; }
        }



        /// <summary>
        /// Holds the movie state, defaulting to STOP; the MovieState property also drives the
        /// player from it.
        /// </summary>
        public static readonly DependencyProperty MovieStateProperty =
            DependencyProperty.Register("MovieStates", typeof(MovieStates),
            typeof(DrawingItemAdorner), new PropertyMetadata(MovieStates.STOP), null);

        [Description("Item Type")]
        public ItemTypes ItemType
        {
            get
            {
                return (ItemTypes)GetValue(ItemTypeProperty);
            }

            set
            {
                this.SetValue(ItemTypeProperty, value);

            }
        }

        /// <summary>
        /// Defaults to MISC until a constructor sets the real type. The validation callback accepts
        /// every value.
        /// </summary>
        public static readonly DependencyProperty ItemTypeProperty = DependencyProperty.Register("ItemType", typeof(ItemTypes),
            typeof(DrawingItemAdorner), new PropertyMetadata(ItemTypes.MISC), new ValidateValueCallback(validateItemTypes));

        private static bool validateItemTypes(object value)
        {
            return true;
        }

        [Description("Movie State")]
        public MovieStates MovieState
        {
            get
            {
                return (MovieStates)GetValue(MovieStateProperty);

            }
            // PLAY and PAUSE call the player after the value is stored; any other state is only
            // stored. Only a movie adorner may be set to PLAY or PAUSE, since for other items the
            // cast gives null.
            set
            {
                SetValue(MovieStateProperty, value);

                if (value == MovieStates.PLAY)
                {
                    MediaPlayerCtrl movieCtrl = AdornedItem as MediaPlayerCtrl;
                    movieCtrl.Play();
                }
                else if (value == MovieStates.PAUSE)
                {
                    MediaPlayerCtrl movieCtrl = AdornedItem as MediaPlayerCtrl;
                    movieCtrl.Pause();

                }
            }
        }

        public bool NewFileOpen
        {
            get { return false; }
            set
            {
            }
        }


        /// <summary>
        /// The getter reports whether the template's text input is visible. The setter ignores the
        /// value: for a TEXT item, any assignment starts editing the text block.
        /// </summary>
        public bool TextInputVisible
        {
            get
            {
                TextInput textInput = this.Template.FindName("textInput", this) as TextInput;
                return (textInput.Visibility == Visibility.Visible) ? true : false;

            }

            set
            {

                if (ItemType == ItemTypes.TEXT)
                {
                    TextInput textInput = this.Template.FindName("textInput", this) as TextInput;
                    textInput.TargetTextblock = AdornedItem as TextBlock;
                    textInput.BeginEditText();
                }
            }


        }

        /// <summary>
        /// Position in seconds, while the position slider works in milliseconds. Valid only for
        /// movie items.
        /// </summary>
        public double NewPosition
        {
            get
            {
                MediaPlayerCtrl movieCtrl = AdornedItem as MediaPlayerCtrl;
                return movieCtrl.Position.TotalSeconds;
            }

            set
            {
                MediaPlayerCtrl movieCtrl = AdornedItem as MediaPlayerCtrl;
                movieCtrl.Position = TimeSpan.FromSeconds(value);
            }

        }

        /// <summary>
        /// Template parts can only be found once the template is applied, so all the part wiring
        /// happens here. Each branch expects its named parts to exist and would throw on a missing
        /// one.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (ItemType == ItemTypes.MOVIE)
            {
                System.Windows.Controls.Primitives.ToggleButton tbtn = this.Template.FindName("toggleButton", this) as System.Windows.Controls.Primitives.ToggleButton;
                tbtn.Checked += tbtn_Checked;
                tbtn.Unchecked += tbtn_Unchecked;
                System.Windows.Controls.Button btnFileOpen = this.Template.FindName("btnFileOpen", this) as System.Windows.Controls.Button;
                btnFileOpen.Click += new RoutedEventHandler(btn_Click);

                Slider sliderPosition = this.Template.FindName("sliderPosition", this) as Slider;
                sliderPosition.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliderPosition_ValueChanged);

                MediaPlayerCtrl movieCtrl = AdornedItem as MediaPlayerCtrl;
                movieCtrl.Player.MediaOpened += new RoutedEventHandler(Player_MediaOpened);
                movieCtrl.Player.MediaEnded += new RoutedEventHandler(Player_MediaEnded);

                // A one-second timer copies the player's position into the slider. While it is
                // enabled, moving the slider seeks the player.
                positionTimer = new DispatcherTimer();
                positionTimer.Tick += PositionTimer_Tick;
                positionTimer.Interval = TimeSpan.FromSeconds(1);

                // If the player already has a running timer, for example on a reselected movie,
                // the slider range is filled in now. Checking the toggle then fires tbtn_Checked,
                // which has just been attached, so playback and the timer keep running.
                if (movieCtrl.PositionTimer != null)
                {
                    sliderPosition.Minimum = 0;
                    if (movieCtrl.Player.NaturalDuration.HasTimeSpan)
                    {
                        sliderPosition.Maximum = movieCtrl.Player.NaturalDuration.TimeSpan.TotalMilliseconds;
                    }
                    if (movieCtrl.PositionTimer.IsEnabled)
                    {
                        positionTimer.Start();
                        tbtn.IsChecked = true;

                    }
                }

            }
            else if (ItemType == ItemTypes.TEXT)
            {
                TextInput textInput = this.Template.FindName("textInput", this) as TextInput;
                System.Windows.Controls.Button btnShow = this.Template.FindName("btnTextInputShow", this) as System.Windows.Controls.Button;
                btnShow.Click += new RoutedEventHandler(btnTextInput_Click);

                // An empty text block goes straight into editing, so newly added text can be typed
                // at once.
                if (string.IsNullOrEmpty(((TextBlock)this.AdornedItem).Text))
                {
                    textInput.TargetTextblock = (TextBlock)this.AdornedItem;
                    textInput.BeginEditText();
                }

                // set property text box to hidden by default.
                DropDownButton dd = this.Template.FindName("ftbProperty", this) as DropDownButton;
                dd.Visibility = Visibility.Hidden;

            }
           
            else if (AdornedItem is System.Windows.Controls.DocumentViewer || AdornedItem is VideoCapureUC)
            {
                // Document and video-capture items show two extra buttons, and the same variable
                // is reused for both lookups.
                System.Windows.Controls.Button btn = this.Template.FindName("btnDirectEvent", this) as System.Windows.Controls.Button;
                btn.Visibility = System.Windows.Visibility.Visible;
                btn = this.Template.FindName("btnVideoCapture", this) as System.Windows.Controls.Button;
                btn.Visibility = System.Windows.Visibility.Visible;
            }
            

            if (this.AdornedItem is FrameworkElement)
            {

                PropertyGrid propertyGrid = this.Template.FindName("propertyGrid1", this) as PropertyGrid;
                // The property grid edits a proxy built from the item and its ItemDesc tag, not
                // the raw element.
                propertyGrid.SelectedObject = DrawingWindow.GetItemProxy(AdornedItem as FrameworkElement, ((FrameworkElement)AdornedItem).Tag as ItemDesc);
            }
          
            ColorGallery fcg = this.Template.FindName("fgColorGallery", this) as ColorGallery;
            fcg.SelectedColorChanged += new RoutedEventHandler(fcg_SelectedColorChanged);

            // The value is in pen units for strokes and shapes and in font size for text blocks.
            // For a shape, the value is rounded to one decimal, so 2.345 shows as 2.3.
            Slider sliderSize = this.Template.FindName("sliderSize", this) as Slider;
            // The slider shows the first stroke's width before its handler is attached, so that
            // selecting leaves every stroke's width and height as they are.
            if (AdornedItem is StrokeCollection)
            {
                StrokeCollection activeStroke = AdornedItem as StrokeCollection;
                sliderSize.Value = activeStroke[0].DrawingAttributes.Width;
            }
            else if (AdornedItem is Shape)
            {
                Shape shape = AdornedItem as Shape;
                sliderSize.Value = Math.Round(shape.StrokeThickness, 1);
            }
            sliderSize.ValueChanged += new RoutedPropertyChangedEventHandler<double>(slider_ValueChanged);
           
        }

        /// <summary>
        /// Applies the slider value to the item. Strokes get equal width and height, so the pen
        /// stays round. Shapes get a thickness rounded to one decimal, for example 4.27 becomes
        /// 4.3. Text blocks take the value as their font size.
        /// </summary>
        void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sliderSize = sender as Slider;
            
            if (AdornedItem is StrokeCollection)
            {
                StrokeCollection activeStroke = AdornedItem as StrokeCollection;
                foreach (Stroke s in activeStroke)
                {
                    s.DrawingAttributes.Width = sliderSize.Value;
                    s.DrawingAttributes.Height = sliderSize.Value;
                }
                
                
            }
            else if (AdornedItem is Shape)
            {
                Shape activeShape = AdornedItem as Shape;
                activeShape.StrokeThickness = Math.Round(sliderSize.Value, 1);

            }
            else if (AdornedItem is TextBlock)
            {
                ((TextBlock)AdornedItem).FontSize = sliderSize.Value;
            }
            
        }

        /// <summary>
        /// SelectedColor is nullable and .Value throws when the gallery has no color selected. For
        /// shapes, only the outline brush changes, not the fill.
        /// </summary>
        void fcg_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            ColorGallery cg = sender as ColorGallery;
            if (AdornedItem is StrokeCollection)
            {
                StrokeCollection activeStroke = AdornedItem as StrokeCollection;

                foreach (Stroke s in activeStroke)
                {
                    s.DrawingAttributes.Color = cg.SelectedColor.Value;
                }
            }
            else if (AdornedItem is Shape)
            {
                Shape activeShape = AdornedItem as Shape;
                activeShape.Stroke = new SolidColorBrush(cg.SelectedColor.Value);
                
            }
            
        }

        public Color[] ThemeColors
        {
            get
            {
                return themeColors;
            }

        }
        /// <summary>
        /// Points the shared text input at this adorner's text block and opens it for editing.
        /// </summary>
        void btnTextInput_Click(object sender, RoutedEventArgs e)
        {
            TextInput textInput = this.Template.FindName("textInput", this) as TextInput;

            textInput.TargetTextblock = (TextBlock)this.AdornedItem;
            textInput.BeginEditText();
        }

        /// <summary>
        /// Created only for movie items in OnApplyTemplate. The movie handlers and Cleanup assume
        /// it exists.
        /// </summary>
        private DispatcherTimer positionTimer;

        /// <summary>
        /// Undoes the handlers OnApplyTemplate attached for movie and text items. Removing a newly
        /// created delegate works because delegates compare equal when their target and method
        /// match.
        /// </summary>
        public void Cleanup()
        {
            if( IsLoaded == false)
                return;     // Sometimes this.Template is null. Exit block !!!

            if (ItemType == ItemTypes.MOVIE)
            {
                if (positionTimer.IsEnabled)
                    positionTimer.Stop();
                MediaPlayerCtrl movieCtrl = AdornedItem as MediaPlayerCtrl;
                positionTimer.Tick -= PositionTimer_Tick;

                movieCtrl.Player.MediaOpened -= Player_MediaOpened;
                movieCtrl.Player.MediaEnded -= Player_MediaEnded;

                System.Windows.Controls.Primitives.ToggleButton tbtn = this.Template.FindName("toggleButton", this) as System.Windows.Controls.Primitives.ToggleButton;
                tbtn.Checked -= tbtn_Checked;
                tbtn.Unchecked -= tbtn_Unchecked;
                System.Windows.Controls.Button btnFileOpen = this.Template.FindName("btnFileOpen", this) as System.Windows.Controls.Button;
                btnFileOpen.Click -= new RoutedEventHandler(btn_Click);
            }
            else if (ItemType == ItemTypes.TEXT)
            {
                System.Windows.Controls.Button btnShow = this.Template.FindName("btnTextInputShow", this) as System.Windows.Controls.Button;
                btnShow.Click -= new RoutedEventHandler(btnTextInput_Click);
                TextInput textInput = this.Template.FindName("textInput", this) as TextInput;
                textInput.EndEdit();
            }
        }
        /// <summary>
        /// The timer is stopped while the slider is updated. This leaves
        /// sliderPosition_ValueChanged seeing a disabled timer, so it does not seek the player back
        /// to the position it just reported. The timer restarts afterwards.
        /// </summary>
        void PositionTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            if (timer == null)
            {
                timer.Stop();
                return;
            }
            timer.Stop();
            if (IsLoaded == false)
                return;     // Sometimes this.Template is null. Exit block !!!

            MediaPlayerCtrl movieCtrl = AdornedItem as MediaPlayerCtrl;
            Slider sliderPosition = this.Template.FindName("sliderPosition", this) as Slider;
            if (movieCtrl.Player.NaturalDuration.HasTimeSpan)
            {
                sliderPosition.Value = movieCtrl.Player.Position.TotalMilliseconds;

            }
            if (IsLoaded == false)
                return;     // Sometimes this.Template is null. Exit block !!!

            timer.Start();
        }

        /// <summary>
        /// Rewinds the slider to 0. If the position timer is running, the slider handler also seeks
        /// the player to the start.
        /// </summary>
        void Player_MediaEnded(object sender, RoutedEventArgs e)
        {
            Slider sliderPosition = this.Template.FindName("sliderPosition", this) as Slider;
            sliderPosition.Value = 0;
        }

        /// <summary>
        /// Sets the slider range in milliseconds once the media reports its length. Example: a
        /// 90-second clip gives a maximum of 90000.
        /// </summary>
        void Player_MediaOpened(object sender, RoutedEventArgs e)
        {
            Slider sliderPosition = this.Template.FindName("sliderPosition", this) as Slider;
            MediaPlayerCtrl movieCtrl = AdornedItem as MediaPlayerCtrl;
            sliderPosition.Minimum = 0;
            if (movieCtrl.Player.NaturalDuration.HasTimeSpan)
            {
                sliderPosition.Maximum = movieCtrl.Player.NaturalDuration.TimeSpan.TotalMilliseconds;
            }
            
        }

        /// <summary>
        /// Marks the event handled so it does not bubble further. The player is moved only while
        /// the position timer is enabled, so dragging the slider of a paused movie does not seek.
        /// </summary>
        void sliderPosition_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            MediaPlayerCtrl movieCtrl = AdornedItem as MediaPlayerCtrl;
            e.Handled = true;
            if (positionTimer.IsEnabled == false)
                return;
            Slider sliderPosition = this.Template.FindName("sliderPosition", this) as Slider;
            movieCtrl.Player.Position = TimeSpan.FromMilliseconds(sliderPosition.Value);
        }

        #region Button command handle

        /// <summary>
        /// ShowDialog returns a nullable bool; the file is loaded and played only on a true result.
        /// This path starts neither the position timer nor the toggle.
        /// </summary>
        void btn_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog OpenFileDialog = new Microsoft.Win32.OpenFileDialog();
            OpenFileDialog.Filter = "Movie File (*.wmv,*.asf,*.avi,*.mpeg,*.mpg,*.mp4)|*.wmv;*.avi;*.asf;*.mpeg;*.mpg;*.mp4|All Files(*.*)|*.*";
            OpenFileDialog.DefaultExt = ".wmv";
            if (OpenFileDialog.ShowDialog().Value == true)
            {
                MediaPlayerCtrl movieCtrl = AdornedItem as MediaPlayerCtrl;
                movieCtrl.MediaFile = OpenFileDialog.FileName;
                movieCtrl.Play();
            }
        }

        /// <summary>
        /// Pausing also stops the position timer, so the slider stops following and no longer seeks
        /// the player.
        /// </summary>
        void tbtn_Unchecked(object sender, RoutedEventArgs e)
        {
            MediaPlayerCtrl movieCtrl = AdornedItem as MediaPlayerCtrl;
            movieCtrl.Pause();
            if (positionTimer.IsEnabled)
                positionTimer.Stop();

        }

        void tbtn_Checked(object sender, RoutedEventArgs e)
        {
            MediaPlayerCtrl movieCtrl = AdornedItem as MediaPlayerCtrl;
            movieCtrl.Play();
            positionTimer.Start();
        }
        #endregion

        /// <summary>
        /// Rotates the stroke points in place about the center of their current bounds, which
        /// includes pen width. Example: bounds (0, 0, 100, 50) rotate about (50, 25). The false
        /// argument leaves the stylus tip shape unrotated. Items that are not strokes are ignored.
        /// </summary>
        public void RotateStroke(double angleDelta)
        {
            if (AdornedItem is StrokeCollection)
            {
                Rect destBounds = ((StrokeCollection)AdornedItem).GetBounds();
                Point rotCenter = new Point(destBounds.X + destBounds.Width / 2, destBounds.Y + destBounds.Height / 2);
                Matrix mm = new Matrix();
                mm.RotateAt(angleDelta, rotCenter.X, rotCenter.Y);
                ((StrokeCollection)AdornedItem).Transform(mm, false);
            }
        }

        /// <summary>
        /// Scales about the top-left corner of the current bounds, so that corner stays fixed.
        /// Example: bounds (10, 20, 100, 50) scaled by 2 grow to about 200 x 100, with (10, 20)
        /// unchanged.
        /// </summary>
        public void ScaleSroke(double scaleX, double scaleY)
        {
            if (AdornedItem is StrokeCollection)
            {
                Rect destBounds = ((StrokeCollection)AdornedItem).GetBounds();
                Matrix mm = new Matrix();
                mm.ScaleAt(scaleX, scaleY, destBounds.X, destBounds.Y);
                ((StrokeCollection)AdornedItem).Transform(mm, false);
            }
        }

        /// <summary>
        /// Moves the stroke points themselves. The adorner follows only after Arrange() rereads the
        /// bounds.
        /// </summary>
        public void TranslateStroke(double deltaX, double deltaY)
        {
            if (AdornedItem is StrokeCollection)
            {
                Matrix mm = new Matrix();
                mm.Translate(deltaX, deltaY);
                ((StrokeCollection)AdornedItem).Transform(mm, false);
            }
        }

        /// <summary>
        /// For strokes, the adorner takes its translation and size from the strokes' current
        /// bounds. This follows the stroke transforms above and needs the translate at index 2. For
        /// element items, the adorner's size is copied onto the element.
        /// </summary>
        public void Arrange()
        {
            if (AdornedItem is StrokeCollection)
            {
                Rect bound = ((StrokeCollection)AdornedItem).GetBounds();
                TransformGroup tg = this.RenderTransform as TransformGroup;
                TranslateTransform trans = (TranslateTransform)tg.Children[2];
                trans.X = bound.X;
                trans.Y = bound.Y;
                this.Width = bound.Width;
                this.Height = bound.Height;
            }
            else
            {
                FrameworkElement fe = AdornedItem as FrameworkElement;
                fe.Width = this.Width;
                fe.Height = this.Height;
            }
            Arrange(new Rect(0, 0, this.Width, this.Height));
        }


        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            return base.ArrangeOverride(arrangeBounds);
        }

        /// <summary>
        /// This is the union of translation offset and rendered size over the given adorners, with
        /// rotation and scale ignored. An empty list gives Rect.Empty.
        /// </summary>
        public static Rect GetBounds(List<FrameworkElement> adorners)
        {
            Rect result = Rect.Empty;

            foreach (FrameworkElement item in adorners)
            {
                // Every entry must use the TransformGroup layout with a TranslateTransform at
                // index 2. Example: adorners at (10, 10) sized 50 x 50 and at (100, 20) sized 30 x
                // 30 give (10, 10, 120, 50).
                TranslateTransform transformation = ((TransformGroup)item.RenderTransform).Children[2] as TranslateTransform;
                result.Union(new Rect(new Point(transformation.X, transformation.Y), item.RenderSize));
            }

            return result;
        }


    }
}
#pragma warning restore 1591
