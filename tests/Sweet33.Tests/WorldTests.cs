/*
 * Checks room layout data: walls and a secret tile in headquarters, matching openings between
 * every pair of neighbouring rooms in world 0, scrolling up from headquarters into the room above
 * it, and rooms produced for IDs beyond the designed ones. Rooms are checked through IsBoundaryAt
 * with pixel rectangles from Tile, or through TileIsEmpty with tile coordinates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Sweet33.Tests
{
    public class WorldTests
    {
        /// <summary>
        /// Converts tile coordinates to a 16-pixel rectangle; for example, Tile(5,8) is
        /// (80,128,16,16).
        /// </summary>
        static Rectangle Tile(int x, int y) { return new Rectangle(x * 16, y * 16, 16, 16); }

        [Fact]
        public void HeadquartersHasWallsAnOpeningAndASecretTile()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Room room = new Room(gcm, 0, 48);
                Assert.True(room.IsBoundaryAt(Tile(0, 0)));
                Assert.True(room.IsBoundaryAt(Tile(5, 8)));
                Assert.True(room.IsBoundaryAt(Tile(18, 8)));
                Assert.False(room.IsBoundaryAt(Tile(9, 0)));
                Assert.False(room.IsBoundaryAt(Tile(7, 4)));
                // A rectangle that starts 1 pixel off the left edge also counts as a boundary.
                Assert.True(room.IsBoundaryAt(new Rectangle(-1, 40, 4, 4)));
                // With 20 tiles per row, index 178 is 8*20+18, which is tile (18,8); setting it to
                // 0 removes the boundary there.
                room.ChangeTile(178, 0);
                Assert.False(room.IsBoundaryAt(Tile(18, 8)));
            });
        }

        [Fact]
        public void EveryOpeningOfAWorld0RoomFacesFloorInItsNeighbour()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                gcm.ISDEBUGON = true;
                Room[] rooms = new Room[256];
                for (int i = 0; i < rooms.Length; i++)
                    rooms[i] = new Room(gcm, 0, i);
                Play.Fresh();
                // Room 48 was built with ISDEBUGON set, and in that room the secret tile (18,8) is
                // empty.
                Assert.True(rooms[48].TileIsEmpty(18, 8));
                for (int i = 0; i < rooms.Length; i++)
                {
                    // The world is 16 rooms wide, so room i+16 lies below room i (for example, 32
                    // above 48); i<240 skips the bottom row of rooms, and each room's row 8 must
                    // match its lower neighbour's row 0.
                    for (int x = 0; i < 240 && x < 20; x++)
                        Assert.True(rooms[i].TileIsEmpty(x, 8) == rooms[i + 16].TileIsEmpty(x, 0), "room " + i + " down, column " + x);
                    // i%16<15 skips the rightmost column of rooms; each room's column 19 must
                    // match column 0 of the room to its right.
                    for (int y = 0; i % 16 < 15 && y < 9; y++)
                        Assert.True(rooms[i].TileIsEmpty(19, y) == rooms[i + 1].TileIsEmpty(0, y), "room " + i + " right, row " + y);
                }
            });
        }

        [Fact]
        public void WalkingUpFromHeadquartersScrollsIntoTheFrontLines()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Play.NewGame();
                Play.ReadAll();
                // Column 9 at the top of headquarters is open, so x 9.5 lines the player up with
                // that opening.
                gcm.player.SetCoordinates(new Vector2(9.5f, 3), CoordsType.Tile);
                Play.Until(() => gcm.gameState == GameState.RoomTransition, 300, Keys.Up);
                Play.Until(() => gcm.gameState == GameState.MainGame);
                Assert.Equal(32, gcm.player.roomID);
                Assert.Equal("Jalleto Front Lines", gcm.room.subtitle);
                // After scrolling, the player enters room 32 near its bottom, more than 100 pixels
                // down.
                Assert.True(gcm.player.coords.Y > 100);
            });
        }

        [Fact]
        public void RoomsBeyondTheDesignedOnesAreMadeOnTheFly()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Room room = Play.GoTo(0, 100, 9, 4);
                // Room 100 is not one of the designed rooms, yet it still gets a background, four
                // connections and walls, with an empty subtitle.
                Assert.Equal("", room.subtitle);
                Assert.NotNull(room.background);
                Assert.Equal(4, room.roomConnections.Count);
                Assert.True(room.IsBoundaryAt(Tile(0, 0)));
            });
        }
    }
}
