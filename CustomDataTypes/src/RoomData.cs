/*
 * Plain value structs describing rooms, with no logic of their own. A RoomData carries its own
 * fields plus arrays of connection, enemy, object, NPC and hotspot records. The enemy, hotspot,
 * NPC and object records each pair a string appearFlag with a bool appearWhen.
 */
using Microsoft.Xna.Framework;

namespace CustomDataTypes
{
    public struct RoomData
    {
        // Room building data
        public int id;
        public string name;
        public string subtitle;
        public Color color;
        public string music;
        public string background;
        public string foreground;
        /// <summary>
        /// Arrays are reference types, so copying a RoomData struct copies only the references, and
        /// both copies share the same element arrays.
        /// </summary>
        public ConnectionData[] connections;
        public EnemyData[] enemies;
        public ObjectData[] objects;
        public NPCData[] npcs;
        public HotspotData[] hotspots;
        
        // Room script data
        public string startBehavior;
        /// <summary>
        /// In a default RoomData every array and string field is null, so readers must check before
        /// indexing.
        /// </summary>
        public string[] data;
    }

    public struct ConnectionData
    {
        /// <summary>
        /// box is XNA's integer Rectangle, while targetCoords is a float Vector2.
        /// </summary>
        public Rectangle box;
        public int targetWorld;
        public int targetRoom;
        public Vector2 targetCoords;
        public int direction;
        public string sound;
    }

    public struct EnemyData
    {
        public string type;
        public Vector2 position;
        public int percentage;
        public string appearFlag;
        public bool appearWhen;
        public string endBehavior;
    }

    public struct HotspotData
    {
        public Rectangle box;
        public string appearFlag;
        public bool appearWhen;
        public string behavior;
    }

    public struct NPCData
    {
        public string type;
        public string sprite;
        public Vector2 position;
        public int direction;
        public string movement;
        public string text;
        public string appearFlag;
        public bool appearWhen;

        public string[] data;
    }

    public struct ObjectData
    {
        public string type;
        public Vector2 position;
        public string appearFlag;
        public bool appearWhen;
        public string behavior;

        public string[] data;
    }
}
