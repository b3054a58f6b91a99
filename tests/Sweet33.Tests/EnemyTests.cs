/*
 * Checks enemy and weapon behaviour in fixed rooms. It covers super skulls shooting and dying to
 * fireballs, a fireball's light in a dark room, the eye ghost's line of sight, the blob's beam and
 * boss script, the beam's turned hit area, and Tomato's screen effects. Tests set state such as
 * health, flags, facing and coordinates directly rather than playing up to it. They then step
 * frames and assert on the room and on gcm.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Sweet33.Tests
{
    public class EnemyTests
    {
        [Fact]
        public void SuperSkullsShootAndOneDiesToThePlayersFireballsDroppingAHealthContainer()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                gcm.achievementEventHandler.Set("met_Tomato");
                Room room = Play.GoTo(0, 23, 9, 4);
                // Health 1000 keeps the player alive through the skulls' shots for the whole loop,
                // while still showing that damage was taken.
                gcm.player.maxHealth = gcm.player.health = 1000;
                Enemy_Super_Skull skull = room.enemies.OfType<Enemy_Super_Skull>().First();
                // Up to 60 tries, stopping as soon as the skull leaves room.enemies. Each try puts
                // the player 8 pixels left of the skull's centre, which centres a 16-pixel player
                // on it, and 2 pixels below its bottom edge, facing up. 22 frames pass after each
                // Space press.
                for (int i = 0; i < 60 && room.enemies.Contains(skull); i++)
                {
                    gcm.player.coords = new Vector2(skull.GetCenterCoords().X - 8, skull.coords.Y + skull.size.Height + 2);
                    gcm.player.SetFacingDirection(Direction.Up);
                    Play.Press(Keys.Space);
                    Play.Frames(22);
                }
                Assert.DoesNotContain(skull, room.enemies);
                // objectsToAdd is searched too, because the dropped container may still be queued
                // rather than in objects.
                Assert.Contains(room.objects.Concat(room.objectsToAdd), o => o is Item_Health_Container);
                Assert.True(gcm.player.kills >= 1);
                Assert.True(gcm.player.health < 1000);
            });
        }

        [Fact]
        public void AFireballsLightInTheDarkSwingsAroundItsOwnBrightness()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Room room = Play.GoTo(0, 100, 9, 4);
                room.enemies.Clear();
                room.isLightOn = false;
                Fireball ball = new Fireball(gcm, new Vector2(220, 60), Vector2.Zero);
                room.weapons.Add(ball);
                // Once the light's timer reaches 3, its alpha must differ from baseColor's alpha
                // and still be the same two frames later.
                Play.Until(() => ball.lightSource.timer == 3, 10);
                byte alpha = ball.lightSource.color.A;
                Assert.NotEqual(ball.lightSource.baseColor.A, alpha);
                Play.Frames(2);
                Assert.Equal(alpha, ball.lightSource.color.A);
            });
        }

        [Fact]
        public void TheEyeGhostChasesThePlayerInSightAndNotOutOfIt()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Play.GoTo(0, 100, 15, 4);
                gcm.room.objects.Clear();
                Enemy_Eye_Ghost ghost = new Enemy_Eye_Ghost(gcm);
                // Tile (5, 4) is (80, 64). Facing right with the player placed by GoTo, one
                // Chasing action moves the ghost 2 pixels to x = 82.
                ghost.coords = gcm.TileCoords(5, 4);
                ghost.SetFacingDirection(Direction.Right);
                ghost.PerformAction(new Action(ActionState.Chasing, Vector2.Zero, 32), new GameTime(), gcm.player.coords);
                Assert.Equal(5 * 16 + 2, ghost.coords.X);

                // With the player moved to tile (2, 4), behind the right-facing ghost, the same
                // action must leave it where it was.
                gcm.player.SetCoordinates(new Vector2(2, 4), CoordsType.Tile);
                Vector2 before = ghost.coords;
                ghost.PerformAction(new Action(ActionState.Chasing, Vector2.Zero, 32), new GameTime(), gcm.player.coords);
                Assert.Equal(before, ghost.coords);
            });
        }

        [Fact]
        public void TheBlobsBeamFlashesAndHurtsThePlayerButNotAResistantOne()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Room room = Play.GoTo(0, 244, 9, 6);
                // The beam must appear within 300 frames together with a screen flash, and cut
                // health below 3 within 60 frames.
                Play.Until(() => room.weapons.OfType<Weapon_Beam>().Any(), 300);
                Assert.Contains(gcm.renderEffects, r => r is Effect_Screen_Flash);
                Play.Until(() => gcm.player.health < 3, 60);

                // With isFireballResistant on, the next beam, awaited after the first one ends,
                // must leave health at 3.
                gcm.player.isFireballResistant = true;
                gcm.player.health = 3;
                Play.Until(() => !room.weapons.OfType<Weapon_Beam>().Any(), 100);
                Play.Until(() => room.weapons.OfType<Weapon_Beam>().Any(), 300);
                Play.Frames(60);
                Assert.Equal(3, gcm.player.health);
            });
        }

        [Fact]
        public void TheBossRoomsScriptRunsWhenTheBlobsHealthFallsBelowFive()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Room room = Play.GoTo(1, 48, 9, 7);
                Play.ReadAll();
                Enemy_Blob blob = room.enemies.OfType<Enemy_Blob>().Single();
                Assert.True(blob.health >= 5);
                // Dropping health to 4, below five, must start the boss script within 100 frames.
                // After its text the player must be at 1 health with the flag set.
                blob.health = 4;
                Play.Until(() => gcm.mainTextDisplay != null, 100);
                Assert.Contains("I refuse", gcm.mainTextDisplay.text);
                Play.ReadAll();
                Assert.Equal(1, gcm.player.health);
                Assert.True(gcm.eventHandler.IsSet("level0_boss_almost_defeated"));
            });
        }

        [Fact]
        public void ABeamHitsAlongItsTurnedLineOnly()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Play.GoTo(0, 100, 9, 4);
                // At first the beam covers a narrow strip running down from (100, 100): a box at x
                // 95 to 105 far below is hit, while one to the right or at x 130 is not. After one
                // Step the strip runs to the right instead.
                Weapon_Beam beam = new Weapon_Beam(gcm, new Vector2(100, 100), 90, -90, 60);
                Assert.True(beam.IsTouchedBy(new Rectangle(95, 300, 10, 10)));
                Assert.False(beam.IsTouchedBy(new Rectangle(300, 95, 10, 10)));
                Assert.False(beam.IsTouchedBy(new Rectangle(130, 300, 10, 10)));
                beam.Step(new GameTime());
                Assert.True(beam.IsTouchedBy(new Rectangle(300, 95, 10, 10)));
                Assert.False(beam.IsTouchedBy(new Rectangle(95, 300, 10, 10)));
            });
        }

        [Fact]
        public void TomatosAnswersTurnTheScreenTrippyAndZoomIt()
        {
            Play.On(gcm =>
            {
                Play.Fresh();
                Room room = Play.GoTo(0, 219, 14, 4);
                NPC tomato = room.objects.OfType<NPC>().Single(n => n.name == "Tomato");
                foreach (string question in new[] { "Help me...", "Am I on drugs?" })
                {
                    Menu_Option option = tomato.talkOptions.Single(o => o.text == question);
                    tomato.talkOptions.Remove(option);
                    tomato.talkOptions.Insert(0, option);
                }
                Play.TalkTo(tomato);
                Play.ReadUntil(() => gcm.mainMenu != null);
                Play.Choose("Talk");
                Play.Choose("Am I on drugs?");
                // The drug question must add an Effect_Trippy aimed at the upscaled target. The
                // help question must zoom gfxZoom to 16 and back to 0 before the menu returns.
                Play.ReadUntil(() => gcm.renderEffects.Any(r => r is Effect_Trippy && r.target == RenderEffectTarget.Upscaled));
                Play.ReadUntil(() => gcm.mainMenu != null && gcm.mainMenu.type == 0);
                Play.Choose("Talk");
                Play.Choose("Help me...");
                Play.ReadUntil(() => gcm.gfxZoom == 16);
                Play.ReadUntil(() => gcm.gfxZoom == 0 && gcm.mainMenu != null);
            });
        }
    }
}
