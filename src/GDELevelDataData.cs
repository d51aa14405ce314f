/*
 * Fields of one level item, read by the key Level plus its number. The host builds one pickup area
 * for each entry of missionTimeList.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
	public class GDELevelDataData : IGDEData
	{
		public List<float> missionTimeList;
		public List<int> missionType;
		public List<int> missionBaseFeeList;
		public float timeOutComplaintSpeed;
		public float maxComplaintValue;
		public float TimeLeftRewardRatio;
		public int g1stFee;
		public int g2stFee;
		public int g3stFee;
		public int nowStars;
		public int money;
		public int MaxFeeRecord;
		public bool isunlcok;
		public List<float> complaintLevelValues;
	}
}
