using UnityEngine;
using System.Collections;

public class Flameguy: Police
{
	public enum Side
	{
		Left,
		Right
	}

	internal Side m_Side;

	// Fires only while the monster climbs the wall on this flameguy's side.
	protected override IEnumerator Shoot()
	{
		if((int)m_Side == (int)Monster.instance.side) {
			IEnumerator shots = base.Shoot();
			while(shots.MoveNext()) {
				yield return shots.Current;
			}
		}
	}
}

[System.Serializable]
public class FlameguyPool: Pool<Flameguy>{}
