/*
 * Broken removes the wall and spawns each particle prefab at its position and scale, destroying
 * each copy after two seconds.
 */
using UnityEngine;

public class RockWall : MonoBehaviour
{
	public GameObject[] particles;

	void Start ()
	{
	}

	void Update ()
	{
	}

	public void Broken ()
	{
		Destroy (transform.gameObject);
		for (int i = 0; i < particles.Length; i++) {
			GameObject particle = Instantiate (particles [i], transform.position, particles [i].transform.localRotation);
			particle.transform.localScale = transform.localScale;
			Destroy (particle, 2f);
		}
	}
}
