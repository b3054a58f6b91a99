/*
 * Checks debug mode. Meeting Tomato and choosing Run turns ISDEBUGON on and sets the met_Tomato
 * achievement. After that, number and other keys toggle debug states, lighting and music, and
 * grant every item and ending. A second test checks that a flag change while debugging posts one
 * message that stays for a while. DebugText reads DebugMessage's private text field by reflection,
 * so it depends on that field's name.
 */
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Sweet33.Tests
{
    public class DebugTests
    {
        [Fact]
        public void MeetingTomatoEarnsDebugModeAndItsKeys()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Room room = Play.GoTo(0, 219, 14, 4);
                Play.TalkTo(room.objects.OfType<NPC>().Single(n => n.name == "Tomato"));
                Play.ReadUntil(() => gcm.mainMenu != null);
                Play.Choose("Run");
                Play.ReadUntil(() => gcm.ISDEBUGON, 1000);
                Assert.True(gcm.achievementEventHandler.IsSet("met_Tomato"));

                gcm.debugMessages.Clear();
                Play.Press(Keys.D1);
                // D1 toggles debugState[0] and posts one message naming the state and its new
                // value.
                Assert.True(gcm.debugState[0]);
                Assert.Equal("Player Coords: True", DebugText(gcm.debugMessages.Single()));
                Play.Press(Keys.D7);
                // D7 switches on two states at once, indices 6 and 8.
                Assert.True(gcm.debugState[6] && gcm.debugState[8]);
                Play.Press(Keys.D9);
                Assert.False(gcm.room.isLightOn);
                Play.Frames(3);
                Play.Press(Keys.OemMinus);
                // The first OemMinus turns music off and stops MediaPlayer; the second starts
                // playback again.
                Assert.False(gcm.isMusicOn);
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                Play.Press(Keys.OemMinus);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Play.Press(Keys.Back);
                // Back grants every item and every ending at once, so both tallies equal their
                // list lengths.
                Assert.Equal(gcm.itemNames.Length, gcm.GetTotalItemsObtained());
                Assert.Equal(gcm.jalletoNames.Length, gcm.GetEndingsSeen());
            });
        }

        [Fact]
        public void AFlagChangeInDebugModeShowsAMessageForAWhile()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Play.GoTo(0, 100, 9, 4);
                gcm.ISDEBUGON = true;
                gcm.debugMessages.Clear();
                gcm.eventHandler.Set("some_flag");
                Assert.Equal("FLAG some_flag: True", DebugText(gcm.debugMessages.Single()));
                // A DebugMessage lasts 180 steps, so after 60 frames it is still listed, and it
                // must be gone within 300 more.
                Play.Frames(60);
                Assert.Single(gcm.debugMessages);
                Play.Until(() => gcm.debugMessages.Count == 0, 300);
            });
        }

        static string DebugText(DebugMessage message)
        {
            // Reads the private field by name through reflection, so renaming text in DebugMessage
            // breaks these tests.
            return (string)typeof(DebugMessage).GetField("text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(message);
        }
    }
}
