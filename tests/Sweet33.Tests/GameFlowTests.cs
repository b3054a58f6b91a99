using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Sweet33.Tests
{
    public class GameFlowTests
    {
        [Fact]
        public void NewGameStartsInHeadquartersWithTheIntro()
        {
            Play.On(gcm =>
            {
                Play.NewGame();
                Assert.Equal(0, gcm.player.worldID);
                Assert.Equal(48, gcm.player.roomID);
                Play.Until(() => gcm.mainTextDisplay != null);
                Assert.Equal(GameState.Locked, gcm.gameState);
                Assert.Contains("wandering aimlessly", gcm.mainTextDisplay.text);
            });
        }
    }
}
