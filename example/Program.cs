// The start: plays Unity's part. Builds the scene that the scripts expect, as Unity would load it
// from the scene file, registers it as level 0, then reads commands from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
	// Every object the builder made, by name, so that inactive ones can be shown too.
	static Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
	/// <summary>
	/// Touch buttons by name, filled by button() during build; press looks them up here, including
	/// the hidden tank button.
	/// </summary>
	static Dictionary<string, RCCNGUIController> controls = new Dictionary<string, RCCNGUIController>();

	public static void Main()
	{
		start();
		string line;
		while ((line = Console.ReadLine()) != null) { command(line); }
	}

	/// <summary>Loads level 0 and plays its first frame.</summary>
	public static void start()
	{
		// Clearing first keeps the builder at index 0 even if start runs again; LoadLevel then
		// destroys every existing object and calls build at once.
		Application.levels.Clear();
		Application.levels.Add(build);
		Application.LoadLevel(0);
		// This first frame runs Awake on each live component in creation order, then Start, so the
		// scripts are in their opening state before any command.
		Player_loop.frame();
	}

	public static void command(string line)
	{
		// Runs of spaces count as one separator, so a blank line gives no words and falls to the
		// empty case.
		var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Any failure, such as a missing word, an unparsable number or an unknown name, is printed
		// with the line, and reading input goes on.
		try {
			switch (a.Length == 0 ? "" : a[0]) {
			case "": break;
			case "press":
				var button = controls[a[1]];
				// For example "press forward 1" holds the button down until "press forward 0"; the
				// state lasts over frames until it is changed.
				button.input = number(a[2]);
				button.Button_Pressed = button.input > 0;
				break;
			case "frames":
				// Each frame advances Time.time by 1/60 s, so "frames 60" is one second; zero or a
				// negative count runs nothing.
				for (int i = int.Parse(a[1]); i > 0; i--) { Player_loop.frame(); }
				break;
			case "move":
				// Sets the world position; for a child, Transform turns it into an offset from the
				// parent.
				find(a[1]).transform.position = new Vector3(number(a[2]), number(a[3]), number(a[4]));
				break;
			case "enter":
			case "exit":
				// The receiver must be active; the other object only has to exist, and without a
				// Collider it passes null.
				active(a[1]).SendMessage(a[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", find(a[2]).GetComponent<Collider>());
				break;
			case "hit":
				var other = find(a[2]);
				var body = other.GetComponent<Rigidbody>();
				// Velocity is set before the message, so the receiver can read the impact speed:
				// "hit A B 20" gives B 20 units/s along its forward; without a Rigidbody this step
				// is skipped.
				if (body) { body.velocity = other.transform.forward * number(a[3]); }
				active(a[1]).SendMessage("OnCollisionEnter", new Collision { transform = other.transform });
				break;
			case "call":
				// Player_loop.call hands over only as many arguments as the method declares, so a
				// parameterless method still runs when an object is given.
				active(a[1]).SendMessage(a[2], a.Length > 3 ? find(a[3]) : null);
				break;
			case "show":
				show(find(a[1]));
				break;
			default:
				// Thrown so that the catch reports it like any other failure.
				throw new Exception("unknown command " + a[0]);
			}
		} catch (Exception e) {
			Console.WriteLine("cannot do \"" + line + "\": " + e.Message);
		}
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same whatever the machine's locale.
	/// </summary>
	static float number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static GameObject find(string name)
	{
		var g = GameObject.Find(name);
		// GameObject.Find sees only active objects, so hidden ones come from named; the second
		// test rejects one that has been destroyed.
		if (!g && !(named.TryGetValue(name, out g) && g)) { throw new KeyNotFoundException("unknown object " + name); }
		return g;
	}

	// Unity sends no message to an inactive object.
	static GameObject active(string name)
	{
		var g = find(name);
		// Throwing, instead of letting SendMessage return silently, makes the command report why
		// nothing happened.
		if (!g.activeInHierarchy) { throw new InvalidOperationException(name + " is inactive"); }
		return g;
	}

	static void show(GameObject g)
	{
		// Prints e.g. "Player: active at (0.00, 0.00, 0.00)", then one line for each component
		// other than the Transform.
		Console.WriteLine(g.name + ": " + (g.activeInHierarchy ? "active" : "inactive") + " at " + g.transform.position);
		foreach (var c in g.GetComponents<Component>()) {
			if (c is Transform) { continue; }
			var text = "  " + c.GetType().Name + ":";
			// DeclaredOnly lists only members of the script's own class, so inherited ones such as
			// enabled are left out.
			var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			foreach (var f in c.GetType().GetFields(flags)) { text += " " + f.Name + "=" + value(f.GetValue(c)); }
			foreach (var p in c.GetType().GetProperties(flags)) { text += " " + p.Name + "=" + value(p.GetValue(c)); }
			Console.WriteLine(text);
		}
	}

	static string value(object v)
	{
		// Unity objects print by name; a null or destroyed one prints as none, as does a null
		// value.
		if (v is UnityEngine.Object o) { return o ? o.name : "none"; }
		return v == null ? "none" : Convert.ToString(v, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Every builder helper goes through here, so each object is recorded in named; a later object
	/// with the same name, such as each car's step_out, replaces the earlier entry.
	/// </summary>
	static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = "Untagged")
	{
		var g = new GameObject { name = name, tag = tag };
		g.transform.parent = parent ? parent.transform : null;
		// Set after the parent, so x, y and z are offsets from the parent, or world coordinates
		// for a root.
		g.transform.localPosition = new Vector3(x, y, z);
		// An inactive object's components are not live, so they get no Awake, Start or Update
		// until it and all its parents are active.
		g.SetActive(active);
		named[name] = g;
		return g;
	}

	static GameObject solid(string name, GameObject parent, float x, float z, float radius, string tag = "Untagged")
	{
		var g = obj(name, parent, x, 0, z, true, tag);
		g.AddComponent<Collider>().radius = radius;
		return g;
	}

	static RCCNGUIController button(string name, GameObject gui, bool active = true)
	{
		// Recorded in controls so that press can reach the button even while it is hidden.
		return controls[name] = obj(name, gui, 0, 0, 0, active).AddComponent<RCCNGUIController>();
	}

	static Animation_Control animated(GameObject g)
	{
		// The Animation is added first because Animation_Control plays its clips through it.
		g.AddComponent<Animation>();
		return g.AddComponent<Animation_Control>();
	}

	static Shooting gun(GameObject g, float damage, float fire_interval)
	{
		var s = g.AddComponent<Shooting>();
		// The muzzle starts hidden, one unit up and half a unit ahead; shoot_gun shows it.
		s.muzzle = obj(g.name + "_muzzle", g, 0, 1, 0.5f, false);
		s.damage = damage;
		s.fire_interval = fire_interval;
		return s;
	}

	/// <summary>The scene of level 0.</summary>
	public static void build()
	{
		// LoadLevel has already destroyed the old objects, so both maps are emptied before this
		// build refills them.
		named.Clear();
		controls.Clear();
		// Created first, so in the first frame its Awake loads the saved values before any later
		// component's Awake runs.
		var saves = obj("Save_score").AddComponent<Save_score>();

		var manager = obj("Game_Manager");
		var gm = manager.AddComponent<Game_Manager>();
		manager.AddComponent<Branding_Manager>();
		gm.Cam = obj("Main_Camera", null, 0, 5, -10).AddComponent<SmoothFollow>();
		gm.campivot = obj("Cam_pivot", null, 0, 3, -5).transform;
		gm.cam_speed = 5;

		// The player on foot, at the origin facing +z.
		var player = solid("Player", null, 0, 0, 0.5f);
		var control = player.AddComponent<thrdcontroler>();
		control.Ani_c = animated(player);
		// The Game_Manager and the controller share one Shooting component.
		control.shoot = gm.Gun = gun(player, 25, 0.25f);
		// Linked to the save, so the player's health and armor are those kept in Save_score.
		player.AddComponent<Damage_indicator>().saves = saves;
		control.can_control = true;
		control.speed = 5;
		control.bck_speed = 2;
		control.turn_speed = 90;
		control.manager = gm;
		gm.player_control = control;
		gm.player_model = player;
		gm.player = obj("Player_cam_target", player, 0, 1.5f, 0);
		gm.player_aim_point = obj("Player_aim_point", player, 0.5f, 1.5f, 0);

		var gui = obj("Main_GUI");
		control.forward_btn = button("forward", gui);
		control.backwards_btn = button("backwards", gui);
		control.right_btn = button("right", gui);
		control.left_btn = button("left", gui);
		control.aim_btn = button("aim", gui);
		control.shoot_btn = button("shoot", gui);
		gm.alt_control = obj("alt_control", gui);
		gm.shooting_sprite = obj("shooting_sprite", gui);
		gm.inout_sprite = obj("inout_sprite", gui);
		gm.shoot_tank_control = button("tank", gui, false).gameObject;

		// An enemy ahead, within the aim's reach but outside its own shooting distance, and an enemy car to the right;
		// both before the missions, so that they see the player dead before mission_control clears the flag.
		var enemy = solid("enemy", null, 0, 15, 0.5f, "enemy");
		var ai = enemy.AddComponent<AiCriminal>();
		ai.detection_arrow = obj("enemy_arrow", enemy, 0, 2, 0);
		ai.Ani_c = animated(enemy);
		ai.shoot_s = gun(enemy, 10, 0.5f);
		ai.detection_dist = 30;
		ai.shooting_dist = 10;
		var enemy_health = enemy.AddComponent<Damage_indicator>();
		enemy_health.health = 100;
		// Armor absorbs damage first: the player's 25-damage hits empty the 50 armor in two, four
		// more bring health from 100 to 0, and that sixth hit deactivates the enemy; at one hit
		// per 0.25 s this takes at least 1.25 s.
		enemy_health.Armor = 50;
		var enemy_car = solid("enemy_car", null, 15, 0, 1, "enemy_car");
		enemy_car.AddComponent<AICar>().detection_arrow = obj("enemy_car_arrow", enemy_car, 0, 2, 0);
		enemy_car.AddComponent<Damage_indicator>().health = 200;

		var msg = obj("MsgToUser").AddComponent<MsgToUser>();
		// The popup is a hidden child, and its label is a child of the popup.
		msg.popup = obj("Mission_popup", msg.gameObject, 0, 0, 0, false);
		msg.label = obj("Mission_popup_label", msg.popup).AddComponent<UILabel>();
		var checkpoint_text = obj("Checkpoint_text").AddComponent<Tutorial_script>();
		checkpoint_text.label = checkpoint_text.gameObject.AddComponent<UILabel>();

		// The mission result screen: its Start hides it.
		var status = obj("Mission_status").AddComponent<Mission_status>();
		status.Main_GUI = gui;
		status.saves = saves;
		status.money = obj("Money_label", status.gameObject).AddComponent<UILabel>();
		status.comp_s = obj("Mission_complete", status.gameObject);
		status.failed_s = obj("Mission_failed", status.gameObject);
		status.but = obj("Continue_btn", status.gameObject).AddComponent<TweenScale>();
		status.but.enabled = false;
		// A hidden root object, reached only through the result screen and the timer.
		status.rating = obj("Rating_prompt", null, 0, 0, 0, false);
		var timer = obj("Rating_timer").AddComponent<timer_activiate>();
		timer.rating = status.rating;
		timer.timer = 20;

		// The nineteen missions, in mission_control's field order, all hidden until reset_missions.
		var missions = obj("Missions").AddComponent<mission_control>();
		missions.mission_sta = status.gameObject;
		missions.saves = saves;
		var names = new List<string> { "tutorial_mission" };
		for (int i = 1; i <= 4; i++) {
			// Mission 3 has three parts and the others five, so 1 + 5 + 5 + 3 + 5 + 5 gives
			// nineteen names, from tutorial_mission to mission4_5.
			for (int j = 1; j <= (i == 3 ? 3 : 5); j++) { names.Add("mission" + i + "_" + j); }
		}
		// Each name must match a public field of mission_control, or GetField gives null and the
		// build throws.
		foreach (var name in names) { typeof(mission_control).GetField(name).SetValue(missions, obj(name, missions.gameObject, 0, 0, 0, false)); }

		// Mission 2: a checkpoint that switches on its setup, then the last one, which pays.
		var checkpoint = obj("checkpoint_1", missions.mission1_1, 0, 0, 30).AddComponent<info_trigger>();
		checkpoint.mission_description = "Drive to the bank";
		checkpoint.mission_setup = obj("setup_1", missions.mission1_1, 0, 0, 0, false);
		var last = obj("checkpoint_2", missions.mission1_1, 0, 0, 60).AddComponent<info_trigger>();
		last.last_checkpoint = true;
		last.money_to_earn = 500;
		// Mission 19 ends with the special ending.
		var special = obj("special_checkpoint", missions.mission4_5, 0, 0, 90).AddComponent<info_trigger>();
		special.last_checkpoint = true;
		special.money_to_earn = 1000;
		special.special_ending = true;
		// Both start hidden at the root until the ending switches them on.
		special.special_ending_movie = obj("Special_cam", null, 0, 10, 80, false).AddComponent<special_event_cam>();
		special.special_event_object = obj("Special_event", null, 0, 0, 90, false);
		foreach (var t in new[] { checkpoint, last, special }) {
			t.msg_GUI = checkpoint_text;
			t.mission_sta = status.gameObject;
			t.saves = saves;
		}

		missions.missions_markers = obj("Mission_markers");
		missions.prop_markers = obj("Prop_markers");
		missions.abort_btn = obj("Abort_btn");
		missions.missions_list = obj("Missions_list");
		var list = missions.missions_list.AddComponent<Mission_Trigger>();
		for (int n = 1; n <= 19; n++) { obj(n.ToString(), missions.missions_list); }
		// The markers stand 20 units to the player's left and are not under Missions, so they are
		// live from the start.
		var on_foot = obj("marker_2", missions.missions_markers, -20, 0, 0).AddComponent<Mission_Trigger>();
		on_foot.mission_num = 2;
		on_foot.mission_description = "Stop the robbery at the bank";
		var by_car = obj("marker_3", missions.missions_markers, -20, 0, 10).AddComponent<Mission_Trigger>();
		by_car.mission_num = 3;
		by_car.mission_description = "Chase the getaway car";
		by_car.car_requiered = true;
		foreach (var t in new[] { list, on_foot, by_car }) {
			t.msg_GUI = msg;
			t.saves = saves;
		}

		// The prefabs sit under an inactive parent, so that only their clones live.
		var prefabs = obj("Prefabs", null, 0, 0, 0, false);
		// The bullet's bul is its own Rigidbody, so Instantiate gives each clone a reference to
		// the clone's own body.
		var bullet = solid("Bullet", prefabs, 0, 0, 0.2f).AddComponent<Bullet>();
		bullet.bul = bullet.gameObject.AddComponent<Rigidbody>();
		bullet.explosion = obj("explosion", bullet.gameObject, 0, 0, 0, false);
		var spawner = obj("Player_Car_spawner_mission", null, 5, 0, 5).AddComponent<Player_car_spawner>();
		spawner.regular_spawner = true;
		// The other spawner spawns its own car at start.
		var own_spawner = obj("Player_Car_spawner", null, -5, 0, -5).AddComponent<Player_car_spawner>();
		own_spawner.override_rules = true;
		own_spawner.player_car = 2;
		for (int n = 1; n <= 5; n++) {
			// Five cars, Police_Car1 to Police_Car5, all tagged Car Collider and kept as hidden
			// prefabs.
			var car = solid("Police_Car" + n, prefabs, 0, 0, 1.5f, "Car Collider");
			car.AddComponent<RCCCarControllerV2>();
			car.AddComponent<Rigidbody>();
			var door = car.AddComponent<car_trigger>();
			door.step_out = obj("step_out", car, -2.5f, 0, 0);
			door.cam_distance = 6;
			door.cam_height = 2.5f;
			// The tank cannon's local up points forward.
			if (n >= 4) {
				// Only cars 4 and 5 get a cannon.
				var cannon = obj("cannon", car, 0, 1.5f, 1).AddComponent<shooting_tank>();
				cannon.transform.localRotation = Quaternion.Euler(90, 0, 0);
				cannon.Bullet = bullet.bul;
			}
			// The fields car1 to car5 on both spawners are set by reflection to the same prefab; a
			// missing field would throw.
			foreach (var s in new[] { spawner, own_spawner }) { typeof(Player_car_spawner).GetField("car" + n).SetValue(s, car); }
		}
		spawner.saves = own_spawner.saves = saves;
	}
}
