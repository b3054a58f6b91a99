/*
 * Plain value types: a tile id with a solidity flag, and an item drop with a percentage.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Sweet33
{
    struct Tile
    {
        public int id;
        public bool isSolid;
    }

    public struct ItemDrop
    {
        public string type;
        public int percentage;
    }
}
