/*
 * Class holding a single array of RoomData, null until assigned.
 */
using Microsoft.Xna.Framework;

namespace CustomDataTypes
{
	public class RoomsDataXML {
		
		public RoomData[] rooms;
	}
}
