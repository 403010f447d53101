/*
 * Keeps an enemy's hit points and shows them in a life-counter text under its first child. When
 * they reach zero it plays a death sound, spawns a death effect and destroys the enemy;
 * GameManager's fight code calls Damage.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {

	public Type type;
	public int hp = 5;

	TextMesh textMesh;

    void Start () {
		gameObject.tag = "Enemy";
		GameObject lc = Instantiate(ZabikuchController.instance.lifeCounterPrefab);
		lc.transform.parent = transform.GetChild(0);
		// Offsets are in world space from the first child, which puts the counter and bubble to
		// the sprite's right.
		lc.transform.position = lc.transform.parent.position + new Vector3(1.15f, -0.25f);
		lc.GetComponent<MeshRenderer>().sortingLayerName = "Heroes";
		lc.GetComponent<MeshRenderer>().sortingOrder = 1;
		textMesh = lc.GetComponent<TextMesh>();

		GameObject bubble = Instantiate(ZabikuchController.instance.bubblePrefab);
		bubble.transform.parent = transform.GetChild(0);
		bubble.transform.localScale = new Vector3(-0.11f, -0.29f);
		bubble.transform.position = lc.transform.parent.position + new Vector3(1.0f, -0.2f);
	}
	
	void Update () {
		textMesh.text = hp.ToString();
	}
	public void Damage (int dmg) {
		hp -= dmg;
		// Zero counts as dead: 5 hp taking 3 and then 2 dies on the second hit.
		if (hp <= 0) { Death(); }
	}
	private void Death () {
		GameManager.instance.GetComponent<MusicManager>().PlaySound(GameManager.instance.GetComponent<MusicManager>().deathSound);
		Instantiate(ZabikuchController.instance.deathAnimPrefab, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
