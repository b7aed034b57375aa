/*
 * Tests for player handling, run through scripted Session commands and checked against the printed
 * screen. They cover refusing an empty name and a first-time cancel, rejecting a duplicate name,
 * opening the board and the photo chooser for a new player, and tapping a listed player to open
 * that player's board. One test starts a second Session with emptyStore set to false to check that
 * stored players come back after a restart and are listed only once.
 */
using Xunit;

namespace Tests
{
    public class PlayerTests
    {
        [Fact]
        public void NewPlayer_RefusesEmptyAndFirstCancel_ThenOpensTheBoardAndChooser()
        {
            Session session = new Session();
            Assert.Contains("MessageBox: Please enter a playername.", session.Do("menu ok"));
            // Cancel is refused while no player exists yet.
            Assert.Contains("MessageBox: You must enter the name of a first player !", session.Do("menu cancel"));
            string board = session.Do("type tbPlayerName Ann Lee", "menu ok", "screen");
            // Confirming a name opens the board, which at once asks the chooser for a 432 x 432
            // picture with the camera allowed.
            Assert.Contains("PhotoChooser: 432 x 432 pixels, camera allowed", board);
            Assert.Contains("text PageTitle: Player : Ann Lee", board);
            Assert.Contains("MessageBox: Please select a picture. Use the menu at the bottom.", session.Do("photo cancel"));
            string players = session.Do("back", "screen");
            Assert.Contains("text PageTitle: players", players);
            Assert.Contains("[0] Ann Lee Games played: 0 High score: 0", players);
        }

        [Fact]
        public void PlayerList_ShowsEveryPlayerOnce_AlsoAfterARestart()
        {
            Session session = new Session();
            session.Do("type tbPlayerName Ann", "menu ok", "photo cancel", "back");
            Assert.Contains("text PageTitle: players", session.Do("menu new player", "menu cancel", "screen"));
            session.Do("menu new player", "type tbPlayerName Bob", "menu ok", "photo cancel", "back");
            Assert.Contains("MessageBox: This player already exists. Please enter another playername.",
                session.Do("menu new player", "type tbPlayerName Ann", "menu ok"));
            session.Do("menu cancel");
            // A second Session that keeps the store acts as a restart. Both players must be listed
            // once each, with nothing at index 2.
            string again = new Session(emptyStore: false).Do("screen");
            Assert.Contains("[0] Ann Games played: 0 High score: 0", again);
            Assert.Contains("[1] Bob Games played: 0 High score: 0", again);
            Assert.DoesNotContain("[2]", again);
        }

        [Fact]
        public void TapAPlayer_OpensTheBoardForThatPlayer()
        {
            Session session = new Session();
            session.Do("type tbPlayerName Ann", "menu ok", "photo cancel", "back", "menu new player", "type tbPlayerName Bob",
                "menu ok", "photo cancel", "back");
            // Index 1 is Bob, the second player added, so the board title must name Bob.
            string board = session.Do("tap lbPlayers 1", "screen");
            Assert.Contains("MessageBox: Please select a picture. Use the menu at the bottom.", board);
            Assert.Contains("text PageTitle: Player : Bob", board);
        }
    }
}
