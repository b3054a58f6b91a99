/*
 * Checks talking and dating by running the game inside Play.On and asserting on the shared
 * GameContentManager after scripted input. It covers sign and NPC text, a text box's typing sound,
 * battle particles, and the battle menu's talk, gift and run branches. It also covers a proposal
 * through the ending to the next playthrough, the Wooed Everyone notice, and hearts over an NPC in
 * love.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Sweet33.Tests
{
    public class DatingTests
    {
        /// <summary>
        /// Single throws unless exactly one NPC in the room has that name, so a missing or
        /// duplicated name fails the test here.
        /// </summary>
        static NPC Find(Room room, string name)
        {
            return room.objects.OfType<NPC>().Single(n => n.name == name);
        }

        [Fact]
        public void TalkingToTheSnakeAndTheSignShowsTheirTextsAndSetsTheirFlags()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Play.NewGame();
                Play.ReadAll();
                // The snake and the sign are found by sprite sheet rather than by name; the sign
                // uses the clearblank sheet.
                NPC snake = gcm.room.objects.OfType<NPC>().Single(n => n.graphicSheetName == "Enemies/Snake/snake_sheet");
                Play.TalkTo(snake);
                Assert.Contains("not really a snake", gcm.mainTextDisplay.text);
                Play.ReadAll();
                Assert.True(gcm.eventHandler.IsSet("talked_to_snake"));
                // Talking must leave the game in the overworld state rather than starting a
                // battle.
                Assert.Equal(GameState.MainGame, gcm.gameState);
                Play.TalkTo(gcm.room.objects.OfType<NPC>().Single(n => n.graphicSheetName == "System/clearblank"));
                Assert.Contains("welcome to Jalleto", gcm.mainTextDisplay.text);
                Play.ReadAll();
                Assert.True(gcm.eventHandler.IsSet("talked_to_sign"));
            });
        }

        [Fact]
        public void ATextBoxTypesWithTheSoundItIsGiven()
        {
            Play.On(gcm =>
            {
                TextDisplay box = new TextDisplay(gcm, Vector2.Zero, new Vector2(304, 80), gcm.GetTexture("System/Text/text_box_main"), gcm.font);
                box.LoadText("Hello", 1);
                // 44100 bytes of 16-bit mono at 22050 Hz is one second of silence, long enough to
                // still be playing after a single Step.
                SoundEffect voice = new SoundEffect(new byte[44100], 22050, AudioChannels.Mono);
                box.SetTextSound(voice, 1);
                box.Step();
                // Reads MonoGame's private pool of playing instances, and each instance's private
                // effect field, by reflection, so this depends on those internal names. It passes
                // when some playing instance was made from voice.
                System.Type pool = typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.SoundEffectInstancePool");
                var playing = (List<SoundEffectInstance>)pool.GetField("_playingInstances", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                FieldInfo effect = typeof(SoundEffectInstance).GetField("_effect", BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.Contains(playing, i => effect.GetValue(i) == voice);
            });
        }

        [Fact]
        public void ABattleParticleLeavesTheScreenAndKeepsAnOpacity()
        {
            Play.On(gcm =>
            {
                // At (1000, 1000) the particle is outside the 320 by 144 screen set below, so
                // IsDone is true; at (100, 100) it is inside, so IsDone is false.
                Particle particle = new Particle(new Vector2(1000, 1000), Vector2.Zero, Vector2.Zero, 10, Color.White);
                particle.AssignTexture(gcm.GetTexture("System/blank"));
                particle.screenDimensions = new Rectangle(0, 0, 320, 144);
                Assert.True(particle.IsDone());
                particle.coords = new Vector2(100, 100);
                Assert.False(particle.IsDone());
                // Eleven steps, one more than the 10 given to the constructor, after which opacity
                // must still lie between 0 and 1.
                for (int i = 0; i < 11; i++)
                    particle.Step(new GameTime());
                Assert.InRange(particle.opacity, 0, 1);
            });
        }

        [Fact]
        public void ADateTalksGivesAndRunsAway()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                // This room holds exactly one NPC named Dallanix, as Find confirms.
                Room room = Play.GoTo(0, 32, 9, 4);
                NPC dallanix = Find(room, "Dallanix");
                Play.TalkTo(dallanix);
                Play.ReadUntil(() => gcm.gameState == GameState.Battle);
                Play.Until(() => gcm.mainTextDisplay != null && gcm.mainTextDisplay.text.Contains("encountered"), 400);
                Assert.Contains("You encountered a wild Dallanix!", gcm.mainTextDisplay.text);
                Play.ReadUntil(() => gcm.mainMenu != null);
                Assert.Equal(new[] { "Talk", "Run" }, gcm.mainMenu.options);

                Play.Choose("Talk");
                Play.Until(() => gcm.mainMenu != null && gcm.mainMenu.type == 1);
                Assert.Equal("Never Mind", gcm.mainMenu.options.Last());
                string line = gcm.mainMenu.options[0];
                // After a fresh start Dallanix's affection is 0, so after one talk line it must
                // equal that line's affectionChange.
                int change = dallanix.talkOptions.Single(o => o.text == line).affectionChange;
                Play.Choose(line);
                Play.ReadUntil(() => gcm.mainMenu != null && gcm.mainMenu.type == 0);
                Assert.Equal(change, gcm.GetAffectionLevel("Dallanix"));

                // Setting the obtained flag directly is enough for Give Gift to appear the next
                // time the main battle menu returns.
                gcm.eventHandler.Set("obtained_Sonic Screwdriver");
                Play.Choose("Talk");
                Play.Until(() => gcm.mainMenu != null && gcm.mainMenu.type == 1);
                // A line that has already been said is no longer offered.
                Assert.DoesNotContain(line, gcm.mainMenu.options);
                Play.Choose("Never Mind");
                Play.ReadUntil(() => gcm.mainMenu != null && gcm.mainMenu.type == 0);
                Assert.Contains("Give Gift", gcm.mainMenu.options);

                Play.Choose("Give Gift");
                Play.ReadUntil(() => gcm.mainMenu != null && gcm.mainMenu.type == 0);
                // The gift adds 8 on top of the earlier talk change and records the gave_ flag for
                // that item.
                Assert.Equal(change + 8, gcm.GetAffectionLevel("Dallanix"));
                Assert.True(gcm.eventHandler.IsSet("gave_Sonic Screwdriver"));

                Play.Choose("Run");
                Play.ReadUntil(() => gcm.gameState == GameState.MainGame);
                // Running away returns to the overworld and to the music1 track.
                Assert.Equal("music1", gcm.currentMusicName);
            });
        }

        [Fact]
        public void ProposingShowsTheEndingAndTheCreditsThenTheNextPlaythroughRemembers()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                // The ring flag and affection 10, the level GetTotalReadyToMarry counts as ready,
                // make Propose appear.
                gcm.eventHandler.Set("obtained_Wedding Ring");
                gcm.UpdateAffectionLevel("Dallanix", 10);
                Room room = Play.GoTo(0, 32, 9, 4);
                Play.TalkTo(Find(room, "Dallanix"));
                Play.ReadUntil(() => gcm.mainMenu != null && gcm.mainMenu.options.Contains("Propose"));
                Play.Choose("Propose");
                Play.ReadUntil(() => gcm.gameState == GameState.Ending);
                // Waits up to 20000 frames, passing Space, for the ending's achievement, then up
                // to 2000 more for the title screen.
                Play.Until(() => gcm.achievementList.Any(a => a.name == "Saw Dallanix's ending"), 20000, Keys.Space);
                Play.Until(() => gcm.gameState == GameState.TitleScreen, 2000);
                // The married_ flag lives on achievementEventHandler, which InitializeGameSettings
                // keeps, so the next new game opens with a different first line.
                Assert.True(gcm.achievementEventHandler.IsSet("married_Dallanix"));

                Play.NewGame();
                Play.Until(() => gcm.mainTextDisplay != null);
                Assert.Contains("It happened again?!", gcm.mainTextDisplay.text);
            });
        }

        [Fact]
        public void AchievementNoticesSlideInWhenEarnedAndLeave()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Play.GoTo(0, 100, 9, 4);
                // With all 19 names at 10, GetTotalReadyToMarry equals the list length, and one
                // frame later exactly one notice must exist.
                foreach (string name in gcm.jalletoNames)
                    gcm.UpdateAffectionLevel(name, 10);
                Play.Frames(1);
                AchievementNotice notice = gcm.achievementList.Single();
                Assert.Equal("Wooed Everyone", notice.name);
                Assert.True(gcm.achievementEventHandler.IsSet("wooed_everyone"));
                float x = notice.coords.X;
                // The notice must have moved left after 30 frames and be gone within 300 more.
                Play.Frames(30);
                Assert.True(notice.coords.X < x);
                Play.Frames(300);
                Assert.Empty(gcm.achievementList);
            });
        }

        [Fact]
        public void ANpcInLoveShowsHeartsThatFade()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Room room = Play.GoTo(0, 32, 9, 4);
                NPC dallanix = Find(room, "Dallanix");
                gcm.UpdateAffectionLevel("Dallanix", 10);
                // Hearts must appear within 500 frames of the level reaching 10, and the first one
                // must be removed within 40 frames of being seen.
                Play.Until(() => dallanix.emotions.Count > 0, 500);
                Emotion heart = dallanix.emotions[0];
                Play.Until(() => !dallanix.emotions.Contains(heart), 40);
            });
        }
    }
}
