using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace CityClock.Views
{
    /// <summary>
    /// About page
    /// </summary>
    public partial class About : PhoneApplicationPage
    {
        public About()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Entering the page, show the text the main page passed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            TFParameter.Text = NavigationContext.QueryString["stringFromPage1"];
        }
    }
}
