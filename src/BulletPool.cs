/*
 * Serializable, non-generic subclass giving Pool<Bullet> a concrete named type.
 */
using UnityEngine;

[System.Serializable]
public class BulletPool : Pool<Bullet> {

}
