// Stand-in for the game's scenes, which are not written: builds each scene the way a scene would
// hold it (root objects with the game's components, every Object field left empty filled with a
// new blank child of its type), then runs Awake/OnEnable; Start comes at the first frame. Also the
// Player's eyes and hands: the shown panel, finding objects, the rider entering a trigger.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

static class Scenes
{
	static readonly Assembly game = typeof(UI).Assembly;
	static readonly Type[] art = { typeof(Texture), typeof(Material), typeof(AudioClip), typeof(Shader), typeof(UIAtlas), typeof(UIFont), typeof(Mesh) };

	/// <summary>The scene-placed services of the main scene; those that serve level scenes too sit on the UI root (GSInappAndroid, GAController).</summary>
	static readonly Type[] mainServices =
	{
		typeof(GSInitializer), typeof(GalveTia), typeof(CountryDetection), typeof(UpdateCheck),
		typeof(BannerAdCheck), typeof(ChamAdCheck), typeof(GMGButtonCheck), typeof(GMGLinkCheck), typeof(GoogleFeatureCheck),
		typeof(InterAdCheck), typeof(ParseCheck), typeof(PricePointCheck), typeof(QuestCheck), typeof(SummerSaleCheck),
		typeof(VidoeCheck), typeof(AdMob), typeof(UserProfileWorker), typeof(PlayServicesEvents),
		typeof(Quality), typeof(UIBike), typeof(UIRider), typeof(UICustomizeLift), typeof(FullScreenAds),
	};

	static List<Component> built;
	static GameObject uiRoot;
	static List<UIPanel> panels;

	public static void Install()
	{
		PlayerLoop.BuildScene = Build;
		PlayerLoop.Levels.Add(ProductInfo.Instance.mainScene);
		foreach (PackageInfo package in ProductInfo.Instance.packages)
			foreach (LevelInfo level in package.levels) PlayerLoop.Levels.Add(level.scene);
		Application.LoadLevel(ProductInfo.Instance.mainScene);
	}

	static void Build(string scene)
	{
		built = new List<Component>();
		var roots = new List<GameObject>();
		GameObject camera = Root(roots, "Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		if (scene == ProductInfo.Instance.mainScene) BuildMain(roots);
		else BuildLevel(roots);
		for (int i = 0; i < built.Count; i++) Fill(built[i], false);
		foreach (GameObject root in roots) root.SetActive(true);
	}

	static void BuildMain(List<GameObject> roots)
	{
		panels = new List<UIPanel>();
		if (!UI.instance)
		{
			uiRoot = Root(roots, "UI", typeof(UI), typeof(GSInappAndroid), typeof(GAController));
			UI ui = uiRoot.GetComponent<UI>();
			foreach (FieldInfo f in typeof(UI).GetFields().Where(f => IsPanel(f.FieldType))) f.SetValue(ui, Panel(f.FieldType));
			Panel(typeof(UIOptions));
			for (int i = 0; i < built.Count; i++) Fill(built[i], false);
			Child(ui.menu.gameObject, "Options", typeof(UIPanelButton)).GetComponent<UIPanelButton>().target = Find<UIOptions>().GetComponent<UIPanel>();
			UIOptions options = Find<UIOptions>();
			options.gameObject.SetActive(false); // hidden until shown, so its toggles read the options saved by then
			Child(options.gameObject, "Back", typeof(UIPanelButton)).GetComponent<UIPanelButton>().target = ui.menu.GetComponent<UIPanel>();
			ui.scores.statistics.back.AddComponent<UIPanelButton>().target = ui.scores.GetComponent<UIPanel>();
			ui.notifications.Back.AddComponent<UIPanelButton>().target = ui.menu.GetComponent<UIPanel>();
			Wire(ui.inapp.freeShop.subscribeYoutube.transform, ui, "SubscribeYoutube");
			foreach (var (panel, shop, from) in new (Component, GALocal.Shops, GALocal.Actions)[] { (ui.menu, GALocal.Shops.MainMenuShop, GALocal.Actions.MainMenu),
				(ui.game.PausePanel, GALocal.Shops.PauseShop, GALocal.Actions.Pause), (ui.game.fail, GALocal.Shops.FailShop, GALocal.Actions.Fail), (ui.game.finish, GALocal.Shops.FinishShop, GALocal.Actions.Finish) })
			{
				GameObject coins = Child(panel.gameObject, "GetMoreCoins", typeof(UISlicedSprite)); // a get-more-coins button with its click trackers
				Wire(coins.transform, ui, "GetMoreCoins");
				coins.AddComponent<GAIAPChangeLocation>().Shops = shop;
				coins.AddComponent<GAFlurryGetMoreCoins>().Action = from;
				GAClick click = coins.AddComponent<GAClick>();
				click.Action = GALocal.Actions.GetMoreCoins;
				click.Label = from.ToString();
				GAFlurryClick flurryClick = coins.AddComponent<GAFlurryClick>();
				flurryClick.Action = GALocal.Actions.GetMoreCoins;
				flurryClick.Label = from.ToString();
			}
			foreach (var (box, option) in new[] { (options.music, UserPrefs.Options.Music), (options.effects, UserPrefs.Options.Effects), (options.accel, UserPrefs.Options.Accelerometer),
				(options.largeButtons, UserPrefs.Options.LargeButton), (options.transparentShadow, UserPrefs.Options.TransparentShadow) })
			{
				UIToggleButton toggle = box.gameObject.AddComponent<UIToggleButton>(); // the options' toggles
				toggle.Option = option;
				built.Add(toggle);
				Wire(box, toggle, "OnToggleChange");
			}
			foreach (UIButton button in new[] { ui.game.jump, ui.game.tiltLeft, ui.game.tiltRight, ui.game.throttle, ui.game.brake })
				button.gameObject.AddComponent<UIButtonTrigger>();
			ui.game.finish.stars = Enumerable.Range(1, 3).Select(n => Child(ui.game.finish.gameObject, "star" + n, typeof(UISlicedSprite)).GetComponent<UISlicedSprite>()).ToArray();
			ui.game.progress.checkpoints = Enumerable.Range(1, 3).Select(n => Child(ui.game.progress.gameObject, "checkpoint" + n, null).transform).ToArray();
			ui.game.progress.opponent.gameObject.AddComponent<UISprite>();
			ui.game.progress.finish.localPosition = Vector3.right * 100; // the bar: 0 at the start, 100 at the finish
			ui.game.PausePanel.game = ui.game.GetComponent<UIPanel>();
			ui.initialPanel = ui.menu.GetComponent<UIPanel>();
			ui.packages.item.gameObject.AddComponent<UIButton>();
			ui.levels.item.stars = Enumerable.Range(1, 3).Select(n => Child(ui.levels.item.gameObject, "star" + n, typeof(UISlicedSprite)).GetComponent<UISlicedSprite>()).ToArray();
			Wire(ui.levelScores.viewSource.fight, ui.levelScores.viewSource, "Fight");
			Wire(ui.levelScores.inviteSource, ui.levelScores, "Invite");
			ui.scores.inviteSource = Child(ui.scores.transform.Find("Templates").gameObject, "inviteSource", typeof(UIButtonMessage)).GetComponent<UIButtonMessage>();
			ui.scores.inviteSource.functionName = "Invite";
			Wire(ui.notifications.ViewSource.PlayButton, ui.notifications.ViewSource, "Fight");
			Wire(ui.notifications.ViewSource.RemoveButton, ui.notifications.ViewSource, "Remove");
			Wire(ui.inapp.viewSource, ui.inapp.viewSource, "Buy");
			ui.inapp.freeShop.inapp = ui.inapp.gameObject;
			ui.getMoreGame.item.gameObject.AddComponent<UIButton>();
			foreach (GSRiderPart.Group g in Enum.GetValues(typeof(GSRiderPart.Group)))
				Child(ui.customize.gameObject, g.ToString(), typeof(UIRiderPartGroup)).GetComponent<UIRiderPartGroup>().group = g;
			Child(ui.uprgade.gameObject, "UpgradeItem", typeof(UpgradeItem));
			Child(ui.menu.gameObject, "BottomBar", typeof(UIAdsEvader));
			panels.Remove(ui.garredexADPanel.GetComponent<UIPanel>()); // the house ad: an overlay over every panel
			var adContent = (GameObject)typeof(UIGarredexADPanel).GetField("content", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ui.garredexADPanel);
			adContent.SetActive(false);
			foreach (string m in new[] { "Download", "Close" }) Wire(Child(adContent, m, null).transform, ui.garredexADPanel, m);
			foreach (FieldInfo f in typeof(UIAdvice).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.Name == "_packageId" || f.Name == "_norwayId"))
				f.SetValue(ui.game.finish.advice, ProductInfo.Instance.packages[0].packageID);
		}
		foreach (Type service in mainServices) Root(roots, service.Name, service);
		if (Environment.GetEnvironmentVariable("STANDIN_TEST_BUILD") != null) Root(roots, "LaunchAppRestriction", typeof(LaunchAppRestriction)); // a test build's main scene holds the expiry gate
		CountryDetection country = Find<CountryDetection>();
		country.autoStart = country.saveCountryCode = true;
		if (panels.Count > 0) uiRoot.GetComponent<UI>().panels = panels.ToArray();
	}

	static void BuildLevel(List<GameObject> roots)
	{
		Root(roots, "Race", typeof(GSRecorder), typeof(GSRideController), typeof(TEMP_LevelReloader));
		GameObject start = Root(roots, "Start", typeof(GSStartPoint), typeof(Collider));
		Child(start, "startPosition", null);
		Place(Root(roots, "Checkpoint1", typeof(GSCheckpoint), typeof(Collider)), 100);
		Place(Root(roots, "Checkpoint2", typeof(GSCheckpoint), typeof(Collider)), 200);
		foreach (GSBonusPositions star in new[] { GSBonusPositions.First, GSBonusPositions.Second, GSBonusPositions.Third })
		{
			GSBonus bonus = Place(Root(roots, star.ToString(), typeof(GSBonus), typeof(Collider)), 50 + 100 * (int)Math.Log2((int)star)).GetComponent<GSBonus>();
			bonus.Position = star;
			bonus.emitterSource = Child(bonus.gameObject, "emitterSource", typeof(ParticleAnimator)).AddComponent<ParticleEmitter>();
		}
		Place(Root(roots, "Finish", typeof(GSFinishPoint), typeof(Collider)), 300);
		Root(roots, "Billboard", typeof(MeshRenderer), typeof(GSAdSpace));
		Place(Root(roots, "Mine", typeof(GSMine), typeof(Collider)), 150);
		GameObject water = Place(Root(roots, "Water", typeof(MeshFilter), typeof(MeshRenderer), typeof(GSWater), typeof(Collider)), 250);
		Child(water, "splashSource", typeof(ParticleSystem));
		water.GetComponent<GSWater>().splashSource = water.transform.Find("splashSource");
		BuildProps(roots);
		foreach (Collider c in built.OfType<Collider>()) c.isTrigger = true;
		foreach (string solid in new[] { "Crate", "Boulder" }) roots.Find(r => r.name == solid).GetComponent<Collider>().isTrigger = false;
	}

	/// <summary>The level's hazards and props along the track, each set off by the trigger (or, for Crate and Boulder, the collider) that the rider enters.</summary>
	static void BuildProps(List<GameObject> roots)
	{
		float z = 0;
		GameObject Prop(string name, params Type[] types) { return Place(Root(roots, name, types.Append(typeof(Collider)).ToArray()), z += 5); }
		GameObject Template(GameObject owner, string name, params Type[] types)
		{
			GameObject holder = owner.transform.Find("Templates")?.gameObject ?? Child(owner, "Templates", null);
			holder.SetActive(false);
			GameObject go = Child(holder, name, null);
			foreach (Type t in types) go.AddComponent(t);
			return go;
		}
		Prop("CraneBall", typeof(CraneActiveBall));
		Prop("CraneBallStart", typeof(CraneStarter));
		Prop("CraneSmall", typeof(CraneActiveBSmoll));
		Prop("CraneSmallStart", typeof(CraneStarterS));
		GameObject arrow = Prop("CraneArrow", typeof(ActiveCraneArrow));
		Prop("CraneArrowStart", typeof(CraneArrowStarter)).GetComponent<CraneArrowStarter>().activeCran = new[] { arrow };
		Prop("CraneArrowStop", typeof(CraneArrowStoper)).GetComponent<CraneArrowStoper>().activeCran = new[] { arrow };
		Prop("Arm", typeof(RumpTrigger));
		Prop("Arm2", typeof(RumpTrigger2));
		Prop("Arm3", typeof(RumpTrigger3));
		GameObject tanker = Prop("Tanker", typeof(ActiveTanker));
		Prop("TankerStart", typeof(ActiveTankerStarter)).GetComponent<ActiveTankerStarter>().activeTanker = tanker;
		Prop("TankerStop", typeof(ActiveTanketStoper)).GetComponent<ActiveTanketStoper>().activeTanker = tanker;
		Prop("Ship", typeof(ActiveShip));
		GameObject car = Prop("Car", typeof(CarActive));
		Prop("Traffic", typeof(StartCar)).GetComponent<StartCar>().cars = new[] { car.GetComponent<CarActive>() };
		DoorWithTiming door = Prop("Gate", typeof(DoorWithTiming)).GetComponent<DoorWithTiming>();
		door.Door = Child(door.gameObject, "Door", null).transform;
		door.DoorOpenedPosition = Child(door.gameObject, "Opened", null).transform;
		door.DoorOpenedPosition.localPosition = Vector3.up * 3;
		door.OpenningTime = door.ClossingTime = 0.5f;
		Prop("Ramp", typeof(BigRampActivator));
		GameObject land = Prop("TunnelLand");
		TunnelActivator tunnel = Prop("Tunnel", typeof(TunnelActivator)).GetComponent<TunnelActivator>();
		tunnel.lands = new[] { land };
		tunnel.makeNoCollision = true;
		Prop("Stream", typeof(Stream)).GetComponent<Stream>().localForse = Vector3.up * 5;
		Breakable wall = Prop("Wall", typeof(Breakable)).GetComponent<Breakable>();
		wall.fragments = new[] { Template(wall.gameObject, "fragment", typeof(Fragment)).GetComponent<Fragment>() };
		Prop("WallTrigger", typeof(Activator)).GetComponent<Activator>().target = wall.gameObject;
		Prop("Shed", typeof(Destroyable));
		Prop("ShedTrigger", typeof(DestroyableTrigger));
		Explosive barrel = Prop("Barrel", typeof(Rigidbody), typeof(Explosive)).GetComponent<Explosive>();
		barrel.emitterSource = Template(barrel.gameObject, "emitterSource", typeof(ParticleEmitter), typeof(ParticleAnimator)).GetComponent<ParticleEmitter>();
		Prop("BarrelTrigger", typeof(ExplosiveActivator)).GetComponent<ExplosiveActivator>().sleepTimer = 0.2f;
		Prop("Lift", typeof(RigidbodyActivator));
		Child(Prop("AnimatedArea", typeof(AnimatedArea)), "Flag", typeof(Animation));
		Prop("ToMove", typeof(ToMove));
		GameObject mill = Prop("Mill", typeof(Rigidbody), typeof(Motor));
		mill.GetComponent<Motor>().torque = Vector3.forward * 10;
		Prop("MillTrigger", typeof(Activator)).GetComponent<Activator>().target = mill;
		Prop("Road", typeof(Rigidbody), typeof(Road)).GetComponent<Road>().speed = 1;
		GameObject bridge = Prop("Bridge", typeof(WakeUp));
		GameObject plank = Child(bridge, "Plank", typeof(Rigidbody));
		built.Add(plank.AddComponent<JointBreaker>());
		plank.GetComponent<JointBreaker>().joint = plank.AddComponent<HingeJoint>();
		built.Add(Child(bridge, "Log", typeof(Rigidbody)).AddComponent<Sleep>());
		built.Add(Child(bridge, "Stone", typeof(Rigidbody)).AddComponent<RigidbodySleeper>());
		Prop("Crate", typeof(Rigidbody), typeof(SleepOff)).GetComponent<Rigidbody>().isKinematic = true;
		Prop("Boulder", typeof(Rigidbody), typeof(ConstrantTimer)).GetComponent<ConstrantTimer>().constraints = RigidbodyConstraints.FreezeRotation;
		GameObject nitro = Prop("Nitro", typeof(Nitrous));
		nitro.GetComponent<Nitrous>().emitterSource = Template(nitro, "emitterSource", typeof(ParticleEmitter), typeof(ParticleAnimator)).GetComponent<ParticleEmitter>();
		Prop("TimedMine", typeof(MineTimer));
		Rotation windmill = Prop("Windmill", typeof(Rotation)).GetComponent<Rotation>();
		windmill.axis = Vector3.forward;
		windmill.speed = 90;
		windmill.localy = true;
		GenStart generator = Place(Root(roots, "TrackGenerator", typeof(GenStart)), 400).GetComponent<GenStart>(); // a track generated past the finish
		foreach (FieldInfo f in typeof(GenStart).GetFields().Where(f => f.FieldType == typeof(Element[])))
		{
			Element piece = Template(generator.gameObject, f.Name.Replace("Elements", "Piece"), typeof(Element)).GetComponent<Element>();
			piece.stopCube = Child(piece.gameObject, "stopCube", null).transform;
			piece.stopCube.localPosition = Vector3.forward * 10;
			f.SetValue(generator, new[] { piece });
		}
	}

	static GameObject Place(GameObject go, float z)
	{
		go.transform.position = new Vector3(0, 0, z);
		return go;
	}

	static GameObject Root(List<GameObject> roots, string name, params Type[] types)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in types) built.Add(go.AddComponent(t));
		roots.Add(go);
		return go;
	}

	static GameObject Child(GameObject parent, string name, Type type)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		if (type != null) built.Add(go.AddComponent(type));
		return go;
	}

	/// <summary>A button wired by a UIButtonMessage that sends message to target.</summary>
	static void Wire(Component button, Component target, string message)
	{
		UIButtonMessage m = button.gameObject.AddComponent<UIButtonMessage>();
		m.target = target.gameObject;
		m.functionName = message;
	}

	static T Find<T>() where T : Component { return built.OfType<T>().FirstOrDefault(); }

	/// <summary>A game screen: a UI script with an Activate message, shown through UI.ShowPanel.</summary>
	static bool IsPanel(Type t)
	{
		return t.Assembly == game && typeof(MonoBehaviour).IsAssignableFrom(t) && t != typeof(UI) && t != typeof(UIFrame)
			&& (t.GetMethod("Activate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null || typeof(UI).GetFields().Any(f => f.FieldType == t));
	}

	static Component Panel(Type type)
	{
		Component existing = built.FirstOrDefault(c => c.GetType() == type);
		if (existing) return existing;
		GameObject go = Child(uiRoot, type.Name, typeof(UIPanel));
		panels.Add(go.GetComponent<UIPanel>());
		built.Add(go.AddComponent<UIFrame>()); // the panel's camera place and banner
		Component c = go.AddComponent(type);
		built.Add(c);
		return c;
	}

	/// <summary>Fills the empty serialized fields of a game component as a wired scene would.</summary>
	static void Fill(Component c, bool inTemplate)
	{
		if (c.GetType().Assembly != game) return;
		for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
				if (f.GetValue(c) != null && !(f.GetValue(c) is Object o && !o)) continue;
				object value = Value(c, f, inTemplate);
				if (value != null) f.SetValue(c, value);
			}
	}

	static object Value(Component owner, FieldInfo f, bool inTemplate)
	{
		Type type = f.FieldType;
		if (type == typeof(string)) return "";
		if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return System.Activator.CreateInstance(type);
		if (type.IsClass && type.IsSerializable && type.Assembly == game && type.GetConstructor(Type.EmptyTypes) != null) return System.Activator.CreateInstance(type);
		if (!typeof(Object).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)) return null;
		// A Unity scene leaves an unassigned asset reference null. Here an empty art field instead
		// gets a blank asset of its type, named after the field, and a Texture field gets a
		// Texture2D.
		if (art.Any(a => a.IsAssignableFrom(type)))
		{
			var blank = (Object)System.Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
			blank.name = f.Name;
			return blank;
		}
		// Unity would leave an unassigned GameObject or Transform field null. Here the field
		// instead gets a new child of the owner, named after the field.
		if (type == typeof(GameObject)) return Child(owner.gameObject, f.Name, null);
		if (type == typeof(Transform)) return Child(owner.gameObject, f.Name, null).transform;
		if (type.IsAbstract || type == typeof(Component) || type == typeof(UIButtonMessage) || type == typeof(GSRideController) || type == typeof(GSBike)) return null;
		if (type == typeof(UIButton)) return Child(owner.gameObject, f.Name, typeof(UISlicedSprite)).AddComponent<UIButton>(); // its background widget
		// A component field whose type lies outside the game's assembly also gets a new child
		// carrying that component, where Unity would leave the field null.
		if (type.Assembly != game) return Child(owner.gameObject, f.Name, type).GetComponent(type);
		// For a game type, a matching component already built on another object is reused, so two
		// fields of one type can share one instance. Unity does no such wiring and leaves the
		// field null.
		Component existing = built.FirstOrDefault(x => type.IsInstanceOfType(x) && x.gameObject != owner.gameObject);
		if (existing) return existing;
		if (IsPanel(type)) return Panel(type);
		if (inTemplate) return null;
		GameObject holder = owner.gameObject;
		bool template = f.Name == "item" || f.Name.EndsWith("Source");
		if (template)
		{
			holder = owner.transform.Find("Templates")?.gameObject ?? Child(owner.gameObject, "Templates", null);
			holder.SetActive(false);
		}
		GameObject go = Child(holder, f.Name, type);
		Component comp = go.GetComponent(type);
		Fill(comp, template);
		return comp;
	}

	// The Player's eyes and hands

	/// <summary>The panel that UI shows now (a message dialog shows over it).</summary>
	public static GameObject ShownPanel()
	{
		if (!UI.instance) return null;
		if (UI.instance.message && UI.instance.message.gameObject.activeInHierarchy) return UI.instance.message.gameObject;
		var current = (UIPanel)typeof(UI).GetField("currentPanel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UI.instance);
		return current ? current.gameObject : null;
	}

	/// <summary>An active object by name (or path end, or NAME#N for the Nth), else the clickable object whose label reads NAME.</summary>
	public static GameObject FindActive(string name)
	{
		int index = 1;
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash);
		GameObject panel = ShownPanel();
		var all = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.activeInHierarchy).ToList();
		all = all.OrderBy(g => panel && g.transform.IsChildOf(panel.transform) ? 0 : 1).ToList();
		var named = all.Where(g => g.name == name || Path(g).EndsWith("/" + name)).ToList();
		if (named.Count == 0)
			named = all.Where(g => g.GetComponentsInChildren<UILabel>().Any(l => l.text == name) && g.GetComponents<MonoBehaviour>().Any(m => Messages.Has(m, "OnClick"))).ToList();
		return named.Count >= index ? named[index - 1] : null;
	}

	static string Path(GameObject g)
	{
		return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
	}

	/// <summary>The rider's bike reaches the trigger NAME: every collider of the bike enters it.</summary>
	public static void Enter(string name)
	{
		GameObject target = FindActive(name);
		GSBike bike = Object.FindObjectsOfType<GSBike>().FirstOrDefault();
		if (!target || !bike)
		{
			Console.WriteLine(!target ? "no active object " + name : "no bike in the scene");
			return;
		}
		// The bike jumps at once to the target's height and depth and keeps its x, whereas Unity's
		// physics reports an entry only after the bodies have moved into overlap.
		bike.transform.position = new Vector3(bike.transform.position.x, target.transform.position.y, target.transform.position.z);
		// Unity's physics sends OnTriggerEnter during its physics step, only for overlapping
		// colliders and only when one side has a Rigidbody. Here each pair of the two objects'
		// colliders with a trigger among them gets the message at once, wherever they stand and
		// with or without a body.
		foreach (Collider mine in target.GetComponentsInChildren<Collider>())
			foreach (Collider rider in bike.GetComponentsInChildren<Collider>())
			{
				if (!mine || !rider || !mine.gameObject.activeInHierarchy) continue;
				if (mine.isTrigger || rider.isTrigger)
				{
					mine.SendMessage("OnTriggerEnter", rider, SendMessageOptions.DontRequireReceiver);
					rider.SendMessage("OnTriggerEnter", mine, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					// Unity builds a Collision from the real contact. Here every non-trigger pair
					// gets the target's position as the contact point, a straight down or up
					// normal and zero relative velocity.
					mine.SendMessage("OnCollisionEnter", new Collision(rider, Vector3.zero, new ContactPoint(target.transform.position, Vector3.down)), SendMessageOptions.DontRequireReceiver);
					rider.SendMessage("OnCollisionEnter", new Collision(mine, Vector3.zero, new ContactPoint(target.transform.position, Vector3.up)), SendMessageOptions.DontRequireReceiver);
				}
			}
	}

	/// <summary>Prints an object as the eye sees it: what it holds, then where each active part is and how its body, joint, collider and animation stand.</summary>
	public static void Look(string name)
	{
		GameObject go = FindActive(name);
		if (!go)
		{
			Console.WriteLine("no active object " + name);
			return;
		}
		Console.WriteLine(Path(go) + " holds " + string.Join(", ", go.GetComponents<Component>().Select(c => c.GetType().Name)));
		foreach (Transform t in go.GetComponentsInChildren<Transform>())
		{
			Rigidbody b = t.GetComponent<Rigidbody>();
			Collider c = t.GetComponent<Collider>();
			Animation a = t.GetComponent<Animation>();
			Console.WriteLine("  " + t.name + " at " + t.position + " turned " + t.eulerAngles + (b && b.IsSleeping() ? ", asleep" : "") + (b && b.isKinematic ? ", kinematic" : "")
				+ (b && b.lastForce != Vector3.zero ? ", force " + b.lastForce : "") + (b && b.lastTorque != Vector3.zero ? ", torque " + b.lastTorque : "")
				+ (b && b.constraints != RigidbodyConstraints.None ? ", constraints " + b.constraints : "") + (t.GetComponent<Joint>() ? ", joint" : "") + (t.GetComponent<HingeJoint>() is HingeJoint h && h.useMotor ? ", motor " + h.motor.targetVelocity : "")
				+ (c && !c.enabled ? ", collider off" : "") + (a && a.isPlaying ? ", playing" : ""));
		}
	}

	/// <summary>Prints the scene, the shown panel and its visible labels and buttons.</summary>
	public static void Print()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
		GameObject panel = ShownPanel();
		Console.WriteLine("panel: " + (panel ? panel.name : "(none)"));
		if (!panel) return;
		foreach (UILabel label in panel.GetComponentsInChildren<UILabel>().Where(l => l.enabled && !string.IsNullOrEmpty(l.text)))
			Console.WriteLine("  " + label.name + ": " + label.text);
		var buttons = panel.GetComponentsInChildren<MonoBehaviour>().Where(m => m.gameObject != panel && Messages.Has(m, "OnClick")).Select(m => m.name).Distinct();
		Console.WriteLine("  buttons: " + string.Join(", ", buttons));
		var unity = new[] { "Awake", "Start", "Update", "LateUpdate", "FixedUpdate", "OnEnable", "OnDisable", "OnDestroy", "Activate", "OnClose" };
		var calls = panel.GetComponents<MonoBehaviour>().Where(m => m.GetType().Assembly == game)
			.SelectMany(m => m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(m => m.ReturnType == typeof(void) && m.GetParameters().Length == 0 && !m.IsSpecialName && !unity.Contains(m.Name) && !m.Name.StartsWith("On") && !m.Name.Contains("<"))
			.Select(m => m.Name).Distinct();
		Console.WriteLine("  calls: " + string.Join(", ", calls));
	}
}
