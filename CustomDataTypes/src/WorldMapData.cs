/*
 * Class wrapping one int array, tiles, which is null until assigned.
 */
namespace CustomDataTypes
{
	public class WorldMapDataXML
	{
		public int[] tiles;
	}
}
