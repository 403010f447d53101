/*
 * Picks a random sprite from itemSprites when the item starts.
 */
using UnityEngine;

public class ItemScript : MonoBehaviour {

	public Sprite[] itemSprites;

	void Start () {
		GetComponent<SpriteRenderer>().sprite = itemSprites[UnityEngine.Random.Range(0, itemSprites.Length)];
	}
}
