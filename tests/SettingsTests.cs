/*
 * Drives the settings page through a session: the shuffle slider's count and level text, saving to
 * settings.xml in the isolated store, and how the count reaches the game page on a later start.
 */
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void Slider_ShowsCountAndLevel_AndSaveWritesTheSettings()
        {
            Session session = new Session();
            string screen = session.Do("back", "menu settings", "screen");
            Assert.Contains("text tbShuffles: 5", screen);
            Assert.Contains("text tbLevel: Moderate", screen);
            // 7.6 shows as 8 and takes the label for 8.
            screen = session.Do("slide sldrShuffles 7.6", "screen");
            Assert.Contains("text tbShuffles: 8", screen);
            Assert.Contains("text tbLevel: Extra hard", screen);
            screen = session.Do("slide sldrShuffles 2", "screen");
            Assert.Contains("text tbShuffles: 2", screen);
            Assert.Contains("text tbLevel: Whimp", screen);
            session.Do("menu save");
            Assert.True(Session.Store.FileExists("settings.xml"));
        }

        [Fact]
        public void SavedCount_HoldsOnANewStart_AndAnUnsavedOneSurvivesThePhotoChooser()
        {
            Session session = new Session();
            session.Do("type tbPlayerName Ann", "menu ok", "photo cancel", "back", "menu settings", "slide sldrShuffles 8", "menu save");
            // Keeping the store makes the new session read the saved settings instead of starting
            // empty.
            session = new Session(emptyStore: false);
            Assert.Contains("slider sldrShuffles: 8", session.Do("menu settings", "screen"));
            // The game page shows twice the slider value: 8 gives 16 here, and the unsaved 3 below
            // gives 6.
            Assert.Contains("text tbShuffles: 16",
                session.Do("back", "tap lbPlayers 0", "menu picture", "photo " + Session.Picture(), "screen"));
            Assert.Contains("text tbShuffles: 6", session.Do("back", "menu settings", "slide sldrShuffles 3", "back",
                "tap lbPlayers 0", "menu picture", "photo " + Session.Picture(), "screen"));
        }
    }
}
