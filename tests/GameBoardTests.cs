/*
 * Tests for the puzzle board that drive the app through a Session with scripted commands (typing,
 * menu taps, photo choices, drags) and then check the printed screen text. Session.Board turns a
 * screen into tile descriptions keyed by "left,top". Most tests first create a player named Ann
 * and then choose a picture, which builds the board. WithPicture sets the app's shuffle count
 * before the photo is chosen, so each test can start from a board shuffled a known number of
 * times, or from a solved board when the count is 0.
 */
using System.Linq;
using System.Windows;
using _16Puzzle;
using Xunit;

namespace Tests
{
    public class GameBoardTests
    {
        /// <summary>
        /// The shuffle count is set before the "photo" command because choosing the picture builds
        /// and shuffles the board. SolvingThePuzzle depends on a count of 0, which leaves the board
        /// solved.
        /// </summary>
        private static Session WithPicture(double shuffles)
        {
            Session session = new Session();
            ((App)Application.Current).Settings.Shuffles = shuffles;
            session.Do("type tbPlayerName Ann", "menu ok", "photo " + Session.Picture());
            return session;
        }

        private static void AssertEveryTileShowsItsOwnSlice(string screen)
        {
            // Each of the 16 tiles must show a different slice, and together the slices must cover
            // a 4 x 4 grid cut at 108-pixel steps: 4 x 108 = 432, the picture size the chooser
            // asks for.
            var slices = Session.Board(screen).Values.ToList();
            Assert.Equal(16, slices.Distinct().Count());
            foreach (int y in new[] { 0, 108, 216, 324 })
                foreach (int x in new[] { 0, 108, 216, 324 })
                    Assert.Contains("slice " + x + "," + y + " 108x108 of 16puzzle-picture.jpg", slices);
        }

        [Fact]
        public void ChoosingAPicture_MakesSixteenTiles_AndShufflesBySettings()
        {
            Session session = new Session();
            string screen = session.Do("type tbPlayerName Ann", "menu ok", "photo " + Session.Picture(), "screen");
            AssertEveryTileShowsItsOwnSlice(screen);
            Assert.Contains("text tbShuffles: 10", screen);
            // Opening the camera and then cancelling must leave the tiles exactly as they were.
            Assert.Equal(Session.Board(screen), Session.Board(session.Do("menu camera", "photo cancel", "screen")));
        }

        [Fact]
        public void Shuffle_AsksForAPictureFirst_ThenShufflesAgain()
        {
            Session session = new Session();
            Assert.Contains("MessageBox: Please select a picture. Use the menu at the bottom.",
                session.Do("type tbPlayerName Ann", "menu ok", "photo cancel", "menu shuffle"));
            string screen = session.Do("menu picture", "photo " + Session.Picture(), "menu shuffle", "screen");
            Assert.Contains("text tbShuffles: 10", screen);
            AssertEveryTileShowsItsOwnSlice(screen);
        }

        [Fact]
        public void Drag_MovesARowOrAColumn_SnapsAndWrapsRound_AndCountsMoves()
        {
            Session session = WithPicture(5);
            var before = Session.Board(session.Do("screen"));
            // A drag from (10,10) by 120 across and 5 down is mainly horizontal, so the top row
            // moves. It snaps to one 112-pixel step, and the tile at 336 wraps round to (336 +
            // 112) % 448 = 0.
            string screen = session.Do("drag 10 10 120 5", "screen");
            var row = Session.Board(screen);
            Assert.Contains("text tbMoves: 1", screen);
            foreach (int left in new[] { 0, 112, 224, 336 })
                Assert.Equal(before[left + ",0"], row[(left + 112) % 448 + ",0"]);
            // Tiles outside the dragged row stay where they were.
            Assert.Equal(before["0,112"], row["0,112"]);
            // Dragging 120 upward moves the first column up one step. The top tile wraps to the
            // bottom: (0 + 336) % 448 = 336.
            screen = session.Do("drag 10 10 3 -120", "screen");
            var column = Session.Board(screen);
            Assert.Contains("text tbMoves: 2", screen);
            foreach (int top in new[] { 0, 112, 224, 336 })
                Assert.Equal(row["0," + top], column["0," + (top + 336) % 448]);
        }

        [Fact]
        public void SolvingThePuzzle_SavesTheFewestMovesAndGamesPlayed_OncePerGame()
        {
            Session session = WithPicture(0);
            // With 0 shuffles the board starts solved. Moving the row one tile right unsolves it,
            // and the drag back solves it again, which brings the congratulation.
            Assert.DoesNotContain("Congratulations", session.Do("drag 10 10 112 0"));
            Assert.Contains("MessageBox: Congratulations. You solved the 16puzzle !", session.Do("drag 10 10 -112 0"));
            // A later drag in the same game must not congratulate again.
            Assert.DoesNotContain("Congratulations", session.Do("drag 10 10 0 0"));
            // Shuffle starts a new game and resets the move count. With 0 shuffles the board is
            // already solved, so even a zero drag completes that game.
            Assert.Contains("text tbMoves: 0", session.Do("menu shuffle", "screen"));
            Assert.Contains("Congratulations", session.Do("drag 10 10 0 0"));
            // After "back", the app's move count is 0. Ann has two games played, and the high
            // score of 1 is lower than the two moves of the first game.
            string players = session.Do("back", "screen");
            Assert.Equal(0, ((App)Application.Current).Moves);
            Assert.Contains("[0] Ann Games played: 2 High score: 1", players);
        }
    }
}
