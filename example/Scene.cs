/*
 * Builds the in-game scene and the prefabs the game loads, then drives it. Start resets the data
 * and calls Build. Do turns one command into the call, message or notification that the player,
 * the physics or the hand-over would make. State reads the rule and the UI into one line. All
 * three share the static rule, so Start must run before Do, which reads rule without a check.
 * After each command, Do compares the scene name with loadedScene, so it can rebuild or clear the
 * objects when the game has moved to another scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;

// The host's part, which Unity and the rest of the game would do: the in-game scene, the prefabs in
// Resources, the layer names, the frame loop, and what the player, the physics and the hand-over do.
public static class Scene
{
	/// <summary>
	/// After Engine.Clear this object counts as destroyed, so the overloaded operator makes rule ==
	/// null true and State shows only the scene and the money.
	/// </summary>
	public static CarParkGameRule rule;
	/// <summary>
	/// The scene name at the last Build or change, checked after each command to notice a load by
	/// the game.
	/// </summary>
	static string loadedScene;

	// A new game: the data as shipped, at the level asked for (0 keeps the data's).
	public static void Start(int level)
	{
		// Init rebuilds the data and the item caches, so values the game changed in an earlier
		// game are dropped.
		GDEDataManager.Init("gde_data");
		if (level > 0)
		{
			// The cached UserData object keeps this value, because TryGetCustom returns that same
			// object on later reads.
			Main.Sington().GetUserData().nowlevel = level;
		}
		// Prefs and the time scale are static and outlive a game. With a time scale of 0,
		// deltaTime is 0 and the clock would not advance.
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1f;
		Build();
	}

	public static void Build()
	{
		// Components and shown UI names are static too, so clearing them first keeps old
		// behaviours from running in the new scene.
		Engine.Clear();
		UITween.shown.Clear();
		Application.LoadLevel(Main.Sington().GetUserData().isDayTime ? "ingameDay" : "ingameNight");
		loadedScene = Application.loadedLevelName;
		// Barrier types take the layers from 8 up, in data order, so a layer's name is its barrier
		// type's key. The array holds 32 names, so at most 24 types fit.
		LayerMask.layerNames[0] = "Default";
		List<GDEBarrierItemTypeData> barriers = Main.Sington().GetAllItems<GDEBarrierItemTypeData>("BarrierItemType");
		for (int i = 0; i < barriers.Count; i++)
		{
			LayerMask.layerNames[8 + i] = barriers[i].Key;
		}

		// Prefabs are live objects of this scene, reached by path through Resources.assets and
		// copied by Instantiate.
		DancePeople people = Make<DancePeople>("Customer");
		people.soundTrigger = people.gameObject.AddComponent<Collider>();
		people.hurryUpSound = "HurryUp";
		LevelMap map = Make<LevelMap>("Map");
		map.peoplePrefabLoader = Make<PeoplePrefabLoader>("People", map.transform);
		map.peoplePrefabLoader.peoplePrefabs.Add(people);
		// Levels are read from 1 up until a number has no data item: items Level1 to Level3 give
		// three level prefabs.
		for (int n = 1; Main.Sington().GetNowLevelData(n) != null; n++)
		{
			LevelCreator level = Make<LevelCreator>("Level" + n);
			level.levelMap = map;
			level.startPoint = Child("StartPoint", level.transform);
			for (int s = 0; s < Main.Sington().GetNowLevelData(n).missionTimeList.Count; s++)
			{
				// One pickup area for each mission time, set 100 apart along z, so the third area
				// sits at z 300.
				BusParkMission area = Make<BusParkMission>("Area" + s, level.transform);
				area.transform.position = new Vector3(0f, 0f, 100f * (s + 1));
				level.motorGetOnAreaList.Add(area);
			}
			if (n > 1)
			{
				level.finalPoint = Child("FinalPoint", level.transform);
			}
			Resources.assets["Level/Level" + n] = level.gameObject;
		}
		foreach (string key in Main.Sington().GetKeysBySchema("Car"))
		{
			RCCCarControllerV2 car = Make<RCCCarControllerV2>(key);
			car.gameObject.AddComponent<Rigidbody>();
			car.gameObject.AddComponent<Collider>();
			car.gameObject.AddComponent<BusRoadInfo>();
			car.gameObject.AddComponent<ArrowPositionList>();
			// PizzaDeliver.SetDrivingState finds this Chassis/Driver path with FindChild to seat
			// the deliverer.
			Child("Driver", Child("Chassis", car.transform)).localPosition = new Vector3(0f, 1f, 0f);
			Child("CameraTarget", car.transform);
			Child("CameraTarget2", car.transform).localPosition = new Vector3(0f, 0f, 5f);
			Resources.assets["Bus/" + key] = car.gameObject;
		}
		Resources.assets["PizzaDeliver"] = Make<PizzaDeliver>("PizzaDeliver").gameObject;
		Resources.assets["Tip_H_1"] = new GameObject("Tip_H_1");

		SmoothFollow camera = Make<SmoothFollow>("Camera");
		// Views and offsets pair by index, because SmoothFollow looks up the offset by the view's
		// index: Camera2 follows at (0, 10, -15).
		camera.views = new string[] { "Camera1", "Camera2", "FirstPerson", "Deliverer" };
		camera.offsets = new Vector3[] { new Vector3(0f, 3f, -6f), new Vector3(0f, 10f, -15f), new Vector3(0f, 1.5f, 0f), new Vector3(0f, 2f, -3f) };
		camera.firstPersonView = "FirstPerson";
		CarParkUICtrl ui = Make<CarParkUICtrl>("UI");
		ui.pizzaBox = Make<PizzaBox>("PizzaBox", ui.transform);
		ui.pizzaBox.orderText = Make<Text>("Order", ui.transform);
		ui.currenMusicStateText = Make<Text>("Music", ui.transform);
		ui.levelText = Make<Text>("Level", ui.transform);
		ui.goodText = Make<Text>("Good", ui.transform);
		// Six texts, one for each value that SetWinInfo writes.
		ui.winInfoTexts = new Text[6];
		for (int i = 0; i < ui.winInfoTexts.Length; i++)
		{
			ui.winInfoTexts[i] = Make<Text>("WinInfo" + i, ui.transform);
		}
		VehicleDetailControl dashboard = Make<VehicleDetailControl>("Dashboard");
		dashboard.details = new GameObject("Cockpit");
		BarrierNpcCenter npcCenter = Make<BarrierNpcCenter>("NpcCenter");
		// This is -1 when no barrier type has the key Pedestrian.
		npcCenter.npcLayer = Array.IndexOf(LayerMask.layerNames, "Pedestrian");
		for (int i = 0; i < 2; i++)
		{
			npcCenter.npcAreaList.Add(Child("NpcArea" + i, npcCenter.transform).gameObject);
			npcCenter.npcAreaList[i].transform.position = new Vector3(10f, 0f, 50f + 50f * i);
		}

		rule = Make<CarParkGameRule>("GameRule");
		rule.followCamera = camera;
		rule.uiCtrl = ui;
		rule.vehicleDetailControls = new VehicleDetailControl[] { dashboard };
		rule.trafficCtrlCenter = Make<TrafficCtrlCenter>("TrafficCenter");
		rule.npcCenter = npcCenter;
		rule.player = new GameObject("Player");
		rule.cameraList = new string[] { "Camera1", "Camera2", "FirstPerson" };
		rule.deliverCameraViewName = "Deliverer";
		rule.gameMusicPlayList = new string[] { "CityPop", "Jazz", "Rock" };
		rule.caculateComplaint = true;
		// frameTime over frameTime rounds to one frame, so each behaviour built here gets Awake,
		// Start and one Update before the first command.
		Engine.Run(Engine.frameTime);
	}

	// One command of the player, the physics or the hand-over.
	public static void Do(string line)
	{
		// An empty line becomes an unknown command. A missing argument, as in wait with no
		// seconds, throws IndexOutOfRangeException, which Program catches and prints.
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		NotificationCenter center = NotificationCenter.DefaultCenter;
		BusRoadInfo car = rule.busRoadInfo;
		switch (word.Length == 0 ? string.Empty : word[0])
		{
			case "wait":
				// Seconds become frames of 1/64 s, so wait 0.5 runs 32 frames.
				Engine.Run(Number(word[1]));
				break;
			case "park":
				// Sends the car's collider to the current mission's area, as entering its trigger
				// would. BusParkMission then finds BusRoadInfo on that object.
				rule.levelCreator.motorGetOnAreaList[rule.currentMissionIndex].gameObject.SendMessage("OnTriggerEnter", car.gameObject.GetComponent<Collider>());
				break;
			case "gooff":
				center.PostNotification(car.currentParkMission, "BusPeopleGoOffOver");
				break;
			case "goin":
				// Boarding is done first, then its end is posted.
				car.currentParkMission.GetIn();
				center.PostNotification(car.currentParkMission, "BusPeopleGoInOver");
				break;
			case "fee":
				rule.ShowMissionFeeCaculate();
				break;
			case "skip":
				rule.OnSkipButtonClick();
				break;
			case "hit":
				Collider barrier = new GameObject("Barrier").AddComponent<Collider>();
				// An unknown layer name gives -1, which Max turns into layer 0, Default.
				barrier.gameObject.layer = Math.Max(0, Array.IndexOf(LayerMask.layerNames, word[1]));
				// The third word is the relative velocity along z, as in hit Pedestrian 8.
				rule.OnCollisionEnterbarrier(new Collision { collider = barrier }, new Vector3(0f, 0f, Number(word[2])));
				break;
			case "reverse":
				// The backward input holds for one frame, then goes back to 0. The velocity stays
				// as it was set.
				rule.userCar.GetMotorInput = -1f;
				rule.userCar.Rigidbody.velocity = new Vector3(0f, 0f, -Number(word[1]));
				Engine.Run(Engine.frameTime);
				rule.userCar.GetMotorInput = 0f;
				break;
			case "camera":
				rule.CameraNextChange();
				break;
			case "follow":
				rule.ToggleCameraTarget(word[1] == "car");
				break;
			case "pause":
				rule.ShowPause();
				break;
			case "resume":
				rule.HidePause();
				break;
			case "music":
				rule.ChangeMusic();
				break;
			case "ride":
			case "unride":
				RideTriger trigger = new GameObject("RideTrigger").AddComponent<RideTriger>();
				trigger.car = rule.userCar;
				// The trigger sits 2 units to the right of the car, and the notification carries
				// it under the key RideCar.
				trigger.transform.position = rule.userCar.transform.position + new Vector3(2f, 0f, 0f);
				center.PostNotification(trigger, word[0] == "ride" ? "RideCar" : "UnRideCar", new Hashtable { { "RideCar", trigger } });
				break;
			case "final":
				center.PostNotification(rule, "MissionComplete");
				break;
			case "menu":
				rule.OnMenu();
				break;
			case "select":
				rule.OnLevelSelect();
				break;
			case "reset":
				rule.OnReset();
				break;
			case "next":
				rule.OnNextLevel();
				break;
			case "play":
				CarParkGameRule.LoadCurrentLevel();
				break;
			case "ratetest":
				rule.AddLevelId();
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				break;
		}
		// A scene that the game loads replaces this one; an in-game scene is built anew.
		if (Application.loadedLevelName != loadedScene)
		{
			loadedScene = Application.loadedLevelName;
			// Loading keeps the objects, because clearing would destroy the DOTween runner and its
			// pending delayed calls, such as the one by which Loading.LoadScene moves on.
			if (loadedScene.StartsWith("ingame"))
			{
				Build();
			}
			else if (loadedScene != "Loading")
			{
				Engine.Clear();
			}
		}
	}

	// What the screen shows.
	public static string State()
	{
		string state = "scene " + Application.loadedLevelName + " | money " + Main.Sington().GetUserData().money;
		if (rule == null)
		{
			return state;
		}
		CarParkUICtrl ui = rule.uiCtrl;
		return ui.levelText.text + " | time " + rule.time.ToString("0.0") + " | fee " + rule.currentFee.ToString("0") + " | total " + rule.totalFee
			+ " | complaint " + rule.currentComplaintValue.ToString("0.0") + " (level " + rule.GetCurrentComplaintLevel() + ") | stops left " + rule.missionCount
			+ " | delivered " + ui.goodText.text + "\nshown: " + string.Join(", ", UITween.shown) + " | order: " + ui.pizzaBox.orderText.text
			+ " | camera " + rule.followCamera.currentView + " | music " + ui.currenMusicStateText.text + " | " + state
			+ " | stars " + Main.Sington().GetNowLevelData(rule.level).nowStars;
	}

	static float Number(string text)
	{
		// The invariant culture makes 2.5 parse with a dot under any locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
	static Transform Child(string name, Transform parent)
	{
		Transform child = new GameObject(name).transform;
		// With false, the child keeps its zero local position and so sits at the parent's
		// position. A null parent leaves it at the root.
		child.SetParent(parent, false);
		return child;
	}
	static T Make<T>(string name, Transform parent = null) where T : Component, new()
	{
		// new() is needed because AddComponent constructs the component itself.
		return Child(name, parent).gameObject.AddComponent<T>();
	}
}
