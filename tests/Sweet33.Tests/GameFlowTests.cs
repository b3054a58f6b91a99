/*
 * Drives the single shared game through the Play helpers to check its overall flow: intro to title
 * screen, starting a new game, the options menu, when a new script gets queued, the affection and
 * item totals, and how a new playthrough is reset. Each test body runs on the game's own thread
 * through Play.On, and tests run one at a time on the same game instance. Most bodies begin with
 * Play.Fresh so that achievements, debug mode and playthrough state left by earlier tests cannot
 * change the result.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Sweet33.Tests
{
    public class GameFlowTests
    {
        [Fact]
        public void IntroLeadsToTheTitleScreenWhereTheLogoDropsAndTheTitleNpcWalks()
        {
            Play.On(gcm =>
            {
                gcm.gameState = GameState.Intro;
                // Forces the intro state and a new intro wipe so the test starts from the same
                // point whatever an earlier test left behind.
                gcm.intro = new Wipe(gcm, "System/Title/intro", 30);
                Play.Until(() => gcm.gameState == GameState.TitleScreen);
                Assert.Equal(15, gcm.room.roomID);
                // Single throws unless the title room holds exactly one object, so this also
                // checks that the walking NPC is the only thing there.
                NPC walker = (NPC)gcm.room.objects.Single();
                Vector2 start = walker.coords;
                // Waits until 50 frames past the logo's duration, so the logo has finished moving,
                // and until the walker has left its starting spot.
                Play.Until(() => gcm.titleTimer > gcm.logoDuration + 50 && walker.coords != start);
                // The logo's resting Y is its start plus the target offset, with 2 pixels of slack
                // below it; for example, a start of 10 and a target of 40 allow 48 to 50.
                Assert.InRange(gcm.logoPos.Y, gcm.logoStartPos.Y + gcm.logoTargetPos.Y - 2, gcm.logoStartPos.Y + gcm.logoTargetPos.Y);
            });
        }

        [Fact]
        public void NewGameStartsInHeadquartersWithTheIntroAndItsOverlay()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Play.NewGame();
                Assert.Equal(0, gcm.player.worldID);
                Assert.Equal(48, gcm.player.roomID);
                // Once the intro text box appears, the game is expected to be Locked until the
                // text is read.
                Play.Until(() => gcm.mainTextDisplay != null);
                Assert.Equal(GameState.Locked, gcm.gameState);
                Assert.Contains("wandering aimlessly", gcm.mainTextDisplay.text);
                // ReadUntil presses Space only on even frames, so each press is followed by a
                // release frame and the game sees a new key-down each time.
                Play.ReadUntil(() => gcm.mainTextOverlay != null);
                Play.ReadAll();
                Assert.True(gcm.eventHandler.IsSet("intro_message"));
                // A separate Room is built here so the subtitle comes straight from room 48's data
                // and not from the live room.
                Assert.Equal("Jalleto Headquarters", new Room(gcm, 0, 48).subtitle);
            });
        }

        [Fact]
        public void OptionsMenuResumesAndReturnsToTheTitle()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Play.NewGame();
                Play.ReadAll();
                Play.Press(Keys.Escape);
                // The order matters: Choose reaches an option by pressing Down as many times as
                // its index in this list.
                Assert.Equal(new[] { "Resume Game", "Turn Full Screen ON", "Return to Title Screen", "Exit Game" }, gcm.optionsMenu.options);
                Play.Choose("Resume Game");
                Assert.Null(gcm.optionsMenu);
                Assert.Equal(GameState.MainGame, gcm.gameState);
                Play.Press(Keys.Escape);
                Play.Choose("Return to Title Screen");
                Assert.Equal(GameState.TitleScreen, gcm.gameState);
                // Going back to the title clears playthrough flags, so the intro message would
                // show again.
                Assert.False(gcm.eventHandler.IsSet("intro_message"));
            });
        }

        [Fact]
        public void FullScreenTurnsOnAndOffFromTheOptionsMenu()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Play.NewGame();
                Play.ReadAll();
                Play.Press(Keys.Escape);
                Play.Choose("Turn Full Screen ON");
                Assert.True(gcm.graphics.IsFullScreen);
                Play.Frames(2);
                Play.Press(Keys.Escape);
                // Choose waits until an option with this label exists, so this also checks that
                // the label switched to OFF after full screen was turned on.
                Play.Choose("Turn Full Screen OFF");
                Assert.False(gcm.graphics.IsFullScreen);
                Assert.Equal(640, gcm.graphics.PreferredBackBufferWidth);
            });
        }

        [Fact]
        public void ScriptAddedWhileScriptsRunStartsAfterTheNextRefresh()
        {
            Play.On(gcm =>
            {
                Script script = new Script(gcm);
                script.Load("SETFLAG queued");
                script.Execute();
                // A script executed outside the refresh is held back and is not yet in
                // gcm.scripts.
                Assert.DoesNotContain(script, gcm.scripts);
                gcm.RefreshScriptList();
                Assert.Contains(script, gcm.scripts);
            });
        }

        [Fact]
        public void AScriptTestsItsFlagWhenItGetsThereAndTakesTheHealthItNames()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Play.GoTo(0, 100, 9, 4);
                Script script = new Script(gcm);
                // The data line is what IFSETRUN runs once the flag it tests is set.
                script.PassDataLines(new[] { "REDUCEHEALTH 2" });
                script.Load("SETFLAG hurt_me\nIFSETRUN hurt_me 0");
                script.Execute();
                Play.Frames(5);
                // Fresh leaves health at 3 (see the last test), so losing the 2 named by the data
                // line leaves 1.
                Assert.Equal(1, gcm.player.health);
            });
        }

        [Fact]
        public void TotalsCountJalletosAndItems()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                gcm.UpdateAffectionLevel("Ruby", 10);
                gcm.UpdateAffectionLevel("Finn", 9);
                // Finn is updated twice, for 9 and then 2, while Ruby, Boxhead and Owen each get a
                // single update.
                gcm.UpdateAffectionLevel("Finn", 2);
                gcm.UpdateAffectionLevel("Boxhead", -1);
                gcm.UpdateAffectionLevel("Owen", 20);
                Assert.Equal(2, gcm.GetTotalReadyToMarry());
                Assert.Equal(1, gcm.GetTotalHaters());
                // Norvira was never updated, so her level reads 0.
                Assert.Equal(0, gcm.GetAffectionLevel("Norvira"));

                gcm.eventHandler.Set("obtained_Candy");
                gcm.eventHandler.Set("obtained_Anime");
                gcm.eventHandler.Set("gave_Candy");
                gcm.eventHandler.Set("obtained_Time");
                // Three obtained_ flags are set but only 2 are expected, so not every obtained_
                // flag counts as an item.
                Assert.Equal(2, gcm.GetTotalItemsObtained());
                Assert.Equal(1, gcm.GetTotalItemsGiven());

                int seen = gcm.GetEndingsSeen();
                gcm.eventHandler.Set("married_Norvira");
                // Endings are counted from the achievement handler, not from the playthrough
                // flags.
                Assert.Equal(seen, gcm.GetEndingsSeen());
                gcm.achievementEventHandler.Set("married_Norvira");
                Assert.Equal(seen + 1, gcm.GetEndingsSeen());
            });
        }

        [Fact]
        public void NewPlaythroughResetsItsStateAndKeepsAchievements()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Play.NewGame();
                gcm.eventHandler.Set("obtained_Candy");
                gcm.achievementEventHandler.Set("met_Dan");
                gcm.UpdateAffectionLevel("Ruby", 3);
                gcm.saidLines.Add("Ruby_Hi");
                gcm.player.money = 99;
                gcm.gfxZoom = 4;
                // Resets the playthrough after the state above was changed on purpose.
                // Achievements survive, while flags, affection, said lines and scripts are
                // cleared, and money, health, zoom and the title timer return to their start
                // values.
                gcm.InitializeGameSettings();
                Assert.False(gcm.eventHandler.IsSet("obtained_Candy"));
                Assert.True(gcm.achievementEventHandler.IsSet("met_Dan"));
                Assert.Equal(0, gcm.GetAffectionLevel("Ruby"));
                Assert.Empty(gcm.saidLines);
                Assert.Empty(gcm.scripts);
                Assert.Equal(5, gcm.player.money);
                Assert.Equal(3, gcm.player.health);
                Assert.Equal(0, gcm.gfxZoom);
                Assert.Equal(0, gcm.titleTimer);
            });
        }
    }
}
