using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Sweet33
{
    class TileManager
    {
        private GameContentManager gcm;
        private Tile[] tiles;

        private Texture2D sheet;

        public TileManager(GameContentManager newGcm)
        {
            gcm = newGcm;
            //Load tilesheet texture
            sheet = gcm.GetTexture("Layout/tilesheet");

            //Set number of tiles based on texture
            int xTiles = sheet.Width / gcm.tileSize;
            // Integer division drops partial tiles; a 170-pixel-wide sheet with 16-pixel tiles
            // gives 10 columns.
            int yTiles = sheet.Height / gcm.tileSize;

            //Initialize tile array
            tiles = new Tile[xTiles * yTiles];



            //Go through all the tiles, marking them as solid
            for (int i = 0; i < tiles.Count(); i++)
            {
                // Writing fields straight into array elements needs Tile to be a value type; a
                // class would leave null entries here.
                tiles[i].id = i;
                tiles[i].isSolid = true;
            }

            //Set walkable tiles as nonsolid
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    // Marks ids 0 to 99 walkable; the sheet must hold at least 100 tiles, and
                    // these form a 10x10 block only when the sheet is 10 tiles wide.
                    tiles[i * 10 + j].isSolid = false;
                }
            }
        }

        public bool IsTileSolid(int tileNum)
        {
            // Ids past the end count as walkable; negative ids would throw.
            if (tileNum >= tiles.Count())
                return false;
            return tiles[tileNum].isSolid;
        }
    }
}
