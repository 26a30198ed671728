/*
 * Holds the explosion delay for the white-out transition screen, defaulting to three.
 */
using UnityEngine;

public class GameOverTransitionScreenBase : MonoBehaviour {

	public float baseExplosionDelay = 3f;
}
