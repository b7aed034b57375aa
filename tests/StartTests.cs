/*
 * Checks navigation from a first start on an empty store: it opens on the new player page, back
 * leads to the player list, and back there ends the session.
 */
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStart_GoesOnToTheNewPlayerPage()
        {
            string screen = new Session().Do("screen");
            Assert.Contains("text PageTitle: new player", screen);
            Assert.Contains("menu: ok | cancel", screen);
        }

        [Fact]
        public void Back_ShowsThePlayerList_AndAboutOpensAndGoesBack()
        {
            Session session = new Session();
            string players = session.Do("back", "screen");
            Assert.Contains("text PageTitle: players", players);
            Assert.Contains("menu: new player | settings | about", players);
            string about = session.Do("menu about", "screen");
            Assert.Contains("text PageTitle: about", about);
            Assert.Contains("slide the rows and columns", about);
            Assert.Contains("text PageTitle: players", session.Do("back", "screen"));
        }

        [Fact]
        public void BackOnThePlayerList_ClosesTheApp_AndSavesTheSettings()
        {
            Session session = new Session();
            // The first back leaves the new player page and the second leaves the player list, so
            // the app stops and settings.xml is written though nothing was saved by hand.
            session.Do("back", "back");
            Assert.False(session.Running);
            Assert.True(Session.Store.FileExists("settings.xml"));
        }
    }
}
