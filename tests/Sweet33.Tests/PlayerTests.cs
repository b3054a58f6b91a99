/*
 * Checks what the player does in real rooms: walking against walls, being hurt by an enemy's
 * touch, collecting pickups, and picking up an inventory item. Each test places the player with
 * Play.GoTo, often clears the room's own objects and enemies first so only the test's things
 * interact, and then runs frames with keys held.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Sweet33.Tests
{
    public class PlayerTests
    {
        [Fact]
        public void ArrowsWalkThePlayerUntilAWallStopsIt()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Room room = Play.GoTo(0, 100, 9, 5);
                // Removes the room's objects so nothing but walls can block the walk.
                room.objects.Clear();
                Play.Frames(20, Keys.Left);
                // Tile 9 starts at pixel 144, and after 20 frames of Left the player is at 124,
                // which is one pixel per frame.
                Assert.Equal(9 * 16 - 20, gcm.player.coords.X);
                Assert.Equal(Direction.Left, gcm.player.facingDirection);
                Play.Frames(200, Keys.Left);
                // After 200 more frames the player is stopped at pixel 16, the right edge of tile
                // column 0, and goes no further.
                Assert.Equal(16, gcm.player.coords.X);
            });
        }

        [Fact]
        public void AnEnemysTouchHurtsStaggersAndLeavesThePlayerInvincibleForAWhile()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Room room = Play.GoTo(0, 100, 9, 4);
                room.enemies.Clear();
                room.objects.Clear();
                Enemy_Alien_Pod pod = new Enemy_Alien_Pod(gcm);
                room.AddEnemy(pod, new Vector2(9, 5), CoordsType.Tile);
                // Waits until the pod has finished being born and the room has run for more than
                // 15 frames before the touch is tested.
                Play.Until(() => room.timer > 15 && !pod.IsBeingBorn());
                gcm.player.SetFacingDirection(Direction.Down);
                // Places the player 8 pixels above the pod; one frame later health drops from 3 to
                // 2.
                gcm.player.coords = pod.coords - new Vector2(0, 8);
                Play.Frames(1);
                Assert.Equal(2, gcm.player.health);
                Assert.Equal(State.Stagger, gcm.player.GetState());
                Assert.True(gcm.player.IsInvincible());
                Play.Frames(12);
                // Twelve frames into the stagger the player has been pushed further up than where
                // it was placed.
                Assert.True(gcm.player.coords.Y < pod.coords.Y - 8);
                Play.Frames(20);
                Assert.False(gcm.player.IsInvincible());
                // Health is still 2 once invincibility has ended.
                Assert.Equal(2, gcm.player.health);
            });
        }

        [Fact]
        public void CoinsAddMoneyAndHealthContainersRaiseMaxHealth()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Room room = Play.GoTo(0, 100, 9, 4);
                room.objects.Clear();
                gcm.player.health = 1;
                // The coin and the health container are placed right on the player, while the
                // plain object is at tile (2,2), away from the player.
                room.AddObject(new Item_Coin(gcm), gcm.player.coords, CoordsType.Pixel);
                room.AddObject(new Item_Health_Container(gcm), gcm.player.coords, CoordsType.Pixel);
                GameObject plain = new GameObject(gcm);
                plain.Initialize();
                room.AddObject(plain, new Vector2(2, 2), CoordsType.Tile);
                Play.Frames(3);
                // Money starts at 5 after Fresh, so 30 means the coin added 25.
                Assert.Equal(30, gcm.player.money);
                Assert.Equal(4, gcm.player.maxHealth);
                // The container raises max health from 3 to 4 and also refills health from 1 to 4.
                Assert.Equal(4, gcm.player.health);
                // Only the plain object remains, so both pickups were removed after they were
                // collected.
                Assert.Equal(new[] { plain }, room.objects);
            });
        }

        [Fact]
        public void TheWeddingRingInTheFrontLinesIsPickedUpAndShown()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Room room = Play.GoTo(0, 32, 9, 4);
                // Single throws unless room 32 holds exactly one inventory item named "Wedding
                // Ring".
                Inventory_Item ring = room.objects.OfType<Inventory_Item>().Single(i => i.name == "Wedding Ring");
                // Standing on the ring is enough to pick it up and show its text.
                gcm.player.coords = ring.coords;
                Play.Until(() => gcm.mainTextDisplay != null);
                Assert.Contains("A wedding ring!", gcm.mainTextDisplay.text);
                Play.ReadAll();
                Assert.True(Play.Game.CurrentlyHaveItem("Wedding Ring"));
                Assert.DoesNotContain(ring, room.objects);
            });
        }
    }
}
