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

	/// <summary>The scene-placed services of the main scene.</summary>
	static readonly Type[] mainServices =
	{
		typeof(GSInitializer), typeof(GalveTia), typeof(GAController), typeof(CountryDetection), typeof(UpdateCheck),
		typeof(BannerAdCheck), typeof(ChamAdCheck), typeof(GMGButtonCheck), typeof(GMGLinkCheck), typeof(GoogleFeatureCheck),
		typeof(InterAdCheck), typeof(ParseCheck), typeof(PricePointCheck), typeof(QuestCheck), typeof(SummerSaleCheck),
		typeof(VidoeCheck), typeof(AdMob), typeof(UserProfileWorker), typeof(PlayServicesEvents), typeof(GSInappAndroid),
		typeof(Quality), typeof(UIBike), typeof(UIRider), typeof(UICustomizeLift),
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
			uiRoot = Root(roots, "UI", typeof(UI));
			UI ui = uiRoot.GetComponent<UI>();
			foreach (FieldInfo f in typeof(UI).GetFields().Where(f => IsPanel(f.FieldType))) f.SetValue(ui, Panel(f.FieldType));
			Panel(typeof(UIOptions));
			for (int i = 0; i < built.Count; i++) Fill(built[i], false);
			Child(ui.menu.gameObject, "Options", typeof(UIPanelButton)).GetComponent<UIPanelButton>().target = Find<UIOptions>().GetComponent<UIPanel>();
			foreach (UIButton button in new[] { ui.game.jump, ui.game.tiltLeft, ui.game.tiltRight, ui.game.throttle, ui.game.brake })
				button.gameObject.AddComponent<UIButtonTrigger>();
			ui.initialPanel = ui.menu.GetComponent<UIPanel>();
			foreach (FieldInfo f in typeof(UIAdvice).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.Name == "_packageId" || f.Name == "_norwayId"))
				f.SetValue(ui.game.finish.advice, ProductInfo.Instance.packages[0].packageID);
		}
		foreach (Type service in mainServices) Root(roots, service.Name, service);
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
			Place(Root(roots, star.ToString(), typeof(GSBonus), typeof(Collider)), 50 + 100 * (int)Math.Log2((int)star)).GetComponent<GSBonus>().Position = star;
		Place(Root(roots, "Finish", typeof(GSFinishPoint), typeof(Collider)), 300);
		Place(Root(roots, "Mine", typeof(GSMine), typeof(Collider)), 150);
		GameObject water = Place(Root(roots, "Water", typeof(MeshFilter), typeof(MeshRenderer), typeof(GSWater), typeof(Collider)), 250);
		Child(water, "splashSource", typeof(ParticleSystem));
		water.GetComponent<GSWater>().splashSource = water.transform.Find("splashSource");
		foreach (Collider c in built.OfType<Collider>()) c.isTrigger = true;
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
		if (art.Any(a => a.IsAssignableFrom(type)))
		{
			var blank = (Object)System.Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
			blank.name = f.Name;
			return blank;
		}
		if (type == typeof(GameObject)) return Child(owner.gameObject, f.Name, null);
		if (type == typeof(Transform)) return Child(owner.gameObject, f.Name, null).transform;
		if (type.IsAbstract || type == typeof(Component) || type == typeof(UIButtonMessage) || type == typeof(GSRideController)) return null;
		if (type.Assembly != game) return Child(owner.gameObject, f.Name, type).GetComponent(type);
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
		bike.transform.position = new Vector3(bike.transform.position.x, target.transform.position.y, target.transform.position.z);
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
					mine.SendMessage("OnCollisionEnter", new Collision(rider, Vector3.zero), SendMessageOptions.DontRequireReceiver);
					rider.SendMessage("OnCollisionEnter", new Collision(mine, Vector3.zero), SendMessageOptions.DontRequireReceiver);
				}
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
	}
}
