// What the game does, played on the example's scene with the example's own commands, then the rules they rest on.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game_tests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test starts from cleared PlayerPrefs and
	/// a fresh Program.start(). Prefs are deleted first so that start reads no saved progress.
	/// Tests run one at a time because they all share the one global scene and prefs.
	/// </summary>
	public Game_tests()
	{
		PlayerPrefs.DeleteAll();
		Program.start();
	}

	/// <summary>
	/// Commands run in the order given, and each sees the effects of the ones before it, so "press"
	/// must come before the "frames" that should feel it.
	/// </summary>
	static void run(params string[] lines)
	{
		foreach (var line in lines) { Program.command(line); }
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so a lookup of an inactive or missing name
	/// yields null and the GetComponent call throws.
	/// </summary>
	static T get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>
	/// These look the object up again on every use instead of caching it, so they follow objects
	/// that a reload replaces.
	/// </summary>
	static mission_control missions { get { return get<mission_control>("Missions"); } }
	static Save_score saves { get { return get<Save_score>("Save_score"); } }
	static Game_Manager manager { get { return get<Game_Manager>("Game_Manager"); } }
	static Mission_status status { get { return missions.mission_sta.GetComponent<Mission_status>(); } }

	// The purchase is the test's own: the game itself never marks a car owned.
	static GameObject buy_and_spawn(int car)
	{
		// Reflection sets the public bool named "car" plus the number, for example "car4" for car
		// 4. If no such field exists, GetField returns null and SetValue throws.
		typeof(Save_score).GetField("car" + car).SetValue(saves, true);
		saves.current_car = car;
		run("call Player_Car_spawner_mission spawn_car");
		// Unity names instantiated copies with a "(Clone)" suffix. The result is null when the
		// spawner made nothing.
		return GameObject.Find("Police_Car" + car + "(Clone)");
	}

	[Fact]
	public void Walks_and_turns_on_foot()
	{
		var player = GameObject.Find("Player");
		// Thirty frames of forward input should carry the player 2.5 units along z and play "run".
		run("press forward 1", "frames 30");
		Assert.Equal(2.5f, player.transform.position.z, 2);
		Assert.Equal("run", get<Animation_Control>("Player").current_ani);
		// Turning right alone for 60 frames should leave the player facing +x with the "walk"
		// animation.
		run("press forward 0", "press right 1", "frames 60");
		Assert.Equal(1f, player.transform.forward.x, 2);
		Assert.Equal("walk", get<Animation_Control>("Player").current_ani);
	}

	[Fact]
	public void Walking_rules()
	{
		var player = GameObject.Find("Player");
		// Forward and backwards held together are expected to cancel, leaving z at 0 and the
		// player idle.
		run("press forward 1", "press backwards 1", "frames 10");
		Assert.Equal(0f, player.transform.position.z, 3);
		Assert.Equal("idle", get<Animation_Control>("Player").current_ani);
		// With control taken away, releasing backwards leaves forward held alone, and the player
		// must still not move.
		get<thrdcontroler>("Player").can_control = false;
		run("press backwards 0", "frames 10");
		Assert.Equal(0f, player.transform.position.z, 3);
		Assert.Equal("idle", get<Animation_Control>("Player").current_ani);
	}

	[Fact]
	public void Aiming_marks_the_enemy_and_the_enemy_car()
	{
		var arrow = get<AiCriminal>("enemy").detection_arrow;
		var car_arrow = get<AICar>("enemy_car").detection_arrow;
		run("press aim 1", "frames 1");
		Assert.Equal(2, manager.control_mode);
		Assert.True(arrow.activeSelf);
		// The frame run with the enemy car at z 8 should clear the enemy's arrow. The car is then
		// moved aside to x 15 for the later checks.
		run("move enemy_car 0 0 8", "frames 1", "move enemy_car 15 0 0");
		Assert.False(arrow.activeSelf);
		run("press aim 0", "frames 1");
		Assert.False(arrow.activeSelf);
		// Assert.False on a Unity object uses its bool conversion, which is false for null or
		// destroyed, so this checks that no target is held.
		Assert.False(get<thrdcontroler>("Player").current_target);
		// The 60-frame right turn from the first test faces the player toward +x, where aiming
		// should mark the car. Thirty more frames of turning should lose it.
		run("press right 1", "frames 60", "press right 0", "press aim 1", "frames 1");
		Assert.True(car_arrow.activeSelf);
		run("press right 1", "frames 30");
		Assert.False(car_arrow.activeSelf);
	}

	[Fact]
	public void Shooting_takes_armour_then_health_and_drops_the_enemy()
	{
		var enemy = get<Damage_indicator>("enemy");
		// One frame of fire should cost only armour, leaving 25, with health still at 100.
		run("press aim 1", "press shoot 1", "frames 1");
		Assert.True(get<Shooting>("Player").muzzle.activeSelf);
		Assert.Equal(25, enemy.Armor);
		Assert.Equal(100, enemy.health);
		run("frames 90");
		Assert.False(enemy.gameObject.activeSelf);
	}

	[Fact]
	public void Damage_rules()
	{
		var enemy = get<Damage_indicator>("enemy");
		// Thirty damage leaves 20 armour. The next 30 spend those 20 and carry the other 10 into
		// health, 100 to 90.
		enemy.apply_damage(30);
		Assert.Equal(20, enemy.Armor);
		enemy.apply_damage(30);
		Assert.Equal(0, enemy.Armor);
		Assert.Equal(90, enemy.health);
		// While emune is set, even 100 damage leaves health unchanged.
		enemy.emune = true;
		enemy.apply_damage(100);
		Assert.Equal(90, enemy.health);
	}

	[Fact]
	public void Camera_follows_the_player()
	{
		var pivot = manager.campivot;
		var camera = get<SmoothFollow>("Main_Camera");
		var target = GameObject.Find("Player_cam_target").transform;
		run("frames 120");
		Assert.Equal(0f, Vector3.Distance(pivot.position, target.position), 2);
		Assert.Same(pivot, camera.target);
		Assert.Equal(2, camera.distance);
		Assert.True(Vector3.Distance(camera.transform.position, new Vector3(0, 5, -10)) > 1);
	}

	[Fact]
	public void Pivot_snaps_past_ten_units_and_glides_within()
	{
		var pivot = manager.campivot;
		var target = GameObject.Find("Player_cam_target").transform;
		run("frames 1");
		// The pivot starts |(0, 1.5, 5)| ≈ 5.220 from its target and should close 5/60 ≈ 0.083 in
		// one frame, leaving about 5.137.
		Assert.Equal(new Vector3(0, 1.5f, 5).magnitude - 5 / 60f, Vector3.Distance(pivot.position, target.position), 3);
		// A 20-unit jump exceeds ten, so the pivot should land on z 20 within a single frame.
		run("move Player 0 0 20", "frames 1");
		Assert.Equal(20f, pivot.position.z, 3);
	}

	[Fact]
	public void Gets_in_and_out_of_a_chosen_car()
	{
		var car = buy_and_spawn(1);
		var player = GameObject.Find("Player");
		// The trigger enter picks the car and alt_btn_out switches to driving: mode 3, car
		// controllable, player hidden.
		run("enter Police_Car1(Clone) Player", "call Game_Manager alt_btn_out", "frames 1");
		Assert.Equal(3, manager.control_mode);
		Assert.True(car.GetComponent<RCCCarControllerV2>().canControl);
		Assert.False(player.activeSelf);
		// Leaving the car with aim held should make the player the shooting target again and place
		// them at x 2.5, z 5.
		run("press aim 1", "call Game_Manager alt_btn_out", "frames 1");
		Assert.Equal(player.transform, manager.Target_toshootAt);
		Assert.True(player.activeSelf);
		Assert.False(car.GetComponent<RCCCarControllerV2>().canControl);
		Assert.Equal(2.5f, player.transform.position.x, 3);
		Assert.Equal(5f, player.transform.position.z, 3);
	}

	[Fact]
	public void A_car_not_chosen_is_not_entered()
	{
		buy_and_spawn(1);
		// alt_btn_out pressed before entering, and again after leaving the trigger, should keep
		// the player on foot in mode 1.
		run("call Game_Manager alt_btn_out", "enter Police_Car1(Clone) Player", "exit Police_Car1(Clone) Player", "call Game_Manager alt_btn_out");
		Assert.Equal(1, manager.control_mode);
		Assert.True(GameObject.Find("Player"));
	}

	[Fact]
	public void The_tank_fires_a_bullet_that_explodes()
	{
		buy_and_spawn(4);
		run("enter Police_Car4(Clone) Player", "call Game_Manager alt_btn_out", "press tank 1", "frames 125");
		Assert.True(manager.shoot_tank_control.activeSelf);
		var bullet = get<Bullet>("Bullet(Clone)");
		// The bullet should fly at 80 along z and have cleared z 6 by frame 125.
		Assert.Equal(80f, bullet.bul.velocity.z, 2);
		Assert.True(bullet.transform.position.z > 6);
		// A contact at speed 0 should show the explosion and make the bullet's rigidbody
		// kinematic.
		run("hit Bullet(Clone) enemy 0");
		Assert.True(bullet.explosion.activeSelf);
		Assert.True(bullet.bul.isKinematic);
	}

	[Fact]
	public void The_tank_fires_only_after_two_seconds()
	{
		buy_and_spawn(5);
		// With the input held, no bullet exists after 110 frames and one exists by 125.
		run("enter Police_Car5(Clone) Player", "call Game_Manager alt_btn_out", "press tank 1", "frames 110");
		Assert.Null(GameObject.Find("Bullet(Clone)"));
		run("frames 15");
		Assert.NotNull(GameObject.Find("Bullet(Clone)"));
	}

	[Fact]
	public void A_bullet_explodes_on_its_first_contact_only()
	{
		buy_and_spawn(4);
		run("enter Police_Car4(Clone) Player", "call Game_Manager alt_btn_out", "press tank 1", "frames 125", "press tank 0");
		var bullet = get<Bullet>("Bullet(Clone)");
		run("hit Bullet(Clone) enemy 0");
		// The explosion is hidden by hand so that a second contact can be seen not to show it
		// again.
		bullet.explosion.SetActive(false);
		run("hit Bullet(Clone) enemy_car 0");
		Assert.False(bullet.explosion.activeSelf);
	}

	[Fact]
	public void The_enemy_tracks_shoots_crouches_and_idles()
	{
		var ai = get<AiCriminal>("enemy");
		run("frames 1");
		Assert.True(ai.detected);
		Assert.False(ai.shooting);
		// At z 6 the enemy should fire, and after one frame the saved health should read 90.
		run("move Player 0 0 6", "frames 1");
		Assert.True(ai.shooting);
		Assert.Equal(90, saves.Health);
		ai.in_cover = true;
		run("frames 1");
		Assert.Equal("Crouch", ai.Ani_c.current_ani);
		// Setting the player_dead pref should drop the enemy to idle and stop its fire.
		PlayerPrefs.SetInt("player_dead", 1);
		run("frames 1");
		Assert.Equal("idle", ai.Ani_c.current_ani);
		Assert.False(ai.shooting);
	}

	[Theory]
	[InlineData(-5, true, false)]
	[InlineData(5, true, true)]
	[InlineData(-15, false, false)]
	public void Enemy_bands_by_distance(float player_z, bool detected, bool shooting)
	{
		var ai = get<AiCriminal>("enemy");
		// Worked bands: at z -5 the enemy detects the player without firing, at 5 it fires, and at
		// -15 it does neither.
		run("move Player 0 0 " + player_z, "frames 1");
		Assert.Equal(detected, ai.detected);
		Assert.Equal(shooting, ai.shooting);
	}

	[Fact]
	public void The_enemy_dies_when_rammed_faster_than_four()
	{
		buy_and_spawn(1);
		var enemy = GameObject.Find("enemy");
		// An impact at speed 4 should leave the enemy standing, while 5 should remove it.
		run("hit enemy Police_Car1(Clone) 4");
		Assert.True(enemy.activeSelf);
		run("hit enemy Police_Car1(Clone) 5");
		Assert.False(enemy.activeSelf);
	}

	[Fact]
	public void The_player_dies_and_the_mission_fails()
	{
		// Mission 2 with the player left at z 6, inside the enemy's firing band, should end failed
		// within 300 frames. The current_mission pref keeps the value 2.
		run("call Missions_list jump_to_mission 2", "move Player 0 0 6", "frames 300");
		Assert.True(status.gameObject.activeSelf);
		Assert.False(status.complete);
		Assert.True(status.failed_s.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("current_mission"));
	}

	[Fact]
	public void The_tutorial_makes_the_player_immune_until_reset()
	{
		var player = get<Damage_indicator>("Player");
		// During mission 1 the player should stay immune and keep 100 health under fire. A reset
		// with saved mission 2 should clear the immunity.
		run("call Missions_list jump_to_mission 1", "move Player 0 0 6", "frames 60");
		Assert.True(player.emune);
		Assert.Equal(100, player.health);
		saves.current_mission = 2;
		run("call Missions reset_missions");
		Assert.False(player.emune);
	}

	[Fact]
	public void A_mission_is_offered_and_accepted()
	{
		var popup = get<MsgToUser>("MsgToUser").popup;
		// The marker's trigger opens the offer popup with its label, and leaving the trigger
		// closes it. Accepting starts mission1_1 and sets Missions_played to 1.
		run("enter marker_2 Player");
		Assert.True(popup.activeSelf);
		Assert.Equal("Stop the robbery at the bank", get<MsgToUser>("MsgToUser").label.text);
		run("exit marker_2 Player");
		Assert.False(popup.activeSelf);
		run("enter marker_2 Player", "call MsgToUser accept_mission");
		Assert.True(missions.mission1_1.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Missions_played"));
		var old_car = buy_and_spawn(1);
		// Accepting the car mission should destroy the car spawned earlier and spawn a fresh
		// Police_Car1 clone.
		run("enter marker_3 Player", "call MsgToUser accept_mission");
		Assert.True(missions.mission1_2.activeSelf);
		Assert.False(old_car);
		Assert.NotNull(GameObject.Find("Police_Car1(Clone)"));
		// Worked mapping: jump 2 gives mission1_1, jump 5 gives mission1_4, saved 7 gives
		// mission2_1, saved 4 gives mission1_3, and jump 19 gives mission4_5.
		run("call Missions_list jump_to_mission 5");
		Assert.True(missions.mission1_4.activeSelf);
	}

	[Fact]
	public void A_car_mission_does_not_start_without_a_car()
	{
		// With no owned car, accepting at marker_3 should neither start mission1_2 nor spawn a
		// car.
		run("enter marker_3 Player", "call MsgToUser accept_mission");
		Assert.False(missions.mission1_2.activeSelf);
		Assert.Null(GameObject.Find("Police_Car1(Clone)"));
	}

	[Fact]
	public void Mission_control_follows_the_saved_mission_and_aborts()
	{
		// Saved mission 7 should show mission2_1 and the abort button and hide the markers and the
		// list. Aborting should hide the mission and show the status panel as not complete.
		saves.current_mission = 7;
		run("call Missions reset_missions", "frames 1");
		Assert.True(missions.mission2_1.activeSelf);
		Assert.False(missions.missions_markers.activeSelf);
		Assert.False(missions.missions_list.activeSelf);
		Assert.True(missions.abort_btn.activeSelf);
		run("call Missions abort_mission", "frames 1");
		Assert.False(missions.mission2_1.activeSelf);
		Assert.True(missions.missions_list.activeSelf);
		Assert.True(status.gameObject.activeSelf);
		Assert.False(status.complete);
	}

	[Fact]
	public void A_mission_number_outside_the_range_shows_nothing()
	{
		run("call Missions_list jump_to_mission 2");
		// Saved mission 20 should show no mission, yet mission_active remains true.
		saves.current_mission = 20;
		run("call Missions reset_missions");
		Assert.False(missions.mission1_1.activeSelf);
		Assert.True(missions.mission_active);
	}

	[Fact]
	public void Checkpoints_lead_to_completion()
	{
		run("call Missions_list jump_to_mission 2", "enter checkpoint_1 Player");
		Assert.Equal("Drive to the bank", get<UILabel>("Checkpoint_text").text);
		Assert.True(GameObject.Find("setup_1"));
		// Reaching checkpoint_2 should complete the mission with 500 earned, reset the
		// current_mission pref to 0 and show the list again.
		run("exit checkpoint_1 Player", "enter checkpoint_2 Player", "frames 1");
		Assert.True(status.complete);
		Assert.Equal(500, status.money_earned);
		Assert.Equal(0, PlayerPrefs.GetInt("current_mission"));
		Assert.False(missions.mission1_1.activeSelf);
		Assert.True(missions.missions_list.activeSelf);
	}

	[Fact]
	public void The_special_ending_starts_its_camera()
	{
		run("call Missions_list jump_to_mission 19", "enter special_checkpoint Player");
		Assert.True(GameObject.Find("Special_cam"));
		Assert.True(GameObject.Find("Special_event"));
		Assert.True(missions.mission4_5.activeSelf);
	}

	[Fact]
	public void Closing_a_completed_mission_pays()
	{
		// A completed mission hides Main_GUI. Closing the status panel should pay the 500 into
		// saved money and restore Main_GUI.
		run("call Missions_list jump_to_mission 2", "enter checkpoint_2 Player", "frames 1");
		Assert.False(GameObject.Find("Main_GUI"));
		run("call Mission_status close_this", "frames 1");
		Assert.Equal(500, saves.Money);
		Assert.True(GameObject.Find("Main_GUI"));
		Assert.False(status.gameObject.activeSelf);
	}

	[Fact]
	public void The_rating_prompt_needs_three_missions_and_no_rating()
	{
		var result = status;
		result.complete = true;
		// close_this is called directly: rating should show only when Missions_played is at least
		// 3 and rated is not set.
		PlayerPrefs.SetInt("Missions_played", 2);
		result.close_this();
		Assert.False(result.rating.activeSelf);
		PlayerPrefs.SetInt("Missions_played", 3);
		result.close_this();
		Assert.True(result.rating.activeSelf);
		PlayerPrefs.SetInt("rated", 1);
		result.close_this();
		Assert.False(result.rating.activeSelf);
	}

	[Fact]
	public void A_failed_mission_restarts_after_reload_but_not_after_abort()
	{
		run("call Missions_list jump_to_mission 2");
		// A hundred damage fails mission 2, and closing the status should restart mission1_1.
		// After an abort, closing should leave no mission active.
		get<Damage_indicator>("Player").apply_damage(100);
		run("frames 1", "call Mission_status close_this", "frames 1");
		Assert.True(missions.mission1_1.activeSelf);
		run("call Missions abort_mission", "frames 1", "call Mission_status close_this", "frames 1");
		Assert.False(missions.mission1_1.activeSelf);
		Assert.False(missions.mission_active);
	}

	[Fact]
	public void The_override_spawner_spawns_its_owned_car_at_start()
	{
		// The car2 pref set before a second start should let the spawner create that car
		// immediately.
		PlayerPrefs.SetInt("car2", 1);
		Program.start();
		Assert.NotNull(GameObject.Find("Police_Car2(Clone)"));
	}

	[Fact]
	public void The_spawner_removes_the_old_car_and_spawns_no_unowned_one()
	{
		buy_and_spawn(1);
		// Switching to unowned car 2 should remove car 1 and spawn nothing in its place.
		saves.current_car = 2;
		run("call Player_Car_spawner_mission spawn_car");
		Assert.Null(GameObject.Find("Police_Car1(Clone)"));
		Assert.Null(GameObject.Find("Police_Car2(Clone)"));
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void The_rating_prompt_shows_after_its_timer_unless_rated(int rated, bool shown)
	{
		PlayerPrefs.SetInt("rated", rated);
		// The prompt must still be hidden after 1190 frames and appear by 1210, unless rated is 1.
		run("frames 1190");
		Assert.False(status.rating.activeSelf);
		run("frames 20");
		Assert.Equal(shown, status.rating.activeSelf);
	}

	[Fact]
	public void Progress_is_saved_and_loaded_again()
	{
		saves.Money = 300;
		saves.current_mission = 4;
		// Money 300 and mission 4 are saved, then the scene is reloaded. The values should come
		// back, with mission1_3 showing.
		saves.save_progress();
		Application.LoadLevel(Application.loadedLevel);
		run("frames 1");
		Assert.Equal(300, saves.Money);
		Assert.True(missions.mission1_3.activeSelf);
	}
}
