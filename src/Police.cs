/*
 * Drives a police enemy. It aims its arm at the monster each frame and, at random intervals scaled
 * from m_UpdateFrequency, fires a burst of pooled bullets while it is on screen. When broken it
 * gives coins before the base break.
 */
using UnityEngine;
using System.Collections;

public class Police: People
{
	[SerializeField]
	internal Transform m_Hand;
	[SerializeField]
	internal float m_UpdateFrequency;
	[SerializeField]
	internal Transform m_WeaponPivot;
	[SerializeField]
	internal bool m_BlockShooting;

	private float m_LastUpdate;
	public float bulletSpeed;
	public int coins;
	private float m_RandomUpdateFrequency;
	public int shots;
	public float shotsDelay;

	protected override void Start ()
	{
		this.m_LastUpdate = Time.time;
		// The interval falls between 20% and 100% of m_UpdateFrequency. Example: frequency 5 with
		// Random.value 0.1 gives 1.0 s.
		this.m_RandomUpdateFrequency = this.m_UpdateFrequency * Mathf.Clamp(Random.value, 0.2f, 1f);
	}

	public bool isVisible{
		get {
			return GeometryUtility.TestPlanesAABB(
				GeometryUtility.CalculateFrustumPlanes(Camera.main), this.m_Renderer.bounds);
		}
	}

	protected override void Update ()
	{
		if(!Monster.instance) {
			return;
		}
		if(Monster.instance.m_Dead || !Monster.instance.m_Ready) {
			return;
		}
		// A frequency of zero turns both aiming and shooting off.
		if(m_RandomUpdateFrequency==0f) {
			return;
		}
		ArmLookAt();
		// A new random interval is drawn on each tick, and shots fire only if the renderer's
		// bounds touch the main camera's frustum.
		if(Time.time - m_LastUpdate >m_RandomUpdateFrequency) {
			m_RandomUpdateFrequency = this.m_UpdateFrequency * Mathf.Clamp(Random.value, 0.2f, 1f);
			if (this.isVisible) {
				StartCoroutine (Shoot ());
			}
			m_LastUpdate = Time.time;
		}
	}

	protected virtual void ArmLookAt()
	{
		Vector3 direction = Monster.instance.m_ShootPivot.position - m_Hand.position;
		// Setting z to zero keeps the aim within the x/y plane. The turn eases toward the target
		// at a rate of 3 per second.
		direction.z = 0;
		m_Hand.rotation = Quaternion.Lerp(m_Hand.rotation, Quaternion.LookRotation(direction, Vector3.up), 3f*Time.smoothDeltaTime);
	}

	protected virtual IEnumerator Shoot()
	{

		if (this.m_BlockShooting) { //It's blocked to shoot? Ok, then I will not shoot
			yield break;
		}

		// Fires `shots` bullets, shotsDelay seconds apart, each with an impulse of bulletSpeed
		// toward the monster's shoot pivot.
		for(int i = 0; i < shots; i++) {
			Bullet b = Pool<Bullet>.instance.New();
			b.m_Transform.position = m_WeaponPivot.position;
			b.m_Transform.LookAt(Monster.instance.m_ShootPivot);
			Vector3 dir = Monster.instance.m_ShootPivot.position - m_WeaponPivot.position;
			dir.Normalize();

			b.m_Rigidbody.AddForce(dir*bulletSpeed, ForceMode.Impulse);
			yield return new WaitForSeconds(shotsDelay);
		}
	}

	protected override void Break ()
	{
		Monster.instance.GiveCoins (m_Transform.position, this.coins);
		base.Break ();
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		// Pooled police are reused, so shooting is allowed again for the next use.
		this.m_BlockShooting = false;
	}
}

[System.Serializable]
public class PolicePool: Pool<Police>{}
