// Stand-in for the vp_ first-person kit (outside code that can't be had): only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Health of anything that can be hurt. Starts full; a disabled handler takes no damage (the intro
/// flight disables the player's one to keep the player safe); health never drops below 0.
/// </summary>
public class vp_DamageHandler : MonoBehaviour
{
	public float MaxHealth = 100.0f;
	public float m_CurrentHealth;

	protected virtual void Awake()
	{
		m_CurrentHealth = MaxHealth;
	}

	public virtual void Damage(float damage)
	{
		if (!enabled || m_CurrentHealth <= 0.0f)
			return;
		m_CurrentHealth -= damage;
		if (m_CurrentHealth < 0.0f)
			m_CurrentHealth = 0.0f;
	}

	/// <summary>Refills health to MaxHealth (after a level-up or a restart).</summary>
	public void ReDoHealth()
	{
		m_CurrentHealth = MaxHealth;
	}
}

/// <summary>The player's health: the blow that takes it to 0 reports the death to the game's HUD (GameplayUI.ToggleDeath).</summary>
public class vp_PlayerDamageHandler : vp_DamageHandler
{
	public override void Damage(float damage)
	{
		bool alive = m_CurrentHealth > 0.0f;
		base.Damage(damage);
		if (!alive || m_CurrentHealth > 0.0f)
			return;
		UnityEngine.Object hud = UnityEngine.Object.FindObjectOfType(Type.GetType("GameplayUI, Assembly-CSharp"));
		if (hud)
			((Component)hud).SendMessage("ToggleDeath");
	}
}

public class vp_FPPlayerDamageHandler : vp_PlayerDamageHandler
{
}

/// <summary>A value of the player's event handler, read and written through its delegates.</summary>
public class vp_Value<V>
{
	public Func<V> Get;
	public Action<V> Set;

	public vp_Value(Func<V> get, Action<V> set)
	{
		Get = get;
		Set = set;
	}
}

/// <summary>
/// The player's events. Health is bound to the player's damage handler on the same object: Get
/// reads its current health, Set writes it, kept within 0 and MaxHealth.
/// </summary>
public class vp_PlayerEventHandler : MonoBehaviour
{
	public vp_Value<float> Health
	{
		get
		{
			return new vp_Value<float>(
				delegate { vp_PlayerDamageHandler h = DamageHandler(); return h ? h.m_CurrentHealth : 0.0f; },
				delegate (float value) { vp_PlayerDamageHandler h = DamageHandler(); if (h) h.m_CurrentHealth = Mathf.Clamp(value, 0.0f, h.MaxHealth); });
		}
	}

	vp_PlayerDamageHandler DamageHandler()
	{
		vp_PlayerDamageHandler h = GetComponent<vp_PlayerDamageHandler>();
		return h ? h : GetComponentInChildren<vp_PlayerDamageHandler>();
	}
}

/// <summary>
/// Moves the player on the ground plane by the input vp_FPInput hands it. MotorAcceleration is the
/// distance covered per 1/60 s at full input; confusion turns the input around.
/// </summary>
public class vp_FPController : MonoBehaviour
{
	public float MotorAcceleration = 0.18f;
	public bool magicEffectConfusion;

	Vector2 m_MoveInput;

	public void SetMoveInput(Vector2 input)
	{
		m_MoveInput = input;
	}

	// After the frame's Updates, so the input handed over this frame moves the player this frame.
	void LateUpdate()
	{
		Vector2 input = magicEffectConfusion ? -m_MoveInput : m_MoveInput;
		m_MoveInput = Vector2.zero;
		if (input == Vector2.zero)
			return;
		Vector3 forward = transform.forward;
		forward.y = 0.0f;
		Vector3 right = transform.right;
		right.y = 0.0f;
		Vector3 move = forward.normalized * input.y + right.normalized * input.x;
		transform.position += move * MotorAcceleration * 60.0f * Time.deltaTime;
	}
}

/// <summary>Hands the movement axes to the player's controller each frame while enabled.</summary>
public class vp_FPInput : MonoBehaviour
{
	void Update()
	{
		vp_FPController controller = GetComponentInParent<vp_FPController>();
		if (!controller)
			controller = GetComponentInChildren<vp_FPController>();
		if (controller)
			controller.SetMoveInput(new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")));
	}
}

/// <summary>
/// Mouse look: the mouse axes times MouseSensitivity turn the player (yaw, on the root when the
/// camera is a child) and tilt the camera (pitch). A negative y sensitivity inverts the look.
/// </summary>
public class vp_FPCamera : MonoBehaviour
{
	public Vector2 MouseSensitivity = new Vector2(5.0f, 5.0f);

	float m_Pitch;

	/// <summary>
	/// Applies the saved look settings the way HandleSettings does: "SensitivitySettings" on both
	/// axes, the vertical one negated when "InvertY" is not 0.
	/// </summary>
	public void SetSensitivity()
	{
		float sensitivity = PlayerPrefs.GetFloat("SensitivitySettings", MouseSensitivity.x);
		MouseSensitivity = new Vector2(sensitivity, PlayerPrefs.GetInt("InvertY") == 0 ? sensitivity : sensitivity * (-1));
	}

	void Update()
	{
		float yaw = Input.GetAxis("Mouse X") * MouseSensitivity.x;
		float pitch = Input.GetAxis("Mouse Y") * MouseSensitivity.y;
		if (yaw == 0.0f && pitch == 0.0f)
			return;
		m_Pitch = Mathf.Clamp(m_Pitch - pitch, -89.0f, 89.0f);
		if (transform.root != transform)
		{
			transform.root.Rotate(0.0f, yaw, 0.0f);
			transform.localRotation = Quaternion.Euler(m_Pitch, 0.0f, 0.0f);
		}
		else
			transform.rotation = Quaternion.Euler(m_Pitch, transform.eulerAngles.y + yaw, 0.0f);
	}
}

public class vp_FPWeapon : MonoBehaviour
{
}

public class vp_FPWeaponMeleeAttack : MonoBehaviour
{
}

/// <summary>A weapon that fires projectiles doing damage each.</summary>
public class vp_Shooter : MonoBehaviour
{
	public float damage = 5.0f;
}

/// <summary>The player's shooter; ProjectileFiringRate is the seconds between two shots.</summary>
public class vp_FPWeaponShooter : vp_Shooter
{
	public float ProjectileFiringRate = 0.8f;

	public void SetFireRate(float seconds)
	{
		ProjectileFiringRate = seconds;
	}
}

/// <summary>A fired bolt (one that sticks in an enemy stays as a child of it).</summary>
public class vp_HitscanBullet : MonoBehaviour
{
}

/// <summary>The player's HUD; enemies recognise the player by it.</summary>
public class vp_SimpleHUD : MonoBehaviour
{
}

/// <summary>
/// Buttons by name, each bound to one key (a keyboard key, a mouse or a joystick button).
/// Starts with the game's default bindings, as the kit's input settings hold them.
/// </summary>
public static class vp_Input
{
	static readonly Dictionary<string, KeyCode> s_Buttons = new Dictionary<string, KeyCode>
	{
		{ "Attack", KeyCode.Mouse0 },
		{ "Zoom", KeyCode.Mouse1 },
		{ "Jump", KeyCode.Space },
		{ "Run", KeyCode.LeftShift },
		{ "Pause", KeyCode.Escape },
		{ "AttrMenu", KeyCode.G },
		{ "CycleBolt", KeyCode.F },
		{ "SwapMainWep", KeyCode.E },
		{ "Torch", KeyCode.T },
		{ "AttackJoyStick", KeyCode.JoystickButton0 },
		{ "ZoomJoyStick", KeyCode.JoystickButton5 },
		{ "JumpJoyStick", KeyCode.JoystickButton0 },
		{ "RunJoyStick", KeyCode.JoystickButton8 },
		{ "PauseJoyStick", KeyCode.JoystickButton7 },
		{ "AttrMenuJoyStick", KeyCode.JoystickButton3 },
		{ "CycleBoltJoyStick", KeyCode.JoystickButton1 },
		{ "SwapMainWepJoyStick", KeyCode.JoystickButton4 },
		{ "TorchJoyStick", KeyCode.JoystickButton2 },
	};

	/// <summary>Binds the button to the key. save: the kit would also write its settings file; the game keeps its own.</summary>
	public static void ChangeButtonKey(string button, KeyCode keyCode, bool save)
	{
		s_Buttons[button] = keyCode;
	}

	public static bool GetButton(string button)
	{
		KeyCode key;
		return s_Buttons.TryGetValue(button, out key) && Input.GetKey(key);
	}

	public static bool GetButtonDown(string button)
	{
		KeyCode key;
		return s_Buttons.TryGetValue(button, out key) && Input.GetKeyDown(key);
	}

	public static bool GetButtonUp(string button)
	{
		KeyCode key;
		return s_Buttons.TryGetValue(button, out key) && Input.GetKeyUp(key);
	}
}
