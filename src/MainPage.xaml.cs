/*
 * Start page that lists saved players from the app database and links to the new-player, about,
 * settings and game pages. The constructor records whether a database exists, and when none does,
 * arriving here forwards to the new-player page. Tapping a player stores the name and the need for
 * a picture on the app object, then opens the game board.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Data.Linq;

namespace _16Puzzle
{
    public partial class MainPage : PhoneApplicationPage
    {
        App MyApp = Application.Current as App;

        // Constructor
        public MainPage()
        {
            InitializeComponent();
            // True only when no database exists, meaning no player has been saved yet.
            MyApp.FirstTime = !MyApp.db.DatabaseExists();
        }

        // About 
        private void About_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/about.xaml", UriKind.Relative));
        }

        // New player
        private void New_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/NewPlayer.xaml", UriKind.Relative));
        }

        // Page loaded. Binds the player list
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Without a database there is no player table to query, so the list is left empty.
            if (MyApp.db.DatabaseExists())
            {
                // bind the list to a table from the database
                Table<Player> PlayerList = MyApp.db.Players;
                IQueryable<Player> PlayerListQuery =
                from r in PlayerList
                select r;
                // The query is bound without being run; the list box enumerates it to show every
                // player row.
                this.lbPlayers.ItemsSource = PlayerListQuery;
            }
        }

        // navigated to this page
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (MyApp.FirstTime)
            {
                // Forwards only while there is still no database to list players from.
                if (!MyApp.db.DatabaseExists())
                {
                    NavigationService.Navigate(new Uri("/NewPlayer.xaml", UriKind.Relative));
                }
            }
            base.OnNavigatedTo(e);
        }

        // Tap a player to play
        private void lbPlayers_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (lbPlayers.SelectedItem != null)
            {
                MyApp.CurrentPlayer = (lbPlayers.SelectedItem as Player).PlayerName;
                // Makes the game board require a picture before play; for an existing player the
                // board asks the user to pick one from the menu.
                MyApp.GetPicture = true;
                NavigationService.Navigate(new Uri("/GameBoard.xaml", UriKind.Relative));
            }
        }

        // Settings
        private void Settings_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/SettingsPage.xaml", UriKind.Relative));
        }
    }
}
