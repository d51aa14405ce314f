/*
 * Runs one level of a driving-and-delivery game. Start loads the level prefab and its data, spawns
 * a customer at each get-on area, spawns the player's vehicle with the deliverer seated in it, and
 * subscribes to the notifications that move the missions along. Each mission follows a fixed path:
 * ParkComplete raises two waiting flags, BusPeopleGoInOver and BusPeopleGoOffOver clear them, and
 * CheckBusParkMissionComplete then returns control and shows the next area or ends the level.
 * Update runs the mission timer and turns overtime and barrier hits into complaint, failing the
 * level at the maximum. ShowWinUI turns totalFee into stars, money and unlocks.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using ExtensityMethodLibrary;
public class CarParkGameRule : MonoBehaviour
{
	/// <summary>
	/// Static handle assigned in Awake, so it points at whichever instance woke most recently.
	/// </summary>
	public static CarParkGameRule instanse;
	public string[] gameMusicPlayList;
	public int currentPlayListIndex;
	public SmoothFollow followCamera;
    public GameObject player;
    public RCCCarControllerV2 userCar;
	/// <summary>
	/// Read fresh from user data on every access, so incrementing nowlevel (as OnNextLevel does)
	/// changes it at once.
	/// </summary>
	public int level{
		get{
			return Main.Sington().GetUserData().nowlevel;
		}
	}
	public BusRoadInfo busRoadInfo;
	public Transform driverParent;
	/// <summary>
	/// Gates only the failure check in Update; complaint still accumulates while this is false.
	/// </summary>
	public bool caculateComplaint;
	public CarParkUICtrl uiCtrl;
	public int nowCameraIndex;
	public bool loadExcelData;
	public bool isFail;
	public bool iswin;
	/// <summary>
	/// When true, Start skips loading the level prefab and level data, so levelCreator and
	/// currentLevelData must already be assigned; the timer then counts up instead of down.
	/// </summary>
	public bool EditorLevel;
	public TrafficCtrlCenter trafficCtrlCenter;
	public LevelCreator levelCreator;
	public PeoplePrefabLoader levelPeoplePrefabLoader;
	public GameDataEditor.GDELevelDataData currentLevelData;
	public SpecialArea[] specialAreaList;
	public ParkingLotArrow parkingLotArrow;
	public ArrowPositionList arrowPositionList;
	public VehicleDetailControl[] vehicleDetailControls;
	public bool useGetOff;
	/// <summary>
	/// Per-mission fee, first set from the level's base fee list and then tweened by
	/// ShowMissionFeeCaculate; tempCurrentFee receives the same time bonus but is never zeroed
	/// afterwards.
	/// </summary>
	public float currentFee;
	public float tempCurrentFee;
	public float currentTipFee;
	public int totalFee;
	/// <summary>
	/// While positive, Update freezes the mission timer; ShowMissionFeeCaculate sets it and also
	/// splits its length into thirds for the fee tweens.
	/// </summary>
	public float missionIntervalLeft;
	public float currentComplaintValue;
	/// <summary>
	/// Index of the active get-on area. Start sets it to -1 so the first ShowNextMissionGetOn
	/// yields 0, and after the last area it equals the area count.
	/// </summary>
	public int currentMissionIndex;
	public BarrierNpcCenter npcCenter;
	public string timeLeftRewardTween;
	public BusParkMission currentParkingMission;
	/// <summary>
	/// Both flags are set by ParkComplete and each is cleared by its own notification, so the
	/// get-in and get-off notifications may arrive in either order.
	/// </summary>
	public bool busPeopleGoInFlag;
	public bool busPeopleGooffFlag;
	public bool showLevelOneFirstStationComplete;
	public bool showLevelTwoFirstOffComplete;
	public bool showLevelFirstColliderComplete;
	public float time = 100f;
	public float hp = 3f;
	public List<DancePeople> peopleList = new List<DancePeople>();
	public float specialAreaMaxDistance = 30f;
	public float specialAreaViewDuration = 1f;
	public bool enableOutSideParkingLotOpenDoor = true;
	public float speedScale = 1.5f;
	public float emptyBusDoorDuration = 2.5f;
	public float engineRmpSlotMaxDelataSpeed = 0.2f;
	public float vehicleSteeringWheelMoveSpeed = 30f;
	public float backwardSpeedMaxPercent = 0.5f;
	public float backwardEngineRpmPercent = 0.5f;
	public float missionInterval = 5f;
	public List<GameDataEditor.GDEBarrierItemTypeData> barrierItemTypes = new List<GameDataEditor.GDEBarrierItemTypeData>();
	public float carUpOffset = 1f;
	public float carEnableDelay = 1f;
	public float positonAdjustDuration = 0.5f;
	public float ikWeightTweenDuration = 0.5f;
	public float ikWeightTweenDelay = 0.5f;

	/// <summary>
	/// Areas still to visit, counting the current one.
	/// </summary>
	public int missionCount{
		get{
			return MissionLeftCount();
		}

	}
	/// <summary>
	/// The ad call is wrapped so that an ad SDK exception cannot stop CityScene.CheckCityScene from
	/// running.
	/// </summary>
	void Awake()
	{
		instanse=this;
		try
		{
			SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
		}
		catch
		{
			Debug.Log ("ShowInterstisialAdmob Error");
		}
		CityScene.CheckCityScene ();
	}
    void Start()
    {
        // Each name registered here matches a handler method on this class.
        NotificationCenter.DefaultCenter.AddObserver (this,"ParkComplete");
        NotificationCenter.DefaultCenter.AddObserver (this,"BusPeopleGoInOver");
        NotificationCenter.DefaultCenter.AddObserver (this,"CheckBusParkMissionComplete");
        NotificationCenter.DefaultCenter.AddObserver (this,"BusPeopleGoOffOver");
		NotificationCenter.DefaultCenter.AddObserver (this,"MissionComplete");
		NotificationCenter.DefaultCenter.AddObserver (this,"HitSomeThing");
		NotificationCenter.DefaultCenter.AddObserver (this,"RideCar");
		NotificationCenter.DefaultCenter.AddObserver (this,"UnRideCar");
		NotificationCenter.DefaultCenter.AddObserver (this,"FreshGoodCount");
		// Loaded before the level so that CollisionBarrierType can map collision layer names to
		// barrier rules.
		barrierItemTypes=Main.Sington().GetAllItems<GameDataEditor.GDEBarrierItemTypeData>("BarrierItemType");
		if(!EditorLevel)
		{
			// The prefab path comes from the level number, e.g. level 3 loads "Level/Level3".
			levelCreator=((GameObject)Object.Instantiate(Resources.Load("Level/Level"+Main.Sington().GetUserData().nowlevel))).GetComponent<LevelCreator>();
			currentLevelData=Main.Sington().GetNowLevelData(level);
			time=currentLevelData.missionTimeList[currentMissionIndex];
		}
		else
		{
			time=1f;
		}
		levelCreator.InstantiateLevel ();
		uiCtrl.InitLevelInfo (currentLevelData);
		levelPeoplePrefabLoader=Object.Instantiate(levelCreator.currentLevelMap.peoplePrefabLoader.gameObject).GetComponent<PeoplePrefabLoader>();
		// Each area gets people for one customer, and area s uses missionType[s] clamped to the
		// list, so with 2 mission types and 4 areas, areas 2 and 3 both reuse missionType[1].
		for(int s=0;s<levelCreator.motorGetOnAreaList.Count;s++)
		{
            peopleList.AddRange( levelCreator.motorGetOnAreaList[s].CreatePeople (levelPeoplePrefabLoader, 1));
            levelCreator.motorGetOnAreaList[s].customerList[0].pizzaType = this.currentLevelData.missionType[Mathf.Clamp(s, 0, this.currentLevelData.missionType.Count - 1)];


		}
	
        // All areas are hidden and the index reset, so ShowNextMissionGetOn reveals only area 0
        // and overwrites time and currentFee with that area's values.
        levelCreator.HideAllArea();
		currentMissionIndex=-1;
        ShowNextMissionGetOn();
		// The vehicle prefab is chosen by the user's current car name and spawned carUpOffset
		// above the start point.
		GameObject busObject=(GameObject)Object.Instantiate(Resources.Load("Bus/"+Main.Sington().GetUserData().nowcar),levelCreator.startPoint.position+Vector3.up*carUpOffset,levelCreator.startPoint.rotation);
        userCar=busObject.GetComponent<RCCCarControllerV2>();
        busRoadInfo=busObject.GetComponentInChildren<BusRoadInfo>();
		busRoadInfo.deliver=Instantiate(Resources.Load<PizzaDeliver>("PizzaDeliver"));
		busRoadInfo.deliver.InitPizza();
        busRoadInfo.deliver.userCar=userCar;
        driverParent=userCar.transform.FindChild("Chassis/Driver");
        // worldPositionStays is false so the deliverer takes the seat's local pose, and that pose
        // is saved before driving state is switched on.
        busRoadInfo.deliver.transform.SetParent(driverParent, false);
        busRoadInfo.deliver.drivingTransform.SaveInfo(busRoadInfo.deliver.transform,true);
        busRoadInfo.deliver.SetDrivingState(true);
        // The car stays inactive for carEnableDelay seconds before being enabled.
        ToggleCar(false);
        DOVirtual.DelayedCall(carEnableDelay, delegate() {
            ToggleCar(true);
        }, false);
       
		levelCreator.startPoint.gameObject.SetActive(false);
		if(levelCreator.finalPoint!=null)
		{
			levelCreator.finalPoint.gameObject.SetActive(false);
		}
	
		arrowPositionList=userCar.gameObject.GetComponentInChildren<ArrowPositionList>();
		trafficCtrlCenter.playerTarget=busObject.transform;
		npcCenter.playerTarget=busObject.transform;
		// Every get-on area position plus the car's spawn position is handed to the NPC center for
		// culling.
		List<Vector3> areaPosition = new List<Vector3>();
		for(int i=0;i<levelCreator.motorGetOnAreaList.Count;i++)
		{
			areaPosition.Add (levelCreator.motorGetOnAreaList[i].transform.position);
		}
        areaPosition.Add(busObject.transform.position);
		npcCenter.InitNpcAreaListBarrierTypes ();
		npcCenter.CullAreaList (areaPosition);
		uiCtrl.pizzaBox.gameRule=this;
		uiCtrl.pizzaBox.Init();
		// Passing true makes the camera snap to its target on the first frame instead of easing
		// there.
		ChangeCameraByName (cameraList[nowCameraIndex],true);
		if (Main.Sington().GetUserData().nowlevel == 2) {
			DG.Tweening.DOVirtual.DelayedCall (2f, delegate {
				ShowTip2();
			}, false);
		}
        // currentMissionIndex is 0 here; if the car spawns within 3 units of the first area,
        // control starts disabled.
        if (Vector3.Distance(userCar.transform.position, levelCreator.motorGetOnAreaList[currentMissionIndex].transform.position) < 3f)
        {
            userCar.canControl = false;
        }

		FreshGoodCount (null);
		DOVirtual.DelayedCall (1f, delegate()
		{
			InitMusic();
		});
		// This shares the flag with CheckBusParkMissionComplete, so on level 1 the start tip
		// replaces the later ShowTip1.
		if (!showLevelOneFirstStationComplete) {
			if(level==1)
			{
				DG.Tweening.DOVirtual.DelayedCall(1f,delegate{
					ShowTip_H_1();
				}, false);
				showLevelOneFirstStationComplete=true;
			}
		}
    }

    public void ToggleCar(bool active)
    {
        if (userCar != null)
        {
            userCar.gameObject.SetActive(active);
        }
    }
   
	/// <summary>
	/// Increments the index even when no area is left, so it returns false once every area is used,
	/// and the caller treats that as the end of the missions.
	/// </summary>
	public bool ShowNextMissionGetOn()
	{
		bool shown=false;
		currentMissionIndex++;
		if(currentMissionIndex<levelCreator.motorGetOnAreaList.Count)
		{
			levelCreator.motorGetOnAreaList[currentMissionIndex].gameObject.SetActive(true);
			levelCreator.motorGetOnAreaList[currentMissionIndex].customerList[0].soundTrigger.enabled=true;
			// Time and base fee are clamped to the last entry, so a short missionTimeList or
			// missionBaseFeeList reuses its final value.
			time=currentLevelData.missionTimeList[Mathf.Clamp(currentMissionIndex,0,currentLevelData.missionTimeList.Count-1)];
		currentFee=currentLevelData.missionBaseFeeList[Mathf.Clamp(currentMissionIndex,0,currentLevelData.missionBaseFeeList.Count-1)];
			shown=true;
		}
		return shown;
	}

	void ShowTip_H_1(){
		Object.Instantiate(Resources.Load("Tip_H_1"));
	}
	void ShowTip1()
	{
	}
	void ShowTip1Two()
	{
	}
	public void ShowTip2(){
	}
	public void ShowTip2Two(){
	}
	public void ShowTipCollider(){
	}
    void Update()
    {
		// Every frame, each vehicle detail control is switched to match the follow camera's
		// first-person state.
		for(int v=0;v<vehicleDetailControls.Length;v++)
		{
			vehicleDetailControls[v].ToggleFirstCameraView(followCamera.isFirstPerson);
		}
		// Caps reverse speed: with maxspeed 120 and backwardSpeedMaxPercent 0.5, reversing above
		// 60 resets the velocity magnitude to 120/3*0.5 = 20 in its current direction.
		if (userCar.GetMotorInput < -0.05 && userCar.speed>userCar.maxspeed*backwardSpeedMaxPercent) {
			userCar.Rigidbody.velocity=userCar.Rigidbody.velocity.normalized*(userCar.maxspeed/3f*backwardSpeedMaxPercent);
		}
		// The interval only pauses the timer; reaching zero does nothing extra.
		if (missionIntervalLeft > 0f) {
			missionIntervalLeft -= Time.deltaTime;
			if(missionIntervalLeft <= 0f)
			{
			}
		}
		if(!EditorLevel)
		{
			// The timer runs only while the car is drivable, the level is undecided and no fee
			// interval is pending; it clamps at 0.
			if(userCar.canControl && !isFail&&!iswin&& missionIntervalLeft <= 0f)
			{
				if(time>0f)
				{
					time -= Time.deltaTime;
					if(time<0f)
					{
						time=0f;
					}
					
				}
				else
				{
					// Once time is up, each boarded passenger's hurryUpSound is played and then
					// cleared, and complaint grows by timeOutComplaintSpeed per second.
					for(int t=0;t<busRoadInfo.currentGetInList.Count;t++)
					{
						busRoadInfo.currentGetInList[t].PlaySound(busRoadInfo.currentGetInList[t].hurryUpSound);
						busRoadInfo.currentGetInList[t].hurryUpSound=string.Empty;
					}
					currentComplaintValue+=currentLevelData.timeOutComplaintSpeed*Time.deltaTime;
				}
			}
			
			
		}
		else{
			// In editor levels time just records elapsed seconds.
			time+=Time.deltaTime;
		}
		// This runs in editor levels too; setting isFail first ensures ShowFail is called only
		// once.
		if(currentComplaintValue>=currentLevelData.maxComplaintValue&&caculateComplaint&&!isFail)
		{
			isFail=true;
			ShowFail();
		}
    }
	/// <summary>
	/// Hides the controls, sets TimeManager.scale to 0 and opens the fail panel; the ad call is
	/// guarded as in Awake.
	/// </summary>
	void ShowFail()
	{
		try
		{
			SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
		}
		catch
		{
			Debug.Log ("ShowInterstisialAdmob Error");
		}
        NotificationCenter.DefaultCenter.PostNotification(this, "HideControlButtons");
        TimeManager.scale=0f;
		uiCtrl.OpenFail ();
	}
	/// <summary>
	/// Stops the car and raises both waiting flags. After 0.2 s it shows the pizza box for the
	/// first customer of the current park mission, and after 1 s the skip button.
	/// </summary>
	void ParkComplete(NotificationCenter.Notification note)
	{
		MasterAudio.PlaySound("vehicleBrake");
        userCar.canControl = false;

		busPeopleGoInFlag = true;
		busPeopleGooffFlag = true;

		DG.Tweening.DOVirtual.DelayedCall (0.2f, delegate() {
			uiCtrl.pizzaBox.ShowPizzaBox(busRoadInfo.currentParkMission.customerList [0]);
		}
      );
		DG.Tweening.DOVirtual.DelayedCall (1f, delegate() {
			uiCtrl.ToggleSkipButton(true);
		}, false
      );

    }

	/// <summary>
	/// Example with missionInterval 5, time 12, TimeLeftRewardRatio 2, base fee 10 on a level other
	/// than 1: time tweens to 0 and currentFee to 34 over about 1.67 s, then about 2.17 s in
	/// totalFee rises by 34 and currentFee returns to 0.
	/// </summary>
	public void ShowMissionFeeCaculate(){
		missionIntervalLeft=missionInterval;
		float waiteTime = 0f;
		float addFee = 0f;
		

		if(level==1)
		{
			DG.Tweening.DOVirtual.DelayedCall(0.05f,delegate{
				ShowTip1Two();
			}, false);
			waiteTime=0.2f;
		}
		DG.Tweening.DOVirtual.DelayedCall (waiteTime, delegate() {
			uiCtrl.ShowHappyFace();
		}, false);
		DG.Tweening.DOVirtual.DelayedCall (waiteTime, delegate() {
			UITween.SetTweenShow ("AddFeeToTotal");
		}, false);
		tempCurrentFee = currentFee;
		DG.Tweening.DOVirtual.DelayedCall (waiteTime, delegate() {
			busRoadInfo.PlayThankYouSound();
		},true);
		if(time>0f)
		{
			// SetUpdate(false) keeps these tweens on scaled time, while the thank-you call above
			// passes true to ignore time scale.
			DOTween.To(() => time, x => time = x, 0f, missionIntervalLeft/3f).SetDelay(waiteTime).SetUpdate(false);
			addFee=time*currentLevelData.TimeLeftRewardRatio;
				DOTween.To(() => currentFee, x => currentFee= x, currentFee+addFee, missionIntervalLeft/3f).SetDelay(waiteTime).SetUpdate(false);
				DOTween.To(() => tempCurrentFee, x => tempCurrentFee= x, tempCurrentFee+addFee, missionIntervalLeft/3f).SetDelay(waiteTime).SetUpdate(false);
			waiteTime+=missionIntervalLeft/3f;
		}
		waiteTime+=0.5f;
		// currentFee is read before any tween has advanced, so this is the base fee plus the time
		// bonus, 10 + 24 = 34 in the example.
		addFee=currentFee+addFee;
		DG.Tweening.DOVirtual.DelayedCall (waiteTime, delegate() {
			UITween.ShowTween ("AddFeeToTotal");
		}, false);
		DG.Tweening.DOVirtual.DelayedCall (waiteTime, delegate() {
			MasterAudio.PlaySound("GetCash");
		}, false);
		DOTween.To(() => totalFee, x => totalFee = x, totalFee+(int)addFee, missionIntervalLeft/3f).SetDelay(waiteTime).SetUpdate(false);
		DOTween.To(() => currentFee, x => currentFee= x, 0f, missionIntervalLeft/3f).SetDelay(waiteTime).SetUpdate(false);
	}
	/// <summary>
	/// Clears the get-in flag; completion waits until the get-off flag is also cleared.
	/// </summary>
	void BusPeopleGoInOver(NotificationCenter.Notification note)
	{
		busPeopleGoInFlag = false;
		CheckBusParkMissionComplete ();
	}

	void BusPeopleGoOffOver(NotificationCenter.Notification note)
	{
		// Repositions the deliverer and customer before clearing the get-off flag.
		busRoadInfo.AdjustDeliverAndCustomerPositon ();
		busPeopleGooffFlag = false;
		CheckBusParkMissionComplete ();
	}


	/// <summary>
	/// Returns at once unless both waiting flags are clear. Otherwise it fades, restores driving
	/// state after half a second, gives control back and shows the next area; with no areas left it
	/// wins at once when there is no finalPoint, or activates finalPoint.
	/// </summary>
	public void CheckBusParkMissionComplete()
	{
		if(busPeopleGoInFlag||busPeopleGooffFlag)
		{
			return;
		}
		FadeEffect.DoFade (0.5f, null, string.Empty, 0f);
		DG.Tweening.DOVirtual.DelayedCall (0.5f, delegate() {
			busRoadInfo.deliver.SetDrivingState (true);
		});
		ToggleCameraTarget (true);
		UITween.HideTween ("OpenBusDoor");
		UITween.HideTween ("OpenBackDoor");
		SoundsStmosphere.Instance.CloseBusDoor ();
		if(!showLevelOneFirstStationComplete)
		{
			if(level==1)
			{
				DG.Tweening.DOVirtual.DelayedCall(1f,delegate{
					ShowTip1();
				}, false);
				showLevelOneFirstStationComplete=true;
			}
		}
		uiCtrl.ToggleSkipButton(false);
		userCar.canControl = true;
		DG.Tweening.DOVirtual.DelayedCall(0.5f,delegate{
			ChangeCameraByName(cameraList[nowCameraIndex]);
		});
		if(!ShowNextMissionGetOn())
		{
			if(levelCreator.finalPoint==null)
			{
				MissionComplete(null);
			}
			else{
				levelCreator.finalPoint.gameObject.SetActive(true);
			}
		}
		else if(level==2&&!showLevelTwoFirstOffComplete)
		{
			DG.Tweening.DOVirtual.DelayedCall(1f,delegate{
				ShowTip2Two();
			}, false);
			showLevelTwoFirstOffComplete=true;
		}
		FreshGoodCount (null);
	}

	/// <summary>
	/// Setting iswin stops the mission timer in Update.
	/// </summary>
	void MissionComplete(NotificationCenter.Notification note)
	{
		iswin = true;
		MissionCompleteWithDelay ();
	}
	void MissionCompleteWithDelay(){
        NotificationCenter.DefaultCenter.PostNotification(this, "HideControlButtons");
        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
        userCar.canControl = false;
		MasterAudio.StopAllPlaylists();
		MasterAudio.PlaySound("LevelComplete");
		// ShowWinUI runs 2 s after the level-complete sound starts.
		DG.Tweening.DOVirtual.DelayedCall (2f, ShowWinUI);

	}

	/// <summary>
	/// The notification data under "RideCar" holds a RideTriger; the camera switches to Camera2 and
	/// follows that trigger's car.
	/// </summary>
	void RideCar(NotificationCenter.Notification note)
	{
		player.SetActive (false);
        followCamera.ChangeCameraByName("Camera2");
        followCamera.target=((RideTriger)note.data["RideCar"]).car.transform;
    }
	void UnRideCar(NotificationCenter.Notification note)
	{
		player.SetActive (true);
        // On leaving a car, the player reappears at the trigger's position and the camera follows
        // them again.
        player.transform.position=((RideTriger)note.data["RideCar"]).transform.position;
	
		followCamera.ChangeCameraByName("Camera1");
		followCamera.target=player.transform;
    }
	/// <summary>
	/// Freezes play and opens the win panel with the stars and the "winOver" tween hidden until
	/// they are shown below.
	/// </summary>
	void ShowWinUI(){
		try
		{
			SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
		}
		catch
		{
			Debug.Log ("ShowInterstisialAdmob Error");
		}
		TimeManager.scale=0f;
		uiCtrl.OpenWin ();
		UITween.SetTweenHide ("winOver");
		UITween.SetTweenHide ("Star1");
		UITween.SetTweenHide ("Star2");
		UITween.SetTweenHide ("Star3");
		int gamePoint = 0;
		float ratio = 1f;
		// The three thresholds are checked independently; each fee strictly exceeded adds a star
		// and 0.3 s to ratio. For example, totalFee 250 with thresholds 100, 200 and 300 gives 2
		// stars and ratio 1.6.
		if(totalFee > Main.Sington().GetNowLevelData(level).g1stFee)
		{
			ratio += 0.3f;
			UITween.ShowTween("Star1");
			gamePoint++;
		}
		if(totalFee > Main.Sington().GetNowLevelData(level).g2stFee)
		{
			UITween.ShowTween("Star2");
			ratio += 0.3f;
			gamePoint++;
			
		}
		if(totalFee > Main.Sington().GetNowLevelData(level).g3stFee)
		{
			UITween.ShowTween("Star3");
			ratio += 0.3f;
			gamePoint++;
		}
		
		int starFee = 0;
		int newStars = 0;
		// Only stars above the level's recorded nowStars are paid. Going from 1 to 3 stars pays 2
		// × money, and nowStars is only ever raised here.
		if(gamePoint > Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars)
		{
			newStars = gamePoint - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars;
			starFee = (gamePoint - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars) * Main.Sington().GetNowLevelData(level).money;
			Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars = gamePoint;
		}
		
		// The next level is unlocked if data exists for it.
		GameDataEditor.GDELevelDataData nextLevelData = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1);
		if(nextLevelData != null)
		{
			nextLevelData.isunlcok = true;
		}
		uiCtrl.SetWinInfo ("x"+newStars,"x"+Main.Sington().GetNowLevelData(level).money,starFee,"x"+totalFee.ToString(),"x1",totalFee);
		// The balance gains starFee plus totalFee.
		Main.Sington().GetUserData().money += starFee + totalFee;

		// More stars delay the final tween longer, by 1.6 s in the example above.
		DG.Tweening.DOVirtual.DelayedCall (ratio, delegate() {
			UITween.ShowTween ("winOver");
		});
		if (totalFee > currentLevelData.MaxFeeRecord) {
			currentLevelData.MaxFeeRecord=totalFee;
		}
		// The buy-car prompt appears for the first locked car the new balance can afford, and the
		// loop stops there.
		List<string> carKeys = Main.Sington().GetKeysBySchema("Car");
		for(int t=0;t<carKeys.Count;t++)
		{
			GameDataEditor.GDECarData carData;
			GameDataEditor.GDEDataManager.DataDictionary.TryGetCustom(carKeys[t], out carData);
			if(!carData.isunlcok)
			{
				if(Main.Sington().GetUserData().money>=carData.money)
				{
					DG.Tweening.DOVirtual.DelayedCall (ratio, delegate() {
						UITween.ShowTween("ToBuyNewCar");
					});
					break;
				}
			}
		}
		// The rate tween stays hidden until RatemeLevelHandler runs the callback, which is
		// scheduled ratio + 0.5 s after the win.
		UITween.HideTween ("RateOver");
		DG.Tweening.DOVirtual.DelayedCall (ratio+0.5f, delegate() {
			RatemeLevelHandler.GetInstance().CompleteLevel(this.level.ToString(),delegate{
				UITween.ShowTween ("RateOver");
			});
		});
	}
	/// <summary>
	/// Inspector-only helper that reports a random level id to RatemeLevelHandler.
	/// </summary>
	[ContextMenu("AddLevelId")]
	public void AddLevelId(){
		RatemeLevelHandler.GetInstance().CompleteLevel(UnityEngine.Random.Range(int.MinValue,int.MaxValue).ToString(),delegate{
			MessageBox.ShowTip("Show Button",  "OK");
		} );
	}
	void HitSomeThing(NotificationCenter.Notification note)
	{
		
	}

    public string deliverCameraViewName=string.Empty;
	/// <summary>
	/// Ignored while the car is not drivable; otherwise it cycles through cameraList and wraps back
	/// to 0 after the last entry.
	/// </summary>
	public void CameraNextChange()
	{
        if (userCar.canControl == false) return;
			nowCameraIndex++;
			if(nowCameraIndex==cameraList.Length)
			{
				nowCameraIndex=0;
			}
			ChangeCameraByName(cameraList[nowCameraIndex]);
	}
	/// <summary>
	/// Only works while driving; TimeManager.scale is set to 0 until HidePause sets it back to 1.
	/// </summary>
	public void ShowPause()
	{
        if (userCar.canControl == false) return;


        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
        TimeManager.scale=0f;
        uiCtrl.OpenPause();
    }
	public void HidePause()
	{
		TimeManager.scale=1f;
		uiCtrl.ClosePause ();
	}
	void PlayMusic(){
		MasterAudio.StartPlaylist("InGame");
		MasterAudio.TriggerRandomPlaylistClip ();
	}

	/// <summary>
	/// The playlist index persists in PlayerPrefs. ChangeMusic stores (index + 1) mod the list
	/// length, so with 3 lists index 2 goes to 0.
	/// </summary>
	public void InitMusic(){
        currentPlayListIndex=PlayerPrefs.GetInt("currntPlayListIndex",0);
		PlayMusicByPlaylistName (gameMusicPlayList[currentPlayListIndex]);
		uiCtrl.currenMusicStateText.text=gameMusicPlayList[currentPlayListIndex];
	}
	static void PlayMusicByPlaylistName(string MusicName)		
	{
		MasterAudio.StartPlaylist(MusicName);
	}
	public void ChangeMusic()
	{
		PlayerPrefs.SetInt("currntPlayListIndex",(currentPlayListIndex+1)%gameMusicPlayList.Length);
		InitMusic ();
	}

	/// <summary>
	/// Every scene exit resets TimeManager.scale to 1, because pause, win and fail set it to 0.
	/// </summary>
	public void OnMenu() {
		TimeManager.scale=1f;
        Loading.LoadScene("Cover", "Loading");
    }

	public void OnLevelSelect() {
		TimeManager.scale=1f;
        Loading.LoadScene("Garage", "Loading");
    }
		
	public void OnReset() {
		TimeManager.scale=1f;
        Loading.LoadScene(Application.loadedLevelName, "Loading");
	}

	/// <summary>
	/// With no data for the next level this goes to the Cover scene and leaves nowlevel unchanged;
	/// otherwise it advances nowlevel and opens the Garage.
	/// </summary>
	public void OnNextLevel() {
		if(Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel+1)==null)
		{
			Loading.LoadScene("Cover", "Loading");
			return;
		}
		Main.Sington().GetUserData().nowlevel++;
        Loading.LoadScene("Garage", "Loading");
	}
	
	
	/// <summary>
	/// Area count minus the index, clamped to [0, count]. With 4 areas, index 1 gives 3, and the
	/// start value of -1 gives 5, clamped to 4.
	/// </summary>
	[ContextMenu("MissionLeftCount")]
	public int MissionLeftCount(){
		return Mathf.Clamp(levelCreator.motorGetOnAreaList.Count-currentMissionIndex,0,levelCreator.motorGetOnAreaList.Count);
	}
	/// <summary>
	/// "Camera2" follows the CameraTarget2 child and every other view follows CameraTarget; the
	/// dashboard is hidden in first-person views.
	/// </summary>
	public void ChangeCameraByName(string targetCameraName,bool ignoreTimedeltaTime=false)
	{
		if(targetCameraName=="Camera2")
		{
			followCamera.target=userCar.transform.FindChild("CameraTarget2");
		}
		else
		{
			followCamera.target=userCar.transform.FindChild("CameraTarget");
		}
		followCamera.ChangeCameraByName (targetCameraName);
		if(ignoreTimedeltaTime){
			followCamera.UpdateCamera(true);
		}
		if(followCamera.isFirstPerson)
		{
			UITween.HideTween("UIDashboard");
		}
		else{
			UITween.ShowTween("UIDashboard");
		}
	}
	
	/// <summary>
	/// Counts the spawned people whose HasGetOn is true; peopleList is filled only in Start.
	/// </summary>
	public int GetCurrentInCarDancePeople()
	{
		int peoples = 0;
		for(int p = 0;p < peopleList.Count;p++)
		{
			if(peopleList[p].HasGetOn())
			{
				peoples++;
			}
		}
		return peoples;
	}
	public int GetTotalPeople()
	{
        return peopleList.Count;
	}
	public void FreshGoodCount(NotificationCenter.Notification note)
	{
        uiCtrl.SetGoodInfo (GetCurrentInCarDancePeople (), GetTotalPeople ());
	}

	/// <summary>
	/// A pending park mission takes priority over the final park mission. Its skip runs after the
	/// 0.5 s fade regardless of time scale, and the button is hidden in every case.
	/// </summary>
	public void OnSkipButtonClick()
	{
		if (currentParkingMission != null) {
			FadeEffect.DoFade(0.5f,null,string.Empty,0f);
			DG.Tweening.DOVirtual.DelayedCall(0.5f,delegate {
				currentParkingMission.SkipGetIn ();
			},true);
		} else if (busRoadInfo.currentFianlParkMission != null) {
			FadeEffect.DoFade(0.5f,null,string.Empty,0f);
			DG.Tweening.DOVirtual.DelayedCall(0.5f,delegate {
				busRoadInfo.currentFianlParkMission.SkipGetIn ();
			},true);
		}
		uiCtrl.ToggleSkipButton (false);
	}

    /// <summary>
    /// Chooses the day or night scene from user data.
    /// </summary>
    public static void LoadCurrentLevel()
    {
        if (Main.Sington().GetUserData().isDayTime)
        {
			Loading.LoadScene("ingameDay", "Loading");
        }
        else
        {
			Loading.LoadScene("ingameNight", "Loading");
        }
    }
    public List<GameObject> collisionDestroyList = new List<GameObject>();
    /// <summary>
    /// Returns true only the first time an object is added, so a barrier hit repeatedly before it
    /// is destroyed gets only one Destroy call.
    /// </summary>
    public bool AddGameObjectToDestroylist(GameObject targetObject)
    {
        bool added=false;
        ExtensityMethod.ClearNullItem(ref collisionDestroyList);
        if (!collisionDestroyList.Contains(targetObject))
        {
            collisionDestroyList.Add(targetObject);
            added = true;
        }
        return added;
    }
    public string[] cameraList;
	/// <summary>
	/// The collider's layer name selects the barrier rule, and only impacts at least as fast as its
	/// minRelativeVelocity count. A hit adds complaint, can stop the car dead or schedule the
	/// object's destruction, and shows an angry face only while passengers are aboard.
	/// </summary>
	public void OnCollisionEnterbarrier(Collision collision, Vector3 relativeVelocity)
	{
        string collisionLayerName = LayerMask.LayerToName(collision.collider.gameObject.layer);
        GameDataEditor.GDEBarrierItemTypeData barrierType = CollisionBarrierType(collisionLayerName);
        if (barrierType!=null&&barrierType.minRelativeVelocity <= relativeVelocity.magnitude)
        {
			// The collision tip is scheduled at most once per level, and only on levels 1 and 2.
			if(level==1||level==2)
			{
				if(!showLevelFirstColliderComplete)
				{
					showLevelFirstColliderComplete=true;
					DG.Tweening.DOVirtual.DelayedCall(1f,delegate{
						ShowTipCollider();
					}, false);
				}
			}
            currentComplaintValue += barrierType.complaintValue;
            if (barrierType.StaticFlag)
            {
                userCar.Rigidbody.velocity = Vector3.zero;
            }
            if (barrierType.destoryFlag)
            {
                if (AddGameObjectToDestroylist(collision.gameObject))
                {
                    Destroy(collision.gameObject, barrierType.destoryDelay);
                }
            }
            if (busRoadInfo.currentGetInList.Count > 0)
            {
                uiCtrl.ShowAngryFace();
            }
        }
	}

    /// <summary>
    /// Linear search by Key where the first match wins; a null result makes the collision be
    /// ignored.
    /// </summary>
    public GameDataEditor.GDEBarrierItemTypeData CollisionBarrierType(string layerName)
    {
        for (int v = 0; v < barrierItemTypes.Count; v++)
        {
            if (layerName == barrierItemTypes[v].Key)
            {
                return barrierItemTypes[v];
            }
		}
        return null;
    }

	/// <summary>
	/// Returns the last index whose threshold the complaint reaches. With thresholds [0, 30, 60], a
	/// complaint of 45 gives 1, and a value below every threshold gives 0.
	/// </summary>
	public int GetCurrentComplaintLevel()
	{
		int complaintLevel = 0;
		for (int t=0;t<currentLevelData.complaintLevelValues.Count;t++) {
			if(currentComplaintValue>=currentLevelData.complaintLevelValues[t])
			{
				complaintLevel=t;
			}
		}
		return complaintLevel;
	}


	/// <summary>
	/// Does nothing unless deliverCameraViewName has been set. When drivingFlag is false, the
	/// target is reassigned to the deliverer after ChangeCameraByName has pointed it at the car.
	/// </summary>
	public void ToggleCameraTarget(bool drivingFlag){
        if (deliverCameraViewName.Length == 0) return;
        ChangeCameraByName(drivingFlag ? cameraList[nowCameraIndex] : deliverCameraViewName);
        if (drivingFlag == false){  
            followCamera.target=busRoadInfo.deliver.transform;
		}
	}

}
