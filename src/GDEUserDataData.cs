/*
 * Fields of the UserData item; isDayTime picks the day or night scene.
 */
namespace GameDataEditor
{
	public class GDEUserDataData : IGDEData
	{
		public int nowlevel;
		public string nowcar;
		public bool isDayTime;
		public int money;
	}
}
