/*
 * The fields a car item of the data file deserializes into.
 */
namespace GameDataEditor
{
	public class GDECarData : IGDEData
	{
		public bool isunlcok;
		public int money;
	}
}
