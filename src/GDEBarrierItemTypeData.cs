namespace GameDataEditor
{
	// Key is the name of the layer whose collisions this type answers.
	public class GDEBarrierItemTypeData : IGDEData
	{
		public float minRelativeVelocity;
		public float complaintValue;
		public float destoryDelay;
		public bool StaticFlag;
		public bool destoryFlag;
	}
}
