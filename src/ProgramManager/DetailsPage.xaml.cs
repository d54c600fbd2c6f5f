/*
 * Shows one installed application's details and offers launch, backup, package and remove actions
 * on an app bar. On navigation, the Index query value selects an item from the shared AppItems
 * list. That item becomes both the binding source and the target of every action. Each action
 * hands the item to a ProgramIO instance, and backup and remove flag the shared lists for reload.
 * Work runs on the UI thread, with the tray indicator shown and the app bar hidden while it runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Navigation;
using System.Threading;

namespace ProgramManager
{
    public partial class DetailsPage : PhoneApplicationPage
    {
        /// <summary>
        /// Set only in OnNavigatedTo; it stays null if the page is reached without an Index query
        /// value, and the handlers pass it on as is.
        /// </summary>
        private AppModel AppItem;
        private ProgramIO ProgramIO;


        ApplicationBarIconButton AppBarIconButton_Launch;//後端操作
        ApplicationBarIconButton AppBarIconButton_Backup;
        ApplicationBarIconButton AppBarIconButton_Pack;
        ApplicationBarIconButton AppBarIconButton_Remove;

        public DetailsPage()
        {
            InitializeComponent();

            this.ProgramIO = new ProgramIO();

            this.TrayIndicator.Text = Resource.PleaseWait;

            ApplicationBar_Initialize();
        }

        // 當導覽到這個頁面時呼叫。
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            string indexStr;

            // Index is a position in App.ViewModel.AppItems, so Index=2 binds the third item;
            // int.Parse throws on non-numeric text and the indexer throws when the position is out
            // of range.
            if (NavigationContext.QueryString.TryGetValue("Index", out indexStr))
            {
                int index = int.Parse(indexStr);
                this.DataContext = App.ViewModel.AppItems[index];
                AppItem = App.ViewModel.AppItems[index];
            }
        }




        /// <summary>
        /// Button labels come from the Resource strings, and the order of the Add calls below is
        /// the buttons' left-to-right order on the bar.
        /// </summary>
        private void ApplicationBar_Initialize()
        {

            this.ApplicationBar = new ApplicationBar();

            AppBarIconButton_Launch = new ApplicationBarIconButton(new Uri("Images/Signs/Launch.png", UriKind.Relative));
            #region AppBarIconButton_Launch Text
            AppBarIconButton_Launch.Text = Resource.Launch;
            #endregion
            AppBarIconButton_Launch.Click += AppBarIconButton_Launch_Click;
            AppBarIconButton_Backup = new ApplicationBarIconButton(new Uri("Images/Signs/Backup.png", UriKind.Relative));
            #region AppBarIconButton_Backup Text
            AppBarIconButton_Backup.Text = Resource.Backup;
            #endregion           
            AppBarIconButton_Backup.Click += AppBarIconButton_Backup_Click;
            AppBarIconButton_Pack = new ApplicationBarIconButton(new Uri("Images/Signs/Pack.png", UriKind.Relative));
            #region AppBarIconButton_Pack Text
            AppBarIconButton_Pack.Text = Resource.Pack;
            #endregion
            AppBarIconButton_Pack.Click += AppBarIconButton_Pack_Click;
            AppBarIconButton_Remove = new ApplicationBarIconButton(new Uri("Images/Signs/Remove.png", UriKind.Relative));
            #region AppBarIconButton_Remove Text
            AppBarIconButton_Remove.Text = Resource.Remove;
            #endregion
            AppBarIconButton_Remove.Click += AppBarIconButton_Remove_Click;
            this.ApplicationBar.Buttons.Add(AppBarIconButton_Launch);
            this.ApplicationBar.Buttons.Add(AppBarIconButton_Backup);
            this.ApplicationBar.Buttons.Add(AppBarIconButton_Pack);
            this.ApplicationBar.Buttons.Add(AppBarIconButton_Remove);
        }
        /// <summary>
        /// Hiding the app bar while busy removes the action buttons, so no other action can start
        /// until ProgramWait(false) is called.
        /// </summary>
        private void ProgramWait(bool IsWait)
        {
            this.TrayIndicator.IsVisible = IsWait;
            this.TrayIndicator.IsIndeterminate = IsWait;
            this.ApplicationBar.IsVisible = !IsWait;
        }


        private void AppBarIconButton_Launch_Click(object sender, EventArgs e)
        {
            #region Launch
            this.ProgramIO.Launch(AppItem);
            #endregion
        }
        private void AppBarIconButton_Backup_Click(object sender, EventArgs e)
        {
            // Idle detection is off during the backup so the screen lock cannot interrupt it, and
            // it is restored afterwards; nothing here catches an exception from Backup, so the
            // restore and ProgramWait(false) run only if it returns.
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            ProgramWait(true);
            // A true result flags the backup list for rebuilding; a false result only shows a
            // message and leaves the list flag as it was.
            if (this.ProgramIO.Backup(AppItem))
            {
                //刷新備份頁面
                App.ViewModel.DataItemsReload = true;
            }                
            else
                MessageBox.Show("Backup Failed!");
            ProgramWait(false);
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;
        }

        private void AppBarIconButton_Pack_Click(object sender, EventArgs e)
        {
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            ProgramWait(true);
            // Packaging changes neither shared list, so no reload flag is set here.
            if(!this.ProgramIO.Package(AppItem))
                MessageBox.Show("Pack App Failed!");
            ProgramWait(false);
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;
        }

        private void AppBarIconButton_Remove_Click(object sender, EventArgs e)
        {
            #region Removing App
            ProgramWait(true);
            #endregion
            this.ProgramIO.Remove(AppItem);
            // A fixed 1.5 second pause on the UI thread before flagging the app list; the result
            // of Remove is not checked, so the list is flagged for reload either way.
            Thread.Sleep(1500);
            App.ViewModel.AppItemsReload = true;
            #region Removing App Finish
            ProgramWait(false);

            // Returns to the previous page with AppItemsReload already set.
            this.NavigationService.GoBack();
            #endregion

        }               
    }
}
