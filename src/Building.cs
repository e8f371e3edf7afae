/*
 * Builds an endless vertical tower from pooled chunk prefabs, one floor at a time, and recycles
 * floors that leave view. NewChunk picks a pool and a randomly rolled ChunkType for each floor. It
 * stacks the chunk on top of the previous one and records it in m_ActiveChunks. Update
 * periodically calls UpdateChunkVisibility, which returns hidden bottom chunks to their pools
 * through StoreChunk and adds floors until enough hidden ones sit above the visible ones. The
 * ChunkType is assigned before a chunk is activated, because components on the chunk read it while
 * being enabled. Skin materials are instantiated once here and read by skinnable renderers.
 */
#pragma warning disable 0414

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Building : Singleton<Building>
{
	// Materials are set here, because they can be skinned
	[SerializeField] internal SkinnableMaterial[] m_Skins;

	[Header("Chances")]
	public int startMargin = 0;
	[Range(0, 1)] public float zigzagChance;
	public EventKey[] events;

	Transform m_Transform;

	[SerializeField] Chunk[] m_Chunks;

	[SerializeField] int m_PreloadChunks;
	[SerializeField] int m_UpperMargin;
	[SerializeField] int m_LowerMargin;
	[SerializeField] float m_UpdateFrequency;

	[SerializeField] GameObject m_HighScoreMarker;

	Vector3 m_NextInstancePosition;

	/// <summary>
	/// Returns the last key whose floor is at or below the given floor, assuming keys are sorted by
	/// floor; floors below the first key get events[0]. Example: keys at 0, 50 and 100 with floor
	/// 70 stop the loop at i = 2 and return the key at 50, while floor 120 falls through to the
	/// last key.
	/// </summary>
	EventKey GetEventKey (int floor)
	{
		for (int i = 0; i < events.Length; i++)
		{
			if (floor < events[i].floor)
			{
				return events[ Mathf.Clamp(i - 1, 0, events.Length) ];
			}
		}

		return events[events.Length - 1];
	}

	/// <summary>
	/// Rolls the contents of one floor. Floors below startMargin keep a fresh ChunkType. On other
	/// floors the exterior is rolled only where floor % (gap + 1) == 0 (gap 2 gives floors 0, 3, 6,
	/// ...), and then each interior side is rolled on its own.
	/// </summary>
	ChunkType FloorToChunkType (int floor)
	{
		// Create Tower
		ChunkType ct = new ChunkType();

		if (floor >= startMargin)
		{
			EventKey evK = GetEventKey(floor);

			if (floor % (evK.gap + 1) == 0 && UnityEngine.Random.value < evK.exteriorChance)
			{
				// m_LastChunkType is the floor directly below, so a sign on either side there is
				// continued on the same side.
				if (m_LastChunkType.leftExterior == (int) TowerElementType.CARTEL)
				{
					ct.leftExterior = (int) TowerElementType.CARTEL;
				}
				else
				if (m_LastChunkType.rightExterior == (int) TowerElementType.CARTEL)
				{
					ct.rightExterior = (int) TowerElementType.CARTEL;
				}
				else
				if ( UnityEngine.Random.value < zigzagChance )
				{
					// Zigzag writes the raw values 1 - m_LastCartelSide and m_LastCartelSide to
					// the two sides, then flips m_LastCartelSide, so consecutive zigzag floors
					// swap which side gets 1.
					ct.leftExterior = 1 - m_LastCartelSide;
					ct.rightExterior = m_LastCartelSide;

					m_LastCartelSide = ct.leftExterior;
				}
				else
				if ( Random.value <= 0.5f)
				{
					// A one-sided sign stores the opposite side in m_LastCartelSide, which a later
					// zigzag floor reads.
					ct.leftExterior = (int) TowerElementType.CARTEL;
					m_LastCartelSide = 1;
				}
				else
				{
					ct.rightExterior = (int) TowerElementType.CARTEL;
					m_LastCartelSide = 0;
				}

				if ( Random.value < evK.overrideChance)
				{
					// One roll picks among cumulative bands: with flameguys 0.2 and hammers 0.3,
					// rand 0.1 gives flameguys, 0.4 gives hammers, and 0.6 keeps the exterior as
					// rolled.
					float rand = Random.value;

					if (rand < evK.flameguys)
					{
						// Override with flameguys

						if (ct.leftExterior == (int) TowerElementType.NOTHING)
						{
							// A side with no exterior gets a blocked flameguy; a side that had one
							// gets a normal flameguy and loses the exterior.
							ct.leftInterior = (int) TowerElementType.FLAMEGUY_BLOCKED;
						} else
						{
							ct.leftInterior = (int) TowerElementType.FLAMEGUY;
							ct.leftExterior = (int) TowerElementType.NOTHING;
						}

						if (ct.rightExterior == (int) TowerElementType.NOTHING)
						{
							ct.rightInterior = (int) TowerElementType.FLAMEGUY_BLOCKED;
						} else
						{
							ct.rightInterior = (int) TowerElementType.FLAMEGUY;
							ct.rightExterior = (int) TowerElementType.NOTHING;
						}

						// Returning here skips the interior rolls below, so the flameguy interiors
						// are kept.
						return ct;
					} else
					if (rand < evK.flameguys + evK.hammers)
					{
						// Override with legacy hammers
						if (ct.leftExterior == (int)TowerElementType.CARTEL)
						{
							// Only sides holding a sign become hammers.
							ct.leftExterior = (int)TowerElementType.HAMMER;
						}

						if (ct.rightExterior == (int)TowerElementType.CARTEL)
						{
							ct.rightExterior = (int)TowerElementType.HAMMER;
						}
					}
				}
			}
			else
			{
				ct.leftExterior = (int) TowerElementType.NOTHING;
				ct.rightExterior= (int) TowerElementType.NOTHING;
			}

			// Random Interior
			if (UnityEngine.Random.value <= evK.interiorChance)
			{
				// Cumulative thresholds: with fire 0.1 and police 0.2, rand 0.25 falls in [0.1,
				// 0.3) and gives POLICE. A rand beyond the sum of all four leaves the side as new
				// ChunkType() set it.
				float rand = UnityEngine.Random.value;

				if (rand < evK.fire)
				{
					ct.leftInterior = (int) TowerElementType.FIRE;

				} else
				if (rand < evK.fire + evK.police)
				{
					ct.leftInterior = (int) TowerElementType.POLICE;

				} else
				if ( rand < evK.fire + evK.police + evK.militar)
				{
					ct.leftInterior = (int) TowerElementType.MILITAR;

				} else
				if (rand < evK.fire + evK.police + evK.militar + evK.girl)
				{
					ct.leftInterior = (int) TowerElementType.PEOPLE;
				}
			} else
			{
				ct.leftInterior = (int) TowerElementType.NOTHING;
			}


			if (UnityEngine.Random.value <= evK.interiorChance)
			{
				float rand = UnityEngine.Random.value;
				if (rand < evK.fire)
				{
					ct.rightInterior = (int) TowerElementType.FIRE;

				} else
				if ( rand < evK.fire + evK.police)
				{
					ct.rightInterior = (int) TowerElementType.POLICE;
				}else
				if (rand < evK.fire + evK.police + evK.militar)
				{
					ct.rightInterior = (int) TowerElementType.MILITAR;

				} else
				if (rand < evK.fire + evK.police + evK.militar + evK.girl)
				{
					ct.rightInterior = (int) TowerElementType.PEOPLE;
				}
			} else
			{
				ct.rightInterior = (int) TowerElementType.NOTHING;
			}

			
		}

		return ct;
	}

	
	// This is a bit dirty
	int FloorToPoolID (int floor)
	{
		// Floor 0 uses pool 0 and every later floor uses pool 1, whatever m_LastPoolID holds.
		if (floor == 0)
		{
			return 0;
		}
		else
		{
			if ( m_LastPoolID == 1)
			{
				return m_LastPoolID;
			} else
			{
				return 1;
			}
		}
	}

    void Awake()
    {
        m_Transform = GetComponent<Transform>();
		// One texture index is drawn from the first skin's range and applied to every skin, so all
		// skinned materials share one skin; m_Skins needs at least one entry.
		int randomSkin = Random.Range(0, m_Skins[0].textures.Length);
		for (int i = 0; i < m_Skins.Length; i++)
		{
			m_Skins[i].InstantiateMaterial();
			m_Skins[i].Use(randomSkin);
		}

		if (m_Chunks.Length == 0) return;

		// Create the Pools for Chunks
		for (int i = 0; i < m_Chunks.Length; i++)
		{
			// Pools are index-matched to m_Chunks, so a pool ID doubles as a prefab index.
			m_Pools.Add(new ChunkPool());
		}
    }
	
	void OnDestroy ()
	{
		for (int i = 0; i < m_Skins.Length; i++)
		{
			m_Skins[i].DestroyMaterial();
		}
	}

    void Start()
    {
		int invisible = 0;

        // Preloads the first floors upward from the origin before any visibility check runs.
        for (int i = 0; i < m_PreloadChunks; i++)
        {
			Chunk chunk = CreateNextChunk();
			
			if (!chunk.isVisible)
			{
				invisible++;
			}
        }

        m_LastUpdate = Time.time;
    }

	float m_LastUpdate;

    void Update()
    {
        // A frequency of zero turns off recycling and extension; otherwise the check runs at most
        // once per m_UpdateFrequency seconds.
        if (m_UpdateFrequency == 0) return;

        if (Time.time - m_LastUpdate > m_UpdateFrequency)
        {
            UpdateChunkVisibility();
            m_LastUpdate = Time.time;
        }
    }

	Chunks m_ActiveChunks = new Chunks();

	void UpdateChunkVisibility()
	{
		int chunkCount = m_ActiveChunks.Count;
		int invisible = 0;
		// The list is in creation order, bottom floor first, so this counts the hidden floors
		// below the lowest visible one.
		for (int i = 0; i < chunkCount; i++)
		{
			if (m_ActiveChunks.m_List[i].isVisible) break;

			invisible++;
		}

		if (invisible > m_LowerMargin)
		{
			// Example: 5 hidden floors below with m_LowerMargin 2 stores the 3 oldest.
			int excess = invisible - m_LowerMargin;
			for (int i = 0; i < excess; i++)
			{
				StoreChunk();
			}
		}

		chunkCount = m_ActiveChunks.Count;
		invisible = 0;
		// Counting down from the newest floor gives the hidden floors above the highest visible
		// one; with m_UpperMargin 3 and 1 hidden, 2 floors are added.
		for (int i = chunkCount - 1; i >= 0; i--)
		{
			if (m_ActiveChunks.m_List[i].isVisible) break;

			invisible++;
		}

		if (invisible < m_UpperMargin)
		{
			int deficiency = m_UpperMargin - invisible;

			for (int i = 0; i < deficiency; i++)
			{
				CreateNextChunk();
			}
		}
	}

	[ContextMenu("Create Chunk (Random)")]
	public Chunk CreateNextChunk ()
	{
		// Passing m_LastFloor keeps floors sequential, since NewChunk increments it.
		return NewChunk(m_LastFloor);
	}

	public Chunk NewChunk (int floor)
	{
		int poolID = FloorToPoolID(floor);
		ChunkType chunkType = FloorToChunkType(floor);

		// These are recorded before the pool check, so the next floor's roll sees this one.
		m_LastPoolID = poolID;
		m_LastChunkType = chunkType;

		if (poolID < 0 || poolID > m_Pools.Count - 1)
		{
			Debug.LogError("Specified invalid pool ID");
			return null;
		}

		Chunk chunk = null;

		// Reuses a stored chunk from this pool when one exists; otherwise it clones the prefab.
		if (m_Pools[poolID].Count > 0 )
		{
			chunk = m_Pools[poolID].Pop();
		} else
		{
			// The prefab is deactivated before cloning so the clone starts inactive. Its OnEnable
			// handlers then wait until m_Type is set below, and the prefab is reactivated
			// afterwards.
			m_Chunks[poolID].gameObject.SetActive(false);
			chunk = Instantiate(m_Chunks[poolID]) as Chunk;
			chunk.cachedTransform.parent = m_Transform;

			chunk.m_PoolID = poolID;
		}

		// The name uses the floor index before it is incremented.
		chunk.name = string.Format("{0} - {1}", m_LastFloor, m_Chunks[poolID].name);
		m_LastFloor++;

		// m_NextInstancePosition starts at the origin and rises by each chunk's height: chunks 10
		// tall land at y 0, 10 and 20.
		chunk.cachedTransform.position = m_NextInstancePosition;
		m_NextInstancePosition.y += chunk.size.y;

		if (chunk)
		{
			chunk.m_Type = chunkType;

			chunk.gameObject.SetActive(true);
			m_Chunks[poolID].gameObject.SetActive(true);

			m_ActiveChunks.Insert(chunk);

		}
		else
		{
			Debug.LogWarning("No chunk generated?");
		}

		return chunk;
	}

	internal int m_LastFloor = 0;

	int m_LastPoolID = -1;

	int m_LastCartelSide = 0;

	ChunkType m_LastChunkType = new ChunkType();


	// Pools
	[System.Serializable]
	class ChunkPool : Stack<Chunk> { }
	List<ChunkPool> m_Pools = new List<ChunkPool>();

	[System.Serializable]

	class Chunks
	{
		/// <summary>
		/// The list gives indexed bottom-to-top order for the visibility scans, while the queue
		/// yields the oldest chunk first; Insert and Remove keep both in step.
		/// </summary>
		internal List<Chunk> m_List = new List<Chunk>();

		internal ChunkQueue m_Queue = new ChunkQueue();

		public int Count {
			get {
				return m_List.Count;
			}
		}

		public void Insert (Chunk chunk)
		{
			m_Queue.Enqueue(chunk);
			m_List.Add(chunk);
		}

		public Chunk Remove ()
		{
			Chunk removed = m_Queue.Dequeue();
			m_List.Remove(removed);
			return removed;
		}

		[System.Serializable]
		internal class ChunkQueue : Queue<Chunk> {}
	}

	[ContextMenu("Store Chunk")]
	public void StoreChunk ()
	{
		// Deactivating the oldest chunk runs its disable handlers before it goes back onto the
		// pool named by its m_PoolID; a chunk with m_PoolID -1 is left inactive outside any pool.
		Chunk chunk = null;
		if (m_ActiveChunks.Count > 0)
		{
			chunk = m_ActiveChunks.Remove();
			if (chunk)
			{	
				chunk.gameObject.SetActive(false);
			}
		}

		if (!chunk)
		{
			return;
		}

		if (chunk.m_PoolID == -1)
		{
			Debug.LogError("Only chunks generated by the pool can return to the pool");
			return;
		}

		m_Pools[chunk.m_PoolID].Push(chunk);
	}

	// Debug
	[SerializeField] bool m_Debug = false;


	void OnDrawGizmos ()
	{

	}
}
