/*
 * Drives a player character each frame from on-screen buttons while can_control is true. The aim
 * button chooses free mode (manager.change_mode(1)) or aim mode (change_mode(2)), and each mode
 * moves the transform and picks an animation on Ani_c. In aim mode a sphere cast finds an "enemy"
 * or "enemy_car", switches its highlight on through focus_on_target and stores it in
 * current_target. The shoot button hands that target to Shooting and fires only while
 * manager.control_mode is 2. Turning runs after movement, so it can replace the animation chosen
 * earlier in the same frame.
 */
using UnityEngine;

public class thrdcontroler : MonoBehaviour
{
    public Animation_Control Ani_c;

    public bool can_control;
    public RCCNGUIController forward_btn;
    public RCCNGUIController backwards_btn;
    public RCCNGUIController right_btn;
    public RCCNGUIController left_btn;
    public RCCNGUIController shoot_btn;
    public RCCNGUIController aim_btn;
    public float speed;
    public float bck_speed;
    public float turn_speed;
    public float acceleration;
    public Game_Manager manager;
    public Shooting shoot;
    private bool action_btn_active;
    public GameObject current_target;
    /// <summary>
    /// The Transform whose highlight was last switched on. It is not set to null when the highlight
    /// goes off, so later frames can call focus_on_target(false) on it again.
    /// </summary>
    private Transform marked_target;

    // Use this for initialization
    void Start()
    {
        // Both keys are reset to 0 each time this component starts.
        PlayerPrefs.SetInt("player_dead", 0);
        PlayerPrefs.SetInt("Targeted", 0);
    }

    // Update is called once per frame
    void Update() {


        if (can_control == true) {
            // An input of 0 selects free mode and any positive input selects aim mode. A negative
            // input matches neither branch, so mode, movement and targeting are skipped, while the
            // shooting and turning code below still runs.
            if (aim_btn.input == 0)
            {

                manager.change_mode(1);

                // The character moves only when exactly one of forward and backward is pressed.
                // Pressing both, or neither, falls through to idle.
                if (forward_btn.input > 0 && backwards_btn.input == 0) {
                    transform.Translate(Vector3.forward * Time.deltaTime * forward_btn.input * speed);
                    if (Ani_c.current_ani != "run") {
                        Ani_c.start_animation("run");
                    }
                }
                else if (forward_btn.input == 0 && backwards_btn.input > 0) {
                    // Backward motion is negated and scaled by bck_speed. For example, input 1,
                    // bck_speed 2 and a deltaTime of 0.02 move the character 0.04 units along its
                    // local back direction.
                    transform.Translate(Vector3.forward * Time.deltaTime * backwards_btn.input * -1 * bck_speed);
                    if (Ani_c.current_ani != "walk") {
                        Ani_c.start_animation("walk");
                    }
                }
                else {
                    Ani_c.start_animation("idle");
                }

                // Leaving aim mode switches off the last highlight and clears current_target, so a
                // shot in a later aim frame has no target until the cast hits one again.
                if (marked_target) {
                    if (marked_target.transform.tag == "enemy") {
                        current_target = null;
                        marked_target.GetComponent<AiCriminal>().focus_on_target(false);
                    }
                    else if (marked_target.transform.tag == "enemy_car") {
                        current_target = null;
                        marked_target.GetComponent<AICar>().focus_on_target(false);
                    }
                }
            }
            else if (aim_btn.input > 0)
            {
                manager.change_mode(2);

                if (forward_btn.input > 0 && backwards_btn.input == 0)
                {
                    transform.Translate(Vector3.forward * Time.deltaTime * forward_btn.input * speed);
                    if (Ani_c.current_ani != "RunShot")
                    {
                        Ani_c.start_animation("RunShot");
                    }
                }
                else if (forward_btn.input == 0 && backwards_btn.input > 0)
                {
                    transform.Translate(Vector3.forward * Time.deltaTime * backwards_btn.input * -1 * bck_speed);
                    if (Ani_c.current_ani != "RunShot")
                    {
                        Ani_c.start_animation("RunShot");
                    }
                }
                else
                {
                    if (Ani_c.current_ani != "idle")
                    {
                        Ani_c.start_animation("idle");
                    }
                }

                RaycastHit hit;
                // Sweeps a sphere of radius 1 up to 21 units along the facing direction. Only the
                // first collider hit is used, so any object in front hides enemies behind it.
                if (Physics.SphereCast(transform.position, 1, transform.forward, out hit, 21))
                {
                    // Moving to another enemy or enemy car switches the old one's highlight off.
                    if (marked_target && marked_target != hit.transform && (hit.transform.tag == "enemy" || hit.transform.tag == "enemy_car"))
                    {
                        if (marked_target.transform.tag == "enemy")
                        {
                            marked_target.GetComponent<AiCriminal>().focus_on_target(false);
                        }
                        else if (marked_target.transform.tag == "enemy_car")
                        {
                            marked_target.GetComponent<AICar>().focus_on_target(false);
                        }
                    }
                    // A hit on an object with any other tag leaves the previous target and its
                    // highlight unchanged.
                    if (hit.transform.tag == "enemy")
                    {
                        marked_target = hit.transform;
                        current_target = hit.transform.gameObject;
                        current_target.GetComponent<AiCriminal>().focus_on_target(true);
                    }
                    else if (hit.transform.tag == "enemy_car")
                    {
                        marked_target = hit.transform;
                        current_target = hit.transform.gameObject;
                        current_target.GetComponent<AICar>().focus_on_target(true);
                    }

                }
                else {
                    // When the cast hits nothing, the highlight goes off and current_target is
                    // cleared.
                    if (marked_target) {
                        if (marked_target.transform.tag == "enemy")
                        {
                            marked_target.GetComponent<AiCriminal>().focus_on_target(false);
                            current_target = null;
                        }
                        else if (marked_target.transform.tag == "enemy_car")
                        {
                            marked_target.GetComponent<AICar>().focus_on_target(false);
                            current_target = null;
                        }
                    }
                }


            }

            if (shoot_btn.Button_Pressed)
            {
                if (manager.control_mode == 2)
                {
                    // targete is overwritten only when a target exists, so with no target,
                    // shoot_gun runs with whatever targete it already holds.
                    if (current_target)
                    {
                        shoot.targete = current_target;
                    }
                    shoot.shoot_gun();
                }
            }
            else
            {
                // The muzzle object is hidden on every frame the shoot button is not pressed.
                shoot.muzzle.SetActive(false);
            }

            // Turning works in both modes at turn_speed degrees per second around Y, scaled by
            // input. The left button negates the rotation. When neither move button is pressed,
            // "walk" replaces the idle chosen above; both aim branches pick the same clip.
            if (right_btn.input > 0 && left_btn.input == 0)
            {
                transform.Rotate(0, turn_speed * Time.deltaTime * right_btn.input, 0);
                if (forward_btn.input == 0 && backwards_btn.input == 0)
                {
                    if (aim_btn.input == 0)
                    {
                        Ani_c.start_animation("walk");
                    }
                    else {
                        Ani_c.start_animation("walk");
                    }
                }

            }
            else if (right_btn.input == 0 && left_btn.input > 0) 
            {
                transform.Rotate(0, turn_speed * Time.deltaTime * left_btn.input * -1, 0);
                if (forward_btn.input == 0 && backwards_btn.input == 0)
                {
                    if (aim_btn.input == 0)
                    {
                        Ani_c.start_animation("walk");
                    }
                    else {
                        Ani_c.start_animation("walk");
                    }
                }
            }
        }
        else {

            // Without control, idle is requested on every frame.
            Ani_c.start_animation("idle");
        }
    }



}
