/*
 * Start page: lists the installed applications and the backups of the shared view model, and
 * opens an application's details when it is tapped. Each list is rebuilt on navigation while its
 * Reload flag is set, so a backup or removal on DetailsPage shows on the way back.
 */
using System;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace ProgramManager
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();

            this.DataContext = App.ViewModel;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (App.ViewModel.AppItemsReload)
            {
                App.ViewModel.LoadAppItems();
                App.ViewModel.AppItemsReload = false;
            }
            if (App.ViewModel.DataItemsReload)
            {
                App.ViewModel.LoadDataItems();
                App.ViewModel.DataItemsReload = false;
            }
        }

        // Index is the tapped item's position in AppItems, which DetailsPage reads back; the
        // selection is then cleared, so the same item can be tapped again.
        private void AppList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.AppList.SelectedIndex == -1)
                return;
            this.NavigationService.Navigate(new Uri("/DetailsPage.xaml?Index=" + this.AppList.SelectedIndex, UriKind.Relative));
            this.AppList.SelectedIndex = -1;
        }
    }
}
