/*
 * Shows a clock that refreshes its digit text blocks through a TimerClass callback and colors them
 * from the selected color of the App's shared view model. It can rotate the whole layout between
 * portrait and landscape, either when AccelerometerControl raises OnTurnDisplay or when the toggle
 * button is pressed. Both paths go through RotationAnimation, which animates the angle, heights
 * and opacities in a single storyboard. The bindings, the timer, the accelerometer control and the
 * application bar are set up once, in the first Loaded event. The application bar stays hidden
 * until _btnAppBar is pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Windows.Data;
using CityClock.Converter;
using System.Windows.Resources;
using System.Linq;
using System.Collections.Generic;
using CityClock.Timer;
using Microsoft.Devices.Sensors;
using CityClock.UserControls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Info;
using MVVMTestApp.ViewModelNamespace;
using Accelerometer = Microsoft.Devices.Sensors.Accelerometer;
using AccelerometerReadingEventArgs = Microsoft.Devices.Sensors.AccelerometerReadingEventArgs;

namespace CityClock
{
    public partial class MainPage : PhoneApplicationPage
    {
        //public for testing purposes
        public MVVMTestApp.ViewModelNamespace.ViewModel ViewModel = new MVVMTestApp.ViewModelNamespace.ViewModel();
        /// <summary>
        /// Filled only when the settings button is pressed; it then holds the root frame that App
        /// made the RootVisual.
        /// </summary>
        public PhoneApplicationFrame MainRoot;
        /// <summary>
        /// Cached in the constructor; every binding in OnMainPageLoaded reads from this App's
        /// ViewModel, not from the page's own ViewModel field.
        /// </summary>
        App _app;

        /// <summary>
        /// Both color bindings point at SelectedColor of the current data item and differ only in
        /// their converter; the second gives the lighter brush used on date, hours, minutes and
        /// separator.
        /// </summary>
        Binding _colorBinding;
        Binding _colorBindingLight;
        AccelerometerControl _AccelerometerControl;
        /// <summary>
        /// These animations are created anew on each RotationAnimation call, so no state carries
        /// over between rotations.
        /// </summary>
        DoubleAnimation _aniRotation, _aniHeight, _aniHeight2, _aniOpacity;
        DoubleAnimation _aniOpacity2 = new DoubleAnimation();
        DoubleAnimation _aniOpacity3 = new DoubleAnimation();
        /// <summary>
        /// Set as LayoutRoot's RenderTransform; its current Angle is the start point of every
        /// rotation.
        /// </summary>
        RotateTransform _rotationTransform;
        Storyboard _SbRotation;
        /// <summary>
        /// _parameter is sent to the About page as a query value.
        /// </summary>
        string _direction, _parameter = "城市时钟";
        

        public MainPage()
        {
            this.InitializeComponent();
            // If Application.Current is not an App this is null, and OnMainPageLoaded then throws
            // on the first binding.
            _app = Application.Current as App;            
            Loaded += OnMainPageLoaded;
        }

        void OnMainPageLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded comes again each time Back returns to the page; the page is set up once.
            Loaded -= OnMainPageLoaded;
            // Builds the bar hidden, so nothing shows until _btnAppBar is pressed.
            InitApplicationBar();

            //Binds the background brush of the middle grid to the view model
            Binding bindingBackgroundBrush = new Binding();
            bindingBackgroundBrush.Path = new PropertyPath("BackgroundBrush");
            bindingBackgroundBrush.Source = _app.ViewModel;
            bindingBackgroundBrush.Mode = BindingMode.OneWay;
            // OneWay: the grid takes BackgroundBrush from the view model and never writes a value
            // back.
            _GridMiddle.SetBinding(Grid.BackgroundProperty, bindingBackgroundBrush);

            //Binding the visibility of the raster image to the app theme via a converter
            Binding bindingVisibility = new Binding();
            bindingVisibility.Path = new PropertyPath("AppTheme");
            bindingVisibility.Source = _app.ViewModel;
            bindingVisibility.Mode = BindingMode.OneWay;
            // The converter's result is applied to the raster image's Visibility, so the image
            // shows or hides with the AppTheme value.
            bindingVisibility.Converter = new MyEnumToStringConverter();

            _imgRaster.SetBinding(Control.VisibilityProperty, bindingVisibility);


            //This statement point out to the selecetd Color-Property. is bound with an Converter which is changing the safed color-ints into Brushes which are accepted from TextBlocks
            _colorBinding = new Binding();
            _colorBinding.Path = new PropertyPath("SelectedColor");
            // The source is the CurrDataItem object present at load time; if the view model later
            // puts another object there, these bindings keep reading the old one.
            _colorBinding.Source = _app.ViewModel.CurrDataItem;
            _colorBinding.Mode = System.Windows.Data.BindingMode.OneWay;
            _colorBinding.Converter = new IntToSolidColorBrushConverter();
            
            Binding colorBinding2 = new Binding();
            colorBinding2.Path = new PropertyPath("SelectedColor");
            colorBinding2.Source = _app.ViewModel.CurrDataItem;

            // No converter is set, so the raw SelectedColor value is shown as text.
            // SetTimeTextfields then assigns TFtest.Text directly, which replaces this binding
            // with a local value from its first call.
            TFtest.SetBinding(TextBlock.TextProperty, colorBinding2); 

            _colorBindingLight = new Binding();
            _colorBindingLight.Path = new PropertyPath("SelectedColor");
            _colorBindingLight.Source = _app.ViewModel.CurrDataItem;
            _colorBindingLight.Mode = System.Windows.Data.BindingMode.OneWay;
            _colorBindingLight.Converter = new IntToSolidColorBrushConverterLight();

            //Sets Foreground-Brush with values from the datamodells-collection with the selected color. Animations take place in xaml
            TFSecLeft.SetBinding(TextBlock.ForegroundProperty, _colorBinding);
            TFSecRight.SetBinding(TextBlock.ForegroundProperty, _colorBinding);
            TFHours.SetBinding(TextBlock.ForegroundProperty, _colorBinding);
            TFMinutes.SetBinding(TextBlock.ForegroundProperty, _colorBinding);
            _TFSeparator.SetBinding(TextBlock.ForegroundProperty, _colorBinding);
            TFTimeRotate.SetBinding(TextBlock.ForegroundProperty, _colorBinding);
            // TFMinutes, TFHours and _TFSeparator are bound a second time below. Each SetBinding
            // replaces the earlier one on the same property, so these three end up with the light
            // brush.
            TFDate.SetBinding(TextBlock.ForegroundProperty, _colorBindingLight);
            TFMinutes.SetBinding(TextBlock.ForegroundProperty, _colorBindingLight);
            TFHours.SetBinding(TextBlock.ForegroundProperty, _colorBindingLight);
            _TFSeparator.SetBinding(TextBlock.ForegroundProperty, _colorBindingLight);

            // Register for Accelerometer
            _AccelerometerControl = new AccelerometerControl();
            // The control is placed over GridPlace; turning off hit testing lets touches reach the
            // elements beneath it.
            _AccelerometerControl.IsHitTestVisible = false;

            // The control has to be in the visual tree before SetTimeTextfields runs, because that
            // method reads its XPos and ZPos.
            GridPlace.Children.Add(_AccelerometerControl);

            // Timer Initialisation and be fired every second
            TimerClass timerClass = new TimerClass(1, OnCallTimer);
            // First call
            SetTimeTextfields();

            // Angles Transformation
            _rotationTransform = new RotateTransform();
            // Rotating whole page
            LayoutRoot.RenderTransform = _rotationTransform;

            // Event handling
            _AccelerometerControl.OnTurnDisplay += OnTurnDisplay;
            // The page-level button only shows the bar; the bar's own minimize button hides it
            // again.
            _btnAppBar.Click += OnShowAppBar;
            _btnTurn.Click += OnBtnRotateView;
        }

        
        void OnShowAppBar(object sender, RoutedEventArgs e)
        {
            ApplicationBar.IsVisible = true;
        }

        void OnHideAppBar(object send, EventArgs e)
        {
            ApplicationBar.IsVisible = false;
        }

        void OnApplicationBarStateChanged(object sender, ApplicationBarStateChangedEventArgs e)
        {
        }

        void OnShowAbout(object send, EventArgs e)
        {
            // The About page gets _parameter under the query key stringFromPage1.
            this.NavigationService.Navigate(new Uri("/Views/About.xaml?stringFromPage1=" + _parameter, UriKind.RelativeOrAbsolute));                 
        }

        void OnShowSettings(object send, EventArgs e)
        {
            
            // The cast gives the PhoneApplicationFrame that App.CompleteInitializePhoneApplication
            // made the RootVisual, so this navigates in the same frame as the page's
            // NavigationService.
            MainRoot = Application.Current.RootVisual as PhoneApplicationFrame;
            MainRoot.Navigate(new Uri("/Views/Settings.xaml", UriKind.Relative));
                    
        }


        /// <summary>
        /// Runs on each TimerClass tick and redraws all time fields.
        /// </summary>
        void OnCallTimer(object sender, EventArgs e)
        {
            SetTimeTextfields();
        }

        void OnTurnDisplay(string direction)
        {
            // Any value other than these two strings is ignored, and the layout stays as it is.
            switch (direction)
            {
                //RotationAnimation(float angleStart, float angleEnd, double height, int opacity, double middleHeight)
                case "Landscape":                
                    // Landscape turns to 90°, shrinks the content to 500 and the middle grid to
                    // 440, and fades the rotated time in (opacity 1). Portrait reverses this to
                    // 0°, 788, 630 and opacity 0.
                    RotationAnimation(0, 90, 500, 1, 440);
                    break;
                case "Portrait":
                    RotationAnimation(90, 0, 788, 0, 630);
                    break;
                    
            }
        }

        void OnBtnRotateView(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable; a null (indeterminate) state does not equal true and so takes
            // the portrait branch.
            bool? isDisplayTurned = _btnTurn.IsChecked;
            if (isDisplayTurned ==true)
            {
                RotationAnimation(0, 90, 500, 1, 440);
            }
            else
            {
                RotationAnimation(90, 0, 788, 0, 630);
            }
        }

        void OnSbRotationCompleted(object send, EventArgs e)
        {
            
        }

        void SetTimeTextfields()
        {
            
            DateTime dt = System.DateTime.Now;
            // Format specifiers: ss and mm give two-digit seconds and minutes, HH a 24-hour hour,
            // t the short time and D the long date, both in the current culture.
            String dtseconds = String.Format("{0:ss}", dt);
            String dtminus = String.Format("{0:mm}",dt);
            String dtshort = String.Format("{0:t}", dt);
            String dthours = String.Format("{0:HH}", dt );
            String dtlong = String.Format("{0:D}", dt );
            
                  
            TFHours.Text = dthours;
            TFMinutes.Text = dtminus;
            // The two seconds digits go to separate text blocks: for "07", Remove(1) keeps "0" on
            // the left and Remove(0, 1) keeps "7" on the right.
            TFSecLeft.Text = dtseconds.Remove(1);
            TFSecRight.Text = dtseconds.Remove(0, 1);
            TFDate.Text = dtlong;
            TFTimeRotate.Text = dtshort;
            // The accelerometer's X and Z values are shown rounded to one decimal place.
            TFtest.Text = Math.Round(_AccelerometerControl.XPos,1).ToString();
            TFtest_2.Text = Math.Round(_AccelerometerControl.ZPos,1).ToString();
                        
        }

        private void InitApplicationBar()
        {
            // Init Application Bar
            this.ApplicationBar = new ApplicationBar();
            ApplicationBar.IsMenuEnabled = false;
            ApplicationBar.IsVisible = false;
            ApplicationBar.Opacity = 1.0;

            // Create a new button and set the text value to the localized string from AppResources.
            ApplicationBarIconButton appBarInfo = new ApplicationBarIconButton(new Uri("Resources/icon/i.png", UriKind.Relative));
            appBarInfo.Text = CityClock.Properties.AppResources.String_Icon_1;
            appBarInfo.Click += OnShowAbout;

            ApplicationBarIconButton appBarSettings = new ApplicationBarIconButton(new Uri("Resources//icon/settings.png", UriKind.Relative));
            appBarSettings.Text = CityClock.Properties.AppResources.String_Icon_2;
            appBarSettings.Click += OnShowSettings;

            ApplicationBarIconButton appBarHide = new ApplicationBarIconButton(new Uri("Resources//icon/min.png", UriKind.Relative));
            appBarHide.Text = CityClock.Properties.AppResources.String_Icon_3;
            appBarHide.Click += OnHideAppBar;

            // Buttons show in the order they are added: info, settings, hide.
            ApplicationBar.Buttons.Add(appBarInfo);
            ApplicationBar.Buttons.Add(appBarSettings);
            ApplicationBar.Buttons.Add(appBarHide);

            ApplicationBar.StateChanged += OnApplicationBarStateChanged;
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("OnNavigatedFrom in 1\n");

            base.OnNavigatedFrom(e);
            
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            
            base.OnNavigatedTo(e);
            
            // When the app was dormant, the ViewModel still exists and just needs to be retrieved from state.
            // Otherwise the data models are loaded again.

            if (!StateUtilities.IsLaunching &&
                this.State.ContainsKey("Accomplishments"))
            {
                // Taken only when App.Application_Activated has set IsLaunching to false and the
                // page state holds this key. Otherwise the page's own ViewModel reloads its data
                // models; the bindings do not use it, since they read _app.ViewModel, which the
                // App constructor already loaded.
                this.ViewModel = (MVVMTestApp.ViewModelNamespace.ViewModel)this.State["Accomplishments"];
            }
            else
            {
                ViewModel.GetDataModels();
            }
                        
        }
        
        /// <summary>
        /// The _angleStart argument is replaced by the transform's current angle, so a rotation
        /// that is interrupted carries on from where it is. For example, pressing the toggle at 45°
        /// animates from 45 to 0, not from 90. The height and opacity animations have no From, so
        /// they also start from the current values. All last 500 ms.
        /// </summary>
        public void RotationAnimation(double _angleStart, double _angleEnd, double _height, double _opacity, double _middleHeight)
        {
            _SbRotation = new Storyboard();
            _angleStart = _rotationTransform.Angle;
            _aniRotation = new DoubleAnimation();
            _aniRotation.Duration = new TimeSpan(0,0,0,0,500);
            _aniRotation.From = _angleStart;
            _aniRotation.To = _angleEnd;
            _aniHeight = new DoubleAnimation();
            _aniHeight.Duration = new TimeSpan(0,0,0,0,500);
            _aniHeight.To = _height;
            _aniHeight2 = new DoubleAnimation();
            _aniHeight2.Duration = new TimeSpan(0, 0, 0, 0, 500);
            _aniHeight2.To = _middleHeight;
            _aniOpacity = new DoubleAnimation();
            _aniOpacity.Duration = new TimeSpan(0,0,0,0,500);
            _aniOpacity.To = _opacity;
            _aniOpacity2 = new DoubleAnimation();
            _aniOpacity2.Duration = new TimeSpan(0, 0, 0, 0, 500);
            // Math.Abs(_opacity - 1) gives the opposite value (1 gives 0, 0 gives 1), so the
            // separator and the background image fade against the rotated time.
            _aniOpacity2.To = Math.Abs(_opacity - 1);
            _aniOpacity3 = new DoubleAnimation();
            _aniOpacity3.Duration = new TimeSpan(0, 0, 0, 0, 500);
            _aniOpacity3.To = Math.Abs(_opacity - 1);
                        
            // One SineEase is shared by the rotation and the two height animations; the opacity
            // animations have no easing and run linearly.
            SineEase _aniEasing = new SineEase();
            _aniEasing.EasingMode = EasingMode.EaseOut;
            _aniRotation.EasingFunction = _aniEasing;
            _aniHeight.EasingFunction = _aniEasing;
            _aniHeight2.EasingFunction = _aniEasing;

            // Each animation has its own target and property: the rotation drives the transform's
            // Angle, the heights drive _GridContent and _GridMiddle, and the opacities drive
            // _TimeRotate, _TFSeparator and _imgBG.
            Storyboard.SetTarget(_aniRotation, _rotationTransform);
            Storyboard.SetTarget(_aniOpacity3, _imgBG);
            Storyboard.SetTarget(_aniHeight, _GridContent);
            Storyboard.SetTarget(_aniHeight2, _GridMiddle);
            Storyboard.SetTarget(_aniOpacity, _TimeRotate);
            Storyboard.SetTarget(_aniOpacity2, _TFSeparator);

            Storyboard.SetTargetProperty(_aniRotation, new PropertyPath("Angle"));
            Storyboard.SetTargetProperty(_aniHeight, new PropertyPath("Height"));
            Storyboard.SetTargetProperty(_aniHeight2, new PropertyPath("Height"));
            Storyboard.SetTargetProperty(_aniOpacity, new PropertyPath("Opacity"));
            Storyboard.SetTargetProperty(_aniOpacity2, new PropertyPath("Opacity"));
            Storyboard.SetTargetProperty(_aniOpacity3, new PropertyPath("Opacity"));
                      

            _SbRotation.Children.Add(_aniRotation);
            _SbRotation.Children.Add(_aniHeight);
            _SbRotation.Children.Add(_aniHeight2);
            _SbRotation.Children.Add(_aniOpacity);
            _SbRotation.Children.Add(_aniOpacity2);
            _SbRotation.Children.Add(_aniOpacity3);
            // The storyboard finishes later, so the Completed handler attached after Begin still
            // runs for this run.
            _SbRotation.Begin();
            _SbRotation.Completed += OnSbRotationCompleted;
            
        }

        void GetCollection()
        {
           


        }
    }
}
