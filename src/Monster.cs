/*
 * Runs the player monster, which climbs a building by moving its CharacterController straight up.
 * After the jump tween onto the building, Update turns horizontal swipes into side swaps, speeds
 * the climb up to a cap read from a curve by floor, and fades the damage tint. Damage, Heal and
 * Kill keep health in the range 0 to 100; Kill saves score, coins and punch counts to PlayerPrefs
 * and reports them. UseMonsterMesh swaps the visible mesh, and with it the Animator and Renderer
 * that the other methods use, so it has to run before them; OnEnable does this.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(CharacterController))]
public class Monster: Singleton<Monster>
{
	public string defaultMonsterId;
	private Animator m_Animator;
	private CharacterController m_CharacterController;
	private Transform m_Transform;
	[SerializeField]
	private AnimationCurve m_SpeedCurve;
	internal Renderer m_MonsterRenderer;
	[SerializeField]
	private Material[] m_Skins;
	[SerializeField]
	internal Transform m_ShootPivot;
	[SerializeField]
	internal Puncher m_Puncher;
	[SerializeField]
	private float m_Acceleration;
	[SerializeField]
	private Side m_Side;
	[SerializeField]
	private GameObject m_DamageFX;
	[SerializeField]
	private GameObject m_HealFX;
	[SerializeField]
	private float m_FloorHeight;
	[SerializeField]
	internal float m_DeathDelay;
	[SerializeField]
	private float m_ShockTime;
	[SerializeField]
	private AudioSource m_HitAudioSource;
	[SerializeField]
	private AudioSource m_DeadAudioSource;
	[SerializeField]
	private AudioSource m_Hit2AudioSource;
	[SerializeField]
	private AudioSource m_Dead2AudioSource;
	[SerializeField]
	internal Crown m_Crown;
	[SerializeField]
	private Vector3[] m_JumpNodes;
	[SerializeField]
	private GameObject m_Fireworks;
	internal bool m_Uberpowered;
	internal int m_Health;
	internal int m_Coins;
	internal float m_CurrentSpeed;
	private float m_MaxSpeed;
	private Vector3[] m_MovementPoints;
	private Vector3[] m_MovementTangents;
	private float m_DeadTime;
	private float m_DamageNormalizedTime;
	internal bool m_NewBestScore;
	internal bool m_Dead;
	internal bool m_Ready;
	internal bool m_DidJump;
	internal int m_LastCachedFloor;
	[SerializeField]
	[FormerlySerializedAs("move")]
	internal bool m_Move;
	private bool m_LastMove;
	[SerializeField]
	[Range(0, 100)]
	internal int m_WarnAt;
	internal int m_MyLastHighscore = -1;
	internal int m_HudObjectAmount;
	
	private MonsterMesh m_MonsterMesh;

	/// <summary>
	/// Loads the prefab from Resources by id, destroys any mesh already in place, then parents a
	/// new instance under the monster at zero offset but keeps the prefab's own scale. The crown is
	/// moved onto the new mesh's crown pivot so it follows that mesh.
	/// </summary>
	public void UseMonsterMesh(string id)
	{
		GameObject go = Resources.Load<GameObject>("Monsters/Meshes/" + id);
		MonsterMesh m = null;
		if(go) {
			m = go.GetComponent<MonsterMesh>();
		} else {
			Debug.LogError("No monster named "+id+" found!");
		}

		if(!m) {
			Debug.LogError("Something very bad happened for " + id);
		}

		if (m_MonsterMesh) {
			Destroy(m_MonsterMesh.gameObject);
		}

		m_MonsterMesh = Instantiate(m, Vector3.zero, Quaternion.identity) as MonsterMesh;
		m_MonsterMesh.transform.parent = m_Transform;

		Transform t = m_MonsterMesh.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = m.transform.localScale;

		m_Animator = m_MonsterMesh.animator;
		m_MonsterRenderer = m_MonsterMesh.monsterRenderer;

		m_Crown.m_Transform.parent = m_MonsterMesh.m_CrownPivot;
		m_Crown.m_Transform.localPosition = Vector3.zero;
		m_Crown.m_Transform.localRotation = Quaternion.identity;
		m_Crown.m_Transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Reading this has a side effect. While alive and ready it recomputes the floor and caches it,
	/// and calls the HUD only when the floor goes up. Otherwise it returns the last cached floor,
	/// so the value stays fixed after death or pause. Example: y 10, height 2, m_FloorHeight 3,
	/// center.y 0, radius 0.5 gives FloorToInt(12/3 + 0 + 1) = 5.
	/// </summary>
	public int currentFloor
	{
		get
		{
			int ret = Mathf.FloorToInt((m_Transform.position.y + m_CharacterController.height) / m_FloorHeight+m_CharacterController.center.y+m_CharacterController.radius*2f);
			if(!m_Dead && m_Ready) {
				bool upd = ret > m_LastCachedFloor;
				m_LastCachedFloor = ret;
				if(upd) {
					Interface.s_Instance.UpdateCurrentFloor ();
				}
			}
			return m_LastCachedFloor;
		}
	}

	public string currentMonsterId
	{
		get{ 
			return PlayerPrefs.GetString("Monster", defaultMonsterId);
		}
	}

	public Side side
	{
		get {
			return m_Side;
		}
	}

	public Transform cachedTransform
	{
		get{ 
			return m_Transform;
		}
	}

	/// <summary>
	/// Each coin's HUD object gets an extra 0.1 s per HUD object already spawned this frame, so
	/// coins in the same frame fly one after another. Update sets the counter back to zero each
	/// frame.
	/// </summary>
	public void GiveCoin(Vector3 position)
	{
		m_Coins++;
		Coin c = Pool<Coin>.instance.New();
		Vector3 gpos = GameCamera.instance.m_Camera.WorldToScreenPoint(position);
		Vector3 upos = Interface.s_Instance.m_UiCamera.ScreenToWorldPoint(gpos);
		c.m_HudObject.m_Transform.position = upos;
		c.m_HudObject.m_DeadTime += m_HudObjectAmount*0.1f;
		m_HudObjectAmount++;
	}

	/// <summary>
	/// Adds all coins to the count but spawns at most 10 HUD coins. Example: 25 coins with 2 HUD
	/// objects already this frame spawns 10, delayed 0.2 s to 1.1 s.
	/// </summary>
	public void GiveCoins(Vector3 position, int coins)
	{
		m_Coins+=coins;
		int n = Mathf.Min(coins, 10);
		for(int i = 0; i < n; i++) {
			Coin c = Pool<Coin>.instance.New();
			Vector3 gpos = GameCamera.instance.m_Camera.WorldToScreenPoint(position);
			Vector3 upos = Interface.s_Instance.m_UiCamera.ScreenToWorldPoint(gpos);
			c.m_HudObject.m_Transform.position = upos;
			c.m_HudObject.m_DeadTime += (m_HudObjectAmount+i)*0.1f;
		}
		m_HudObjectAmount+=n;
	}

	/// <summary>
	/// Tweens the monster along m_JumpNodes in 0.3 s after a 1 s delay, then calls
	/// OnJumpToBuilding.
	/// </summary>
	public void JumpToBuilding()
	{
		GoSpline gopath = new GoSpline(m_JumpNodes, false);
		GoTweenConfig cfg = new GoTweenConfig()
			.setDelay (1f)
				.positionPath(gopath,false, GoLookAtType.None, null)
				.setIterations(1)
				.setEaseType(GoEaseType.SineOut)
				.onComplete(OnJumpToBuilding);
		Go.to(m_Transform, 0.3f, cfg);
	}

	/// <summary>
	/// Play, the tutorial and movement start only after the jump has finished, so a call before
	/// then only changes the music. The tutorial runs once, until the "DidTutorial" pref is 1.
	/// </summary>
	public void FirstPlay()
	{
		GameAudio.instance.UpdateMusic ();
		GameAudio.instance.InGame ();
		if(m_DidJump) {
			if (PlayerPrefs.GetInt ("DidTutorial", 0) == 1 || !Interface.s_Instance) {
				//Don't tutorial me more!
			} else {
				Interface.s_Instance.StartTutorial ();
			}

			GameCamera.instance.UseMainPivot ();
			m_Ready = true;
			m_Move = true;
			this.m_Punched = false;
		}
	}

	/// <summary>
	/// With a manual start, play waits for an outside FirstPlay call and the camera stays on the
	/// secondary pivot.
	/// </summary>
	void OnJumpToBuilding(AbstractGoTween tween)
	{
		m_DidJump = true;
		if (!Loader.manualStart) {
			FirstPlay ();
		} else {
			GameCamera.instance.UseSecondaryPivot ();
		}
	}

	public void PauseMonster(bool pause)
	{
		m_Ready = !pause;
		m_Move = !pause;
	}

	Vector3 fp = new Vector3(); //First finger position
	Vector3 lp = new Vector3(); //Last finger position
	float dragDistance = 75; //minDistance for a swipe to be registered

	protected override void OnEnable ()
	{
		base.OnEnable ();
		UseMonsterMesh(PlayerPrefs.GetString("Monster", this.defaultMonsterId));
		m_MonsterRenderer.material.SetFloat("_Blink", 0f);
		m_MyLastHighscore = PlayerPrefs.GetInt("MaxScore", -1);
	}

	/// <summary>
	/// Health starts at 100. m_LastMove copies the serialized m_Move so Update sends the Move
	/// parameter to the Animator only when the value changes.
	/// </summary>
	void Awake()
	{
		m_CharacterController = GetComponent<CharacterController>();
		m_Transform = GetComponent<Transform>();
		m_LastMove = m_Move;
		m_Health = 100;
	}

	void Start()
	{
		if(!Loader.manualStart) {
			this.JumpToBuilding();
		}
	}

	void Update()
	{
		// Reset each frame so that stagger delays for coins and hearts begin again from zero.
		m_HudObjectAmount = 0;
		if(m_Move!=m_LastMove) {
			m_Animator.SetBool("Move", m_Move);
			m_LastMove = m_Move;
		}

		if(m_Move) {
			if(m_Dead) {
				// After DeathDelay, each frame adds the negative gravity.y to the speed while the
				// monster is in the air, so it falls. The Min cap below limits only upward speed.
				if(Time.time - m_DeadTime > m_DeathDelay && !m_CharacterController.isGrounded) {
					m_CurrentSpeed += Physics.gravity.y;
				}
			} else {
				//For each of the current touches, process them
				foreach (var touch in Input.touches) 
				{
					// Single taps that end are skipped, so they cannot count as swipes.
					if (touch.phase == TouchPhase.Ended && touch.tapCount == 1) 
						continue;
					
					//Measure the first touch
					if (touch.phase == TouchPhase.Began)
					{
						fp = touch.position;
						lp = touch.position;
					}
					
					if (touch.phase == TouchPhase.Moved)
					{	
						lp = touch.position;
						
						// A swipe needs more than dragDistance pixels on either axis and more
						// horizontal than vertical travel. Resetting fp after a swap lets one long
						// drag set off further swaps.
						if((Mathf.Abs(lp.x - fp.x) > dragDistance || Mathf.Abs(lp.y - fp.y) > dragDistance))
						{
							//Check if the swipe is horizontal
							if (Mathf.Abs(lp.x-fp.x) > Mathf.Abs(lp.y-fp.y)) {
								if (lp.x > fp.x) {
									fp = lp = touch.position;
									Swap(Side.Right);
								} else //Left swipe
								{
									fp = lp = touch.position;
									Swap(Side.Left);
								}
							}

						}
					}

					if (touch.phase == TouchPhase.Ended)
					{	
						if((Mathf.Abs(lp.x - fp.x) > dragDistance || Mathf.Abs(lp.y - fp.y) > dragDistance))
						{
							//Check if the swipe is horizontal
							if (Mathf.Abs(lp.x-fp.x) > Mathf.Abs(lp.y-fp.y)) {
								if (lp.x > fp.x) {
									fp = lp = touch.position;
									Swap(Side.Right);
								} else //Left swipe
								{
									fp = lp = touch.position;
									Swap(Side.Left);
								}
							}

						}
					}

				} //For each

				// Alive and moving: speed rises by m_Acceleration each frame until it reaches the
				// curve's cap below.
				m_CurrentSpeed += m_Acceleration;
			}
		} else {
			m_CurrentSpeed = 0;
		}

		// The crown shows only once per run, and only when an earlier best exists; the -1 default
		// and a best of 0 both skip it.
		if(currentFloor > m_MyLastHighscore && !m_NewBestScore && m_MyLastHighscore>0) {
			if(m_Crown) {
				m_Crown.gameObject.SetActive(true);
				m_Fireworks.SetActive (true);
				m_NewBestScore = true;
			}
		}

		// The cap is read from the cached floor, which currentFloor just refreshed in the
		// condition above, where it is read first so that it runs every frame.
		m_MaxSpeed = m_SpeedCurve.Evaluate(m_LastCachedFloor);
		m_CurrentSpeed = Mathf.Min(m_CurrentSpeed, m_MaxSpeed);

		m_CharacterController.Move(m_CurrentSpeed*Vector3.up*Time.smoothDeltaTime);
		// The lerp only approaches zero, so values close to zero are snapped to exactly 0 to stop
		// the shader updates.
		if(Mathf.Approximately(m_DamageNormalizedTime, 0f)) {
			m_DamageNormalizedTime = 0;
		}
		
		if(m_DamageNormalizedTime!=0) {
			// The damage tint decays each frame from 1 after a hit, and the shader's _Invert
			// follows it.
			m_DamageNormalizedTime = Mathf.Lerp(m_DamageNormalizedTime, 0, 3f*Time.smoothDeltaTime);
			m_MonsterRenderer.material.SetFloat("_Invert", m_DamageNormalizedTime);
		}
	}

	/// <summary>
	/// A swap mirrors x around 0 and turns the monster 180 degrees about the vertical axis. When
	/// dead the side still changes, but the monster does not move.
	/// </summary>
	public void Swap(Side side)
	{
		if(side != m_Side && m_Ready) {
			if (!m_Dead) {
				Vector3 pos = m_Transform.position;
				pos.x = -pos.x;
				m_Transform.position = pos;
				m_Transform.RotateAround (m_Transform.position, Vector3.up, 180);
			}
			m_Side = side;
		}
	}

	public void Shock()
	{
		StartCoroutine(DoShock());
	}

	IEnumerator DoShock()
	{
		m_MonsterRenderer.material.SetFloat ("_Shock", 1f);
		yield return new WaitForSeconds (m_ShockTime);
		m_MonsterRenderer.material.SetFloat ("_Shock", 0f);
	}

	public void Kill()
	{
		// The m_Dead guard makes every step here run once per life. Collisions are turned off, the
		// best floor and the totals are stored, and m_Coins is cleared at the end.
		if(!m_Dead) {
			m_CharacterController.detectCollisions = false;
			m_Health = 0;
			m_MonsterRenderer.material.SetFloat("_Blink", 0);
			int max = PlayerPrefs.GetInt("MaxScore", 0);
			if(currentFloor>max) {
				m_NewBestScore = true;
				max = currentFloor;
				PlayerPrefs.SetInt("MaxScore", currentFloor);
				
			}
			if(m_DeadAudioSource) {
				m_DeadAudioSource.Play();
			}
			if(m_Dead2AudioSource) {
				m_Dead2AudioSource.Play();
			}
			GameAudio.instance.GameOver();
			m_Dead = true;
			m_DeadTime = Time.time;
			m_Animator.SetBool("Dead", true);
			GameCamera.instance.m_Follow = false;
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) + m_Coins);
			PlayerPrefs.SetInt("PolicePunched", PlayerPrefs.GetInt("PolicePunched", 0) + m_policePunched);
			PlayerPrefs.SetInt("MilitariesPunched", PlayerPrefs.GetInt("MilitariesPunched", 0) + m_militariesPunched);
			PlayerPrefs.Save ();

			// m_Punched is true once any punch has happened, so the achievement needs floor
			// 50 or more with no punches.
			bool reach50NoPunch = false;
			if(!this.m_Punched && this.currentFloor >= 50) {
				reach50NoPunch = true;
			}

			if(SocialManager.s_Instance) {
				SocialManager.s_Instance.ReportScore("topscore", this.currentFloor);
				SocialManager.s_Instance.ReportProgress("reach100", currentFloor >= 100);
				SocialManager.s_Instance.ReportProgress("reach300", currentFloor >= 300);
				SocialManager.s_Instance.ReportProgress("reach500", currentFloor >= 500);
				SocialManager.s_Instance.ReportProgress("reach1313",currentFloor >= 1313);
				SocialManager.s_Instance.ReportProgress("reach50NoPunch",reach50NoPunch);

				SocialManager.s_Instance.ReportIncrementalProgress("play10", 1, 10);
				SocialManager.s_Instance.ReportIncrementalProgress("play50", 1, 50);
				SocialManager.s_Instance.ReportIncrementalProgress("play100", 1, 100);
				SocialManager.s_Instance.ReportIncrementalProgress("get1000Coins", this.m_Coins, 1000);
				SocialManager.s_Instance.ReportIncrementalProgress("eliminate100Cops", m_policePunched, 100);
				SocialManager.s_Instance.ReportIncrementalProgress("eliminate100Soldiers", m_militariesPunched, 100);
			}

			m_Coins = 0;
		}
	}

	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// Passes every controller hit to the hit object's OnCollided handler; objects without one
		// ignore it.
		hit.gameObject.SendMessage("OnCollided", this, SendMessageOptions.DontRequireReceiver);
	}

	public void Punch()
	{
		if(!m_Dead && m_Ready) {
			m_Animator.SetTrigger("Punch");
			m_Puncher.Punch();
			this.m_Punched = true;
		}
	}

	public void Damage(int damage)
	{
		if(!m_Dead) {
			if(m_HitAudioSource) {
				m_HitAudioSource.Play();
			}
			if(m_Hit2AudioSource) {
				m_Hit2AudioSource.Play();
			}
			if(m_DamageFX) {
				// Turning the effect off and back on restarts it even if it is still playing.
				m_DamageFX.SetActive(false);
				m_DamageFX.SetActive(true);
			}
			// Health is clamped to 0..100, and the low-health blink turns on below m_WarnAt.
			// Example: health 30 with damage 50 clamps to 0, which calls Kill.
			m_Health = Mathf.Clamp(m_Health-damage,0,100);
			if(Interface.s_Instance) {
				Interface.s_Instance.UpdateHeartIcon(m_Health<m_WarnAt);
			}
			m_MonsterRenderer.material.SetFloat("_Blink", m_Health < m_WarnAt?1f:0f);
			m_DamageNormalizedTime = 1;
			if(m_Health <= 0) {
				Kill();
			}
		}
	}

	/// <summary>
	/// Heal has no death check and spawns at most 10 hearts, staggered by 0.05 s each, half the
	/// coin spacing.
	/// </summary>
	public void Heal(int health, Vector3 position)
	{
		if(m_HealFX) {
			m_HealFX.SetActive(false);
			m_HealFX.SetActive(true);
		}
		m_Health = Mathf.Clamp(m_Health+health,0,100);
		if(Interface.s_Instance) {
			Interface.s_Instance.UpdateHeartIcon(m_Health<m_WarnAt);
		}
		m_MonsterRenderer.material.SetFloat("_Blink", m_Health < m_WarnAt?1f:0f);

		int n = Mathf.Min(health, 10);
		for(int i = 0; i < n; i++) {
			Heart c = Pool<Heart>.instance.New();
			Vector3 gpos = GameCamera.instance.m_Camera.WorldToScreenPoint(position);
			Vector3 upos = Interface.s_Instance.m_UiCamera.ScreenToWorldPoint(gpos);
			c.m_HudObject.m_Transform.position = upos;
			c.m_HudObject.m_DeadTime += (m_HudObjectAmount+i)*0.05f;
		}
		m_HudObjectAmount+=n;
	}

	public void Heal(int health)
	{
		Heal(health, cachedTransform.position);
	}

	private bool m_Punched;
	private int m_policePunched;
	private int m_militariesPunched;

	/// <summary>
	/// The exact runtime type is compared, so subclasses of Police or Militar are not counted.
	/// </summary>
	public void IncrementPunch(People people){
		if (people.GetType() == typeof(Police)) {
			m_policePunched += 1;
		} else if (people.GetType() == typeof(Militar)) {
			m_militariesPunched += 1; 
		}
	}
}


public class MonsterMesh: MonoBehaviour
{
	public Renderer monsterRenderer;
	public Transform m_CrownPivot;

	private Animator m_Animator;

	public Animator animator
	{
		get {
			return m_Animator;
		}
	}

	void Awake()
	{
		m_Animator = GetComponent<Animator>();
	}
}
