/*
 * Code-behind for a settings page where a color is chosen from the view model's default color
 * list. The constructor binds the count text box and the color list box two-way to SelectedColor
 * on the current data item, so either control edits the same value. The model is saved when the
 * save button is clicked and again on every navigation away from the page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;
using CityClock.ViewModels;
using System.Diagnostics;
using CityClock.Views;
using System.Windows.Data;

namespace CityClock.Views
{
    /// <summary>
    /// Settings page
    /// </summary>
    public partial class Settings : PhoneApplicationPage
    {
        /// <summary>
        /// Cached in the constructor so the save handlers can reach the shared view model.
        /// </summary>
        private App app;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public Settings()
        {
            InitializeComponent();

            app = Application.Current as App;

            _btnSave.Click += OnBtnSaveClick;
            this.DataContext = app.ViewModel.ColorListDefault;
            // Index 0 is only a starting value, because the binding set below replaces it with the
            // item's SelectedColor.
            _listBoxColors.SelectedIndex = 0;

            Binding binding = new Binding();
            binding.Path = new PropertyPath("SelectedColor");
            binding.Source = app.ViewModel.CurrDataItem;
            binding.Mode = BindingMode.TwoWay;
            _tbCount.SetBinding(TextBox.TextProperty, binding);
            // One Binding object serves both controls, and each SetBinding call creates its own
            // expression against that source.
            _listBoxColors.SetBinding(ListBox.SelectedIndexProperty, binding);

        }

        /// <summary>
        /// Save button is clicked, save the settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBtnSaveClick(object sender, RoutedEventArgs e)
        {
            app.ViewModel.SaveDataModel();
        }

        /// <summary>
        /// Leaving the page, save the settings
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {

            Debug.WriteLine("OnNavigatedFrom in 1\n");
            base.OnNavigatedFrom(e);
            // Saving here keeps a color choice even when the user leaves without pressing save.
            app.ViewModel.SaveDataModel();
        }

        /// <summary>
        /// Entering the page
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {

            Debug.WriteLine("OnNavigatedTo in 1\n");
            base.OnNavigatedTo(e);
        }
    }
}
