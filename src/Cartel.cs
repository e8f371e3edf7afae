/*
 * Dresses a chunk with pooled props each time it is enabled and returns them when it is disabled.
 * OnEnable reads the ChunkType that Building.NewChunk assigns before activating the chunk. For
 * pool 1 chunks it takes a sign or hammer for each exterior and one occupant for each interior
 * from the matching Pool<T>, places each at a pivot and subscribes occupants to that side's
 * Bricks. A highscore marker is added on the floor matching Monster's last highscore. OnDisable
 * unsubscribes and stores everything, using the *LeftInstance fields for left occupants whose type
 * the right side also took.
 */
#pragma warning disable 0414

using UnityEngine;

[RequireComponent(typeof(Chunk))]
public class Cartel : MonoBehaviour 
{
    // Parent
    Chunk m_Chunk;
	Transform m_Transform;

    // Instances
    HighscoreObject m_HighscoreObject;

    /// <summary>
    /// One field per prop type, shared by both sides; the right side writes last.
    /// </summary>
    CartelObject m_CartelInstance;
	Fire		 m_FireInstance;
	Police		 m_PoliceInstance;
	People		 m_PeopleInstance;
	Militar		 m_MilitarInstance;
	Flameguy	 m_FlameguyInstance;
	Hammer		 m_HammerInstance;

	// A left interior instance whose type the right side also gets, so that OnDisable stores both.
	Fire		 m_FireLeftInstance;
	Police		 m_PoliceLeftInstance;
	People		 m_PeopleLeftInstance;
	Militar		 m_MilitarLeftInstance;
	Flameguy	 m_FlameguyLeftInstance;

	/// <summary>
	/// Each side's Bricks gets that side's interior occupant subscribed.
	/// </summary>
	[Header("Bricks")]
	[SerializeField] Bricks	m_BricksLeft;
	[SerializeField] Bricks m_BricksRight;

	/// <summary>
	/// Militar and flameguy instances are also placed at the police pivots.
	/// </summary>
	[Header("Pivots")]
    [SerializeField] Transform m_CartelLeftPivot;
    [SerializeField] Transform m_CartelRightPivot;
    
	[SerializeField] Transform m_HammerLeftPivot;
	[SerializeField] Transform m_HammerRightPivot;
    
	[SerializeField] Transform m_FireLeftPivot;
    [SerializeField] Transform m_FireRightPivot;
    
	[SerializeField] Transform m_PoliceLeftPivot;
    [SerializeField] Transform m_PoliceRightPivot;
    
	[SerializeField] Transform m_PeopleLeftPivot;
    [SerializeField] Transform m_PeopleRightPivot;

	[Header("Debug")]
    [SerializeField] bool m_Debug = false;
    [SerializeField] TextMesh m_DebugText;

	void Awake ()
    {
        m_Chunk = GetComponent<Chunk>();
		m_Transform = GetComponent<Transform>();
	}

	void OnEnable ()
    {
        // Debug Floor Number
        if (m_Debug)
        {
            // By this point NewChunk has already incremented m_LastFloor, so this shows one more
            // than the index in the chunk's name.
            m_DebugText.text = Building.instance.m_LastFloor.ToString();
            m_DebugText.gameObject.SetActive(m_Debug);
        }

        // Instace a Highscore Marker if matches monster` last highscore
        if (Monster.instance.m_MyLastHighscore > 0 && Building.instance.m_LastFloor == Monster.instance.m_MyLastHighscore)
        {
            // Created only when a positive last highscore equals m_LastFloor at activation; the
            // marker copies the chunk's transform and every prop is told to show it.
            m_HighscoreObject = Pool<HighscoreObject>.instance.New();
            m_HighscoreObject.m_Transform.position = m_Transform.position;
            m_HighscoreObject.m_Transform.rotation = m_Transform.rotation;
            m_HighscoreObject.m_Transform.localScale = m_Transform.localScale;

            for (int i = 0; i < m_Chunk.m_Props.Length; i++)
            {
                m_Chunk.m_Props[i].SetHighscoreMarker();
            }
        }

        // Only pool 1 chunks get props; in Building, floor 0 is the only floor drawn from pool 0.
        if ( m_Chunk.m_PoolID == 1)
        {
			// Exterior Env
			if (m_Chunk.m_Type.leftExterior == (int) TowerElementType.CARTEL)
			{
				// Each prop copies the pivot's world position, rotation and local scale.
				m_CartelInstance = Pool < CartelObject >.instance.New();
				m_CartelInstance.m_Transform.position = m_CartelLeftPivot.position;
				m_CartelInstance.m_Transform.rotation = m_CartelLeftPivot.rotation;
				m_CartelInstance.m_Transform.localScale = m_CartelLeftPivot.localScale;
			}else
			if (m_Chunk.m_Type.leftExterior == (int) TowerElementType.HAMMER)
			{
				m_HammerInstance = Pool < Hammer >.instance.New();
				m_HammerInstance.m_Transform.position = m_HammerLeftPivot.position;
				m_HammerInstance.m_Transform.rotation = m_HammerLeftPivot.rotation;
				m_HammerInstance.m_Transform.localScale = m_HammerLeftPivot.localScale;
			}

			if (m_Chunk.m_Type.rightExterior == (int) TowerElementType.CARTEL)
			{
				m_CartelInstance = Pool < CartelObject >.instance.New();
				m_CartelInstance.m_Transform.position = m_CartelRightPivot.position;
				m_CartelInstance.m_Transform.rotation = m_CartelRightPivot.rotation;
				m_CartelInstance.m_Transform.localScale = m_CartelRightPivot.localScale;
			}else
			if (m_Chunk.m_Type.rightExterior == (int) TowerElementType.HAMMER)
			{
				m_HammerInstance = Pool < Hammer >.instance.New();
				m_HammerInstance.m_Transform.position = m_HammerRightPivot.position;
				m_HammerInstance.m_Transform.rotation = m_HammerRightPivot.rotation;
				m_HammerInstance.m_Transform.localScale = m_HammerRightPivot.localScale;
			}

			// Interiors

			if (m_Chunk.m_Type.leftInterior == (int) TowerElementType.FIRE)
			{
				m_FireInstance = Pool < Fire >.instance.New();
				m_FireInstance.m_Transform.position = m_FireLeftPivot.position;
				m_FireInstance.m_Transform.rotation = m_FireLeftPivot.rotation;
				m_FireInstance.m_Transform.localScale = m_FireLeftPivot.localScale;

				// Subscribing ties the occupant to the left bricks; OnDisable unsubscribes it
				// before storing.
				m_BricksLeft.Subscribe(m_FireInstance.gameObject);
			}else
			if (m_Chunk.m_Type.leftInterior == (int) TowerElementType.POLICE)
			{
				m_PoliceInstance = Pool < Police >.instance.New();
				m_PoliceInstance.m_Transform.position = m_PoliceLeftPivot.position;
				m_PoliceInstance.m_Transform.rotation = m_PoliceLeftPivot.rotation;
				m_PoliceInstance.m_Transform.localScale = m_PoliceLeftPivot.localScale;

				m_BricksLeft.Subscribe(m_PoliceInstance.gameObject);
			}else
			if ( m_Chunk.m_Type.leftInterior == (int) TowerElementType.PEOPLE)
			{
				m_PeopleInstance = Pool < People >.instance.New();
				m_PeopleInstance.m_Transform.position = m_PeopleLeftPivot.position;
				m_PeopleInstance.m_Transform.rotation = m_PeopleLeftPivot.rotation;
				m_PeopleInstance.m_Transform.localScale = m_PeopleLeftPivot.localScale;

				m_BricksLeft.Subscribe(m_PeopleInstance.gameObject);
			}else
			if ( m_Chunk.m_Type.leftInterior == (int) TowerElementType.MILITAR)
			{
				m_MilitarInstance = Pool < Militar >.instance.New();
				m_MilitarInstance.m_Transform.position = m_PoliceLeftPivot.position;
				m_MilitarInstance.m_Transform.rotation = m_PoliceLeftPivot.rotation;
				m_MilitarInstance.m_Transform.localScale = m_PoliceLeftPivot.localScale;

				m_BricksLeft.Subscribe(m_MilitarInstance.gameObject);
			}else
		    if (m_Chunk.m_Type.leftInterior == (int) TowerElementType.FLAMEGUY || m_Chunk.m_Type.leftInterior == (int) TowerElementType.FLAMEGUY_BLOCKED)
			{
				m_FlameguyInstance = Pool < Flameguy >.instance.New();
				// Building picks FLAMEGUY_BLOCKED when that side had no exterior; it sets
				// m_BlockShooting here, and m_Side records the side.
				m_FlameguyInstance.m_BlockShooting = m_Chunk.m_Type.leftInterior == (int) TowerElementType.FLAMEGUY_BLOCKED;
				m_FlameguyInstance.m_Side = Flameguy.Side.Left;
				m_FlameguyInstance.m_Transform.position = m_PoliceLeftPivot.position;
				m_FlameguyInstance.m_Transform.rotation = m_PoliceLeftPivot.rotation;
				m_FlameguyInstance.m_Transform.localScale = m_PoliceLeftPivot.localScale;
				
				m_BricksLeft.Subscribe(m_FlameguyInstance.gameObject);
			}


			if (m_Chunk.m_Type.rightInterior == (int)TowerElementType.FIRE)
			{
				// If both sides are the same type, the left instance moves to its own field before the
				// right one takes this reference.
				m_FireLeftInstance = m_FireInstance;
				m_FireInstance = Pool < Fire >.instance.New();
				m_FireInstance.m_Transform.position = m_FireRightPivot.position;
				m_FireInstance.m_Transform.rotation = m_FireRightPivot.rotation;
				m_FireInstance.m_Transform.localScale = m_FireRightPivot.localScale;

				m_BricksRight.Subscribe(m_FireInstance.gameObject);
			} else
			if (m_Chunk.m_Type.rightInterior == (int) TowerElementType.POLICE)
			{
				// When the left side holds a different type this copies null, so StoreLeft later
				// has nothing to store for this field.
				m_PoliceLeftInstance = m_PoliceInstance;
				m_PoliceInstance = Pool < Police >.instance.New();
				m_PoliceInstance.m_Transform.position = m_PoliceRightPivot.position;
				m_PoliceInstance.m_Transform.rotation = m_PoliceRightPivot.rotation;
				m_PoliceInstance.m_Transform.localScale = m_PoliceRightPivot.localScale;

				m_BricksRight.Subscribe(m_PoliceInstance.gameObject);
			}else
			if ( m_Chunk.m_Type.rightInterior == (int) TowerElementType.PEOPLE)
			{
				m_PeopleLeftInstance = m_PeopleInstance;
				m_PeopleInstance = Pool < People >.instance.New();
				m_PeopleInstance.m_Transform.position = m_PeopleRightPivot.position;
				m_PeopleInstance.m_Transform.rotation = m_PeopleRightPivot.rotation;
				m_PeopleInstance.m_Transform.localScale = m_PeopleRightPivot.localScale;

				m_BricksRight.Subscribe(m_PeopleInstance.gameObject);
			}else
			if (m_Chunk.m_Type.rightInterior == (int)TowerElementType.MILITAR)
			{
				m_MilitarLeftInstance = m_MilitarInstance;
				m_MilitarInstance = Pool<Militar>.instance.New();
				m_MilitarInstance.m_Transform.position = m_PoliceRightPivot.position;
				m_MilitarInstance.m_Transform.rotation = m_PoliceRightPivot.rotation;
				m_MilitarInstance.m_Transform.localScale = m_PoliceRightPivot.localScale;

				m_BricksRight.Subscribe(m_MilitarInstance.gameObject);
			}else
			if ( m_Chunk.m_Type.rightInterior == (int) TowerElementType.FLAMEGUY || m_Chunk.m_Type.rightInterior == (int) TowerElementType.FLAMEGUY_BLOCKED)
			{
				m_FlameguyLeftInstance = m_FlameguyInstance;
				m_FlameguyInstance = Pool < Flameguy >.instance.New();
				m_FlameguyInstance.m_BlockShooting = m_Chunk.m_Type.rightInterior == (int) TowerElementType.FLAMEGUY_BLOCKED;
				m_FlameguyInstance.m_Side = Flameguy.Side.Right;
				m_FlameguyInstance.m_Transform.position = m_PoliceRightPivot.position;
				m_FlameguyInstance.m_Transform.rotation = m_PoliceRightPivot.rotation;
				m_FlameguyInstance.m_Transform.localScale = m_PoliceRightPivot.localScale;
				
				m_BricksRight.Subscribe(m_FlameguyInstance.gameObject);
			}
        }

        
    }

    void OnDisable()
    {
        // A store is skipped when the pool's s_Instance or the field is null or destroyed, but the
        // field is cleared either way so the next activation starts empty.
        if (Pool<CartelObject>.s_Instance && m_CartelInstance)
        {
			Pool < CartelObject >.s_Instance.Store(m_CartelInstance);
        }
        m_CartelInstance = null;

        if (Pool<Hammer>.s_Instance && m_HammerInstance)
        {
			Pool < Hammer >.s_Instance.Store(m_HammerInstance);
        }
        m_HammerInstance = null;

		if (Pool < Fire >.s_Instance && m_FireInstance)
		{
			// The shared field may hold a left occupant (when the right side chose another type)
			// or a right one, so it is unsubscribed from both sides.
			m_BricksLeft.Unsubscribe(m_FireInstance.gameObject);
			m_BricksRight.Unsubscribe(m_FireInstance.gameObject);
			
			Pool < Fire >.s_Instance.Store(m_FireInstance);
		}
		m_FireInstance = null;

		if (Pool < Police >.s_Instance && m_PoliceInstance)
		{
			m_BricksLeft.Unsubscribe(m_PoliceInstance.gameObject);
			m_BricksRight.Unsubscribe(m_PoliceInstance.gameObject);
			
			Pool < Police >.s_Instance.Store(m_PoliceInstance);
		}
		m_PoliceInstance = null;

		if (Pool < Militar >.s_Instance && m_MilitarInstance)
		{
			m_BricksLeft.Unsubscribe(m_MilitarInstance.gameObject);
			m_BricksRight.Unsubscribe(m_MilitarInstance.gameObject);
			
			Pool < Militar >.s_Instance.Store(m_MilitarInstance);
		}
		m_MilitarInstance = null;

		if (Pool < Flameguy >.s_Instance && m_FlameguyInstance)
		{
			m_BricksLeft.Unsubscribe(m_FlameguyInstance.gameObject);
			m_BricksRight.Unsubscribe(m_FlameguyInstance.gameObject);
			
			Pool < Flameguy >.s_Instance.Store(m_FlameguyInstance);
		}
		m_FlameguyInstance = null;

		if (Pool < People >.s_Instance && m_PeopleInstance)
		{
			m_BricksLeft.Unsubscribe(m_PeopleInstance.gameObject);
			m_BricksRight.Unsubscribe(m_PeopleInstance.gameObject);
			
			Pool < People >.s_Instance.Store(m_PeopleInstance);
		}
		m_PeopleInstance = null;

        if (m_HighscoreObject)
        {
            Pool<HighscoreObject>.instance.Store(m_HighscoreObject);
            m_HighscoreObject.gameObject.SetActive(false);
        }
        m_HighscoreObject = null;

		// Left copies are stored last; they were only ever subscribed to the left bricks.
		StoreLeft(ref m_FireLeftInstance);
		StoreLeft(ref m_PoliceLeftInstance);
		StoreLeft(ref m_MilitarLeftInstance);
		StoreLeft(ref m_FlameguyLeftInstance);
		StoreLeft(ref m_PeopleLeftInstance);
    }

	/// <summary>
	/// Stores a *LeftInstance field, and the ref parameter lets it clear the caller's field.
	/// Example: with both sides FIRE, m_FireInstance (the right one) is stored above and
	/// m_FireLeftInstance is stored here.
	/// </summary>
	void StoreLeft<T>(ref T instance) where T : Component
	{
		if (Pool<T>.s_Instance && instance)
		{
			m_BricksLeft.Unsubscribe(instance.gameObject);
			Pool<T>.s_Instance.Store(instance);
		}
		instance = null;
	}
}
