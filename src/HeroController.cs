/*
 * Holds a hero's type, hit points and item bonus, and shows the hp in a life counter except while
 * the hero is marked as in Zabikuch's mouth. It destroys the hero on death or after running away.
 * GameManager calls Damage and CollectItem, and HeroAnimationController calls RanAway.
 */
using UnityEngine;

public class HeroController : MonoBehaviour {

	public Type type;
	[SerializeField]
	TextMesh textMesh;

	public int hp = 5;
	/// <summary>
	/// Either 0 or 1: GameManager adds it to the damage the hero deals and reads 1 as already
	/// holding an item.
	/// </summary>
	public int extraDamage;
	public bool inMouth; 

    void Start () {
		gameObject.tag = "Hero";
		GameObject lifeCounter = Instantiate(ZabikuchController.instance.lifeCounterPrefab);
		lifeCounter.transform.parent = transform.GetChild(0);
		lifeCounter.transform.localScale = new Vector3(1f,1f,1f);
		// Placed in local space under the first child, unlike EnemyController, which offsets in
		// world space.
		lifeCounter.transform.localPosition = lifeCounter.transform.parent.localPosition + new Vector3(-0.9f,0.4f);
		lifeCounter.GetComponent<MeshRenderer>().sortingLayerName = "Heroes";
		lifeCounter.GetComponent<MeshRenderer>().sortingOrder = 1;
		textMesh = lifeCounter.GetComponent<TextMesh>();

		GameObject bubble = Instantiate(ZabikuchController.instance.bubblePrefab);
		bubble.transform.parent = transform.GetChild(0);
		bubble.transform.localScale = new Vector3(0.11f, 0.29f, 1f);
		bubble.transform.localPosition = lifeCounter.transform.parent.localPosition + new Vector3(-0.73f, 0.46f);

		extraDamage = 0;
		inMouth = true;
	}
	void Update () {
		// The counter text is blank while inMouth is set, and Start sets it.
		if (!inMouth) {
			textMesh.text = hp.ToString();
		}
		else {
			textMesh.text = "";
		}
	}
	public void Damage(int dmg) {
		hp -= dmg;
		if (hp <= 0) { Death(); }
	}
	public void CollectItem () {
		extraDamage = 1;
		// The halo is parented to the sprite so that it moves with attack and run animations and
		// marks the bonus.
		GameObject halo = Instantiate(ZabikuchController.instance.haloPrefab);
		halo.transform.parent = GetComponentInChildren<SpriteRenderer>().transform;
		halo.transform.position = halo.transform.parent.position + new Vector3(0, 0.5f);
	}
	public void Death () {
		Instantiate(ZabikuchController.instance.deathAnimPrefab, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
	public void RanAway () {
		Destroy(gameObject);
	}

}
