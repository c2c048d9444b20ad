/*
 * Each frame, this pushes the hero away from any other hero within 1 on both x and z, moving it by
 * the offset between them. The other heroes are gathered once in Start from GameManager.heroes.
 */
using UnityEngine;
using WelreNo;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Unit))]
public class HeroCollision : MonoBehaviour {

	GameObject[] otherHeroes;
	
	void Start()
	{
		var unit = GetComponent<Unit>();
		var i = 0;
		// The array has one fewer slot than heroes, so this unit must appear among them exactly
		// once.
		otherHeroes = new GameObject[Singleton<GameManager>.Instance.heroes.Length-1];
		foreach(var h in Singleton<GameManager>.Instance.heroes) {
			if(h != unit) {
				otherHeroes[i] = h.gameObject;
				++i;
			}
		}
	}
	
	void Update()
	{
		foreach(GameObject go in otherHeroes) {
			if(Mathf.Abs(go.transform.position.x - transform.position.x) <= 1.0f) {
				if(Mathf.Abs(go.transform.position.z - transform.position.z) <= 1.0f) {
					transform.position += transform.position-go.transform.position;
				}
			}
		}
	}
}
