using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace _16Puzzle
{
    public partial class NewPlayer : PhoneApplicationPage
    {
        //the app instance
        App MyApp = Application.Current as App;

        public NewPlayer()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Clears FirstTime so the main page does not send the user back here again.
            MyApp.FirstTime = false;
            base.OnNavigatedTo(e);
        }

        private void OK_click(object sender, EventArgs e)
        {
            // An empty name is refused, and so is a name that is taken (below).
            if (tbPlayerName.Text == "")
            {
                MessageBox.Show("Please enter a playername.");
                return;
            }
            Player newPlayer = new Player()
                {
                    PlayerName = tbPlayerName.Text,
                    GamesPlayed =  0,
                    HighScore = 0,
                };
                // first check if database exists, if it doesn't, create it
                if (!MyApp.db.DatabaseExists())
                {
                    // The database is created on the first player, which is why Cancel refuses
                    // while it does not exist.
                    MyApp.db.CreateDatabase();
                }
                // PlayerName is the key, so a name that is taken is refused before the insert.
                if (MyApp.db.Players.Any(p => p.PlayerName == newPlayer.PlayerName))
                {
                    MessageBox.Show("This player already exists. Please enter another playername.");
                    return;
                }
                // insert and submit data using the data context
                MyApp.db.Players.InsertOnSubmit(newPlayer);
                MyApp.db.SubmitChanges();
                // set the app variables
                MyApp.CurrentPlayer = tbPlayerName.Text;
                // NewPlayer makes the game board drop this page from the back stack and open the
                // chooser straight away.
                MyApp.NewPlayer = true;
                MyApp.GetPicture = true;
                //navigate to the game board
                NavigationService.Navigate(new Uri("/GameBoard.xaml", UriKind.Relative));
 }

        /// <summary>
        /// With no database there is no player to go back to, so the user must create one.
        /// </summary>
        private void Cancel_click(object sender, EventArgs e)
        {
            if (!MyApp.db.DatabaseExists())
                MessageBox.Show("You must enter the name of a first player !");
            else
                NavigationService.GoBack();
        }
    }
}
