using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using System.Windows.Media.Imaging;

namespace _16Puzzle
{
    public partial class GameBoard : PhoneApplicationPage
    {
        public GameBoard()
        {
            InitializeComponent();
            // Create a random id for this instance of GameBoard
            Random rnd1 = new Random();
            // Seven-digit id in the range 1,000,000 to 9,999,999.
            InstanceID = rnd1.Next(1000000, 10000000);
            //create a photo chooser
            photoChooser = new PhotoChooserTask();
            //Add the handler
            photoChooser.Completed +=new EventHandler<PhotoResult>(OnPhotoChooserCompleted);
        }

        // Random id of this instance
        private int InstanceID;

        //these are to make sure that only either is moving, not both
        private bool IsRowMoving = false;
        /// <summary>
        /// Only one of these two flags is set during a drag, so a gesture moves a row or a column,
        /// never both. They are cleared on release.
        /// </summary>
        private bool IsColMoving = false;
        
        // If moving a row, this is the row number. If moving a col, this is the col number
        private int rcMoving;



        // keeps track of the shufffles for the app
        private int Shuffles
        {
            // The counts are kept on the App so they survive leaving and returning to this page;
            // the setters also update the text shown.
            get { return MyApp.Shuffles; }
            set
            {
                tbShuffles.Text = value.ToString();
                MyApp.Shuffles = value;
            }
        }

        // keeps track of the moves for the app
        private int Moves
        {
            get { return MyApp.Moves; }
            set
            {
                tbMoves.Text = value.ToString();
                MyApp.Moves = value;
            }
        }

        //the app instance
        App MyApp = Application.Current as App;

        //the photo chooser
        PhotoChooserTask photoChooser = new PhotoChooserTask();
        // background of tile
        Color DefaultColor = Color.FromArgb(255, 255, 255, 162);
        // number of random shuffles when game starts
        int RandomShuffles = 5;

        // Lets the user choose or take a picture.
        // The tiles are created when the chooser has completed.
        private void GetPicture()
        {
            // Asks for a 432 x 432 picture (4 * 108), so the 16 slices cover it exactly.
            photoChooser.PixelHeight = Tile.Dimension * App.MaxRow;
            photoChooser.PixelWidth = Tile.Dimension * App.MaxCol;
            photoChooser.ShowCamera = true;
            photoChooser.Show();
        }

        // When the Photochooser is finished
        private  void OnPhotoChooserCompleted(Object sender, PhotoResult args)
        {
            // make sure it ended ok
            if (args.Error != null || args.ChosenPhoto == null)
            {
                // A cancelled or failed choice leaves the current tiles and GetPicture as they
                // were.
                return;
            }
            int MyTag = 0;
            // create the image
            BitmapImage pic = new BitmapImage();
            pic.SetSource(args.ChosenPhoto);
            Image img = new Image();
            img.Source = pic;
            img.Stretch = Stretch.None;

            // Remove earlier tiles
            if (MyApp.Tiles != null)
            {
                // Old tiles must leave the canvas before the array is replaced, or they would stay
                // visible without any handler state.
                for (int tr = MyApp.Tiles.GetLowerBound(0); tr <= MyApp.Tiles.GetUpperBound(0); tr++)
                {
                    for (int tc = MyApp.Tiles.GetLowerBound(1); tc <= MyApp.Tiles.GetUpperBound(1); tc++)
                    {
                            cvMain.Children.Remove(MyApp.Tiles[tr, tc]);
                    }
                }
            }
            // Sized MaxCol+1 by MaxRow+1 because indices are 1-based; index 0 is never used.
            // Indexed [col, row].
            MyApp.Tiles = new Tile[App.MaxCol + 1, App.MaxRow + 1];

            // Create the 4*4 tiles
            for (int r = 1; r <= App.MaxRow; r++)
            {
                for (int c = 1; c <= App.MaxCol; c++)
                {
                    // get the correct part of the image
                   MyTag = (r - 1) * App.MaxCol + c;

                    WriteableBitmap wb = new WriteableBitmap(Tile.Dimension, Tile.Dimension);
                    var trans = new TranslateTransform();
                    // Shifts the picture so the slice for this row and column lands on the bitmap
                    // origin: row 2, col 3 gives Y = -108, X = -216.
                    trans.Y = -(r-1)* Tile.Dimension;
                    trans.X = -(c-1) * Tile.Dimension;
                    // render the image
                    wb.Render(img, trans);
                    wb.Invalidate();
                    MyApp.Tiles[c, r] = new Tile(wb, c, r, DefaultColor, MyTag);
                    // Add handlers for moving
                    MyApp.Tiles[c, r].ManipulationDelta += Tile_ManipulationDelta;
                    MyApp.Tiles[c, r].ManipulationCompleted += Tile_ManipulationCompleted;
                    cvMain.Children.Add(MyApp.Tiles[c, r]);
                }
            }

            // Cleared before shuffling so the Shuffle menu item is allowed from now on.
            MyApp.GetPicture = false;
            Shuffle();
        }


        // When the page is shown. Sets pagetitle and calls getpicture. 
        // Note beow I do the weird restore moves and shuffles by having to do it twice and once empty
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            WriteDebugAll("OnNavigatedTo - Top");
            PageTitle.Text = "Player : " + MyApp.CurrentPlayer;
            // first time to this page. Remove the page for the new player
            if (MyApp.NewPlayer)
            {
                // Removes the new-player page so Back returns to the player list.
                NavigationService.RemoveBackEntry();
            }
            if (MyApp.GetPicture)
            {
                if (MyApp.NewPlayer)
                {
                    // Only a new player gets the chooser opened for them; a returning player is
                    // asked to use the menu.
                    GetPicture();
                }
                else
                {
                    MessageBox.Show("Please select a picture. Use the menu at the bottom.");

                }
            }
            else
            {
                //these are here to restore the textview with moves and shuffles
                this.Moves = MyApp.Moves;
                // Assigning the App values back through the setters refreshes the text blocks on
                // this new page instance.
                this.Shuffles = MyApp.Shuffles;
            }
            // if new player, set it to false for next time
            if (MyApp.NewPlayer)
            {
                MyApp.NewPlayer = false;
            }
            base.OnNavigatedTo(e);
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // Only the move count is reset; shuffles and tiles stay on the App.
            ResetGame();
            base.OnBackKeyPress(e);
        }

        protected override void OnNavigatingFrom(System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
        }

        // check if the puzzle is solved
        private void CheckPuzzledSolved()
        {
            bool Solved = true;
            // check if all tiles are in the right place by checking the Tag which should be a sequency of numbers depending on order
            for (int r = 1; r <= App.MaxRow; r++)
            {
                for (int c = 1; c <= App.MaxCol; c++)
                {
                    // Any tile whose Tag differs from its home position makes Solved false for
                    // good.
                    Solved = (Convert.ToInt32(MyApp.Tiles[c,r].Tag) == (r - 1) * App.MaxCol + c) ? Solved : false;
                }
            }
            // A game is saved once; releases after it is solved wait for the next shuffle.
            if (Solved && MyApp.IsPlaying)
            {
                MyApp.IsPlaying = false;
                // The score is saved before the message, so it is stored even if the app closes
                // while the box is open.
                SaveHighScore();
                MessageBox.Show("Congratulations. You solved the 16puzzle !");
            }
        }

        // Reset the game
        private void ResetGame()
        {
            this.Moves = 0;
        }


        // save the highscore
        private void SaveHighScore()
        {
            // find the correct player
            var currentplayer = from r in MyApp.db.Players
                                where r.PlayerName == MyApp.CurrentPlayer
                                select r;
            // PlayerName is the key, so this is the one row of the current player.
            foreach (Player currplayer in  currentplayer)
            {
                // set the new score if that is better or null
                currplayer.HighScore = currplayer.HighScore > Moves || (currplayer.HighScore == 0) ? Moves : currplayer.HighScore;
                // set the games played
                currplayer.GamesPlayed = currplayer.GamesPlayed + 1;
                // submit changes to the database
                MyApp.db.SubmitChanges();
            }
        }

        // Placeholder for debug messages
        void WriteDebug(string s, int i)
        {
            // Every case is empty, so these calls have no effect.
            switch (i)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
            }
        }
        void WriteDebugAll(string s)
        {
        }



        ///**************************************************************************
        ///                  handlers
        ///**************************************************************************

        // Creates a new picture
        private void GetPicture_Click(object sender, EventArgs e)
        {
            GetPicture();
        }


        // Creates a new picture
        private void Camera_Click(object sender, EventArgs e)
        {
            GetPicture();
        }


        // Shuffles the 16puzzle
        private void Shuffle_Click(object sender, EventArgs e)
        {
            // make sure the picture is loaded first
            if (MyApp.GetPicture)
            {
                MessageBox.Show("Please select a picture. Use the menu at the bottom.");
            }
            else
            {
                Shuffle();
            }
        }

        // Makes some random moves and thus shuffles the puzzle
        private void Shuffle()
        {
            // Shuffle the tiles
            Shuffles = 0;
            // A new game starts with no moves.
            ResetGame();
            MyApp.IsPlaying = true;
            Random rnd = new Random();
            // Seeded from the first, not both from the same clock tick.
            Random rnd2 = new Random(rnd.Next());
            // Each pass moves one random row and one random column, so the count rises by 2. The
            // number of passes comes from the app settings.
            for (int i = 1; i <= MyApp.Settings.Shuffles; i++)
            {
                rcMoving = rnd2.Next(1, App.MaxRow + 1);
                // rcMoving must be set before each call because the move methods read it to choose
                // the row or column.
                MoveRowByColNumber(rnd.Next(1, App.MaxCol + 1));
                rcMoving = rnd.Next(1, App.MaxCol + 1);
                MoveColByRowNumber(rnd2.Next(1, App.MaxRow + 1));
                Shuffles = Shuffles + 2;
            }
        }


        // To move the tiles
        // Move a tile if dragged
        private void Tile_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            // ManipulationDelta fires many times during a drag; each call moves the row or column
            // by the latest step.
            if (sender.GetType() == typeof(Tile))
            {
                Point pt = e.DeltaManipulation.Translation;
                // If abs of change in X is greater than abs of change in Y, we are moving right or left
                if (Math.Abs(pt.X) > Math.Abs(e.DeltaManipulation.Translation.Y))
                {
                    if (!IsColMoving)
                    {
                        IsRowMoving = true;
                        // The row is taken from the touched tile once per step; the flags keep the
                        // direction fixed until release.
                        rcMoving = (sender as Tile).Row;
                        MoveRow(rcMoving, e.DeltaManipulation.Translation.X);
                    }
                }
                // If abs of change in X is less than abs of change in Y, we are moving up or down
                else
                {
                    if (!IsRowMoving)
                    {
                        IsColMoving = true;
                        rcMoving = (sender as Tile).Col;
                        MoveCol(rcMoving, e.DeltaManipulation.Translation.Y);
                    }
                }
            }
        }

        // when the tile is released
        private void Tile_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // Find out where to move it
            if (IsRowMoving)
            {
                // The first column slot is read before snapping; its rounded left edge gives the
                // new starting column. Left 250 gives round(250/112)=2, so pos 3.
                double x = Canvas.GetLeft(MyApp.Tiles[1, rcMoving]);
                int pos = Convert.ToInt16(Math.Round(x / Tile.ColWidth, 0)) + 1;
                MoveRowByColNumber(pos);
            }
            if (IsColMoving)
            {
                double y = Canvas.GetTop(MyApp.Tiles[rcMoving, 1]);
                int pos = Convert.ToInt16(Math.Round(y / Tile.RowHeight, 0)) + 1;
                MoveColByRowNumber(pos);
            }
            IsRowMoving =  IsColMoving = false;
            // A move counts on every release, even one that snaps back to where it was.
            Moves = Moves +1;
            CheckPuzzledSolved();
        }

        // move  row or column, used when moving with finger
        // Move a row
        private void MoveRow(int r, double d)
        {
            for (int c = 1; c <= App.MaxCol; c++)
            {
                // Moves tiles live with the finger; Row and Col stay unchanged until release.
                Canvas.SetLeft(MyApp.Tiles[c, r], Canvas.GetLeft(MyApp.Tiles[c, r]) + d);
            }
        }

        // Move a row and change each col according to new pos
        // using a int variable / workaround to fix marshalling exception
        private void MoveRowByColNumber(int NewCol)
        {
            // The tiles of row rcMoving are placed left to right from NewCol, wrapping past the
            // edges. NewCol 3 puts them at 3, 4, 1, 2; NewCol 0 puts them at 4, 1, 2, 3.
            for (int c = 1; c <= App.MaxCol; c++)
            {
                // workaround for going outside canvas
                if (NewCol > App.MaxCol)
                {
                    MyApp.Tiles[c, rcMoving].Col = NewCol - App.MaxCol;
                }
                else if (NewCol <= 0)
                {
                    MyApp.Tiles[c, rcMoving].Col = NewCol + App.MaxCol;
                }
                else
                {
                    MyApp.Tiles[c, rcMoving].Col = NewCol;
                }
                NewCol = NewCol + 1;
            }
            // Tiles must be re-indexed by their new Col and Row, or later moves and the solved
            // check would use stale slots.
            SynchArray();
        }

        // Move a col
        private void MoveCol(int c, double d)
        {
            for (int r = 1; r <= App.MaxRow; r++)
            {
                Canvas.SetTop(MyApp.Tiles[c, r], Canvas.GetTop(MyApp.Tiles[c, r]) + d);
            }
        }

        // Move a col and change each row according to new pos
        // using a int variable / workaround to fix marshalling exception
        private void MoveColByRowNumber(int NewRow)
        {
            // The same wrap as for rows: NewRow 3 puts column rcMoving at rows 3, 4, 1, 2.
            for (int r = 1; r <= App.MaxRow; r++)
            {
                // workaround for going outside canvas
                if (NewRow > App.MaxRow)
                {
                    MyApp.Tiles[rcMoving, r].Row = NewRow - App.MaxRow;
                }
                else if (NewRow <= 0)
                {
                    MyApp.Tiles[rcMoving, r].Row = NewRow + App.MaxRow;
                }
                else
                {
                    MyApp.Tiles[rcMoving, r].Row = NewRow;
                }
                NewRow = NewRow + 1;
            }
            SynchArray();
        }


        // syncs the array 
        private void SynchArray()
        {
            // Rebuilds the array so each tile sits at [Col, Row]. This relies on every tile having
            // a distinct position, which the wrapping moves keep.
            Tile[,] newTiles = new Tile[App.MaxCol + 1, App.MaxRow + 1];
            for (int r = 1; r <= App.MaxRow; r++)
            {
                for (int c = 1; c <= App.MaxCol; c++)
                {
                    newTiles[MyApp.Tiles[c, r].Col, MyApp.Tiles[c, r].Row] = MyApp.Tiles[c, r];
                }
            }
            MyApp.Tiles = newTiles;
        }



    }
}
