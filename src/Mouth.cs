/*
 * Shows portraits for up to four of the most recent heroes in ZabikuchController's mouth list,
 * choosing a sprite by type and clearing unused slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mouth : MonoBehaviour {

	public Sprite paladin;
	public Sprite kouzelnik;
	public Sprite babka;
	public GameObject[] arrayOfMouth;

	public void MouthStack () {
		//paper kouzelnik
		//rock paladin
		//scissors babka
		int arrayCount = ZabikuchController.instance.mouth.Count;
		int count = arrayCount;
		if (count > 4) {
			count = 4;
		}
		for (int i = 0; i < 4; i++) {
			Color spriteColor = Color.white;
			if (count > i) {
				spriteColor.a = 255f;
				// Reads the newest count entries. Example: with 6 heroes, count is 4, i = 0 reads
				// index 2 into slot 3, and i = 3 reads index 5, the newest, into slot 0.
				switch(ZabikuchController.instance.mouth[i + (arrayCount-count)].GetComponent<HeroController>().type) {
					case Type.paper:
						arrayOfMouth[(count-1-i)].GetComponent<Image>().sprite = kouzelnik;
						arrayOfMouth[(count-1-i)].GetComponent<Image>().color = spriteColor;
						break;
					case Type.rock:
						arrayOfMouth[(count-1-i)].GetComponent<Image>().sprite = paladin;
						arrayOfMouth[(count-1-i)].GetComponent<Image>().color = spriteColor;
						break;
					case Type.scissors:
						arrayOfMouth[(count-1-i)].GetComponent<Image>().sprite = babka;
						arrayOfMouth[(count-1-i)].GetComponent<Image>().color = spriteColor;
						break;				}
			}
			else {
				// Slots at or past count get a null sprite and a transparent colour.
				spriteColor.a = 0f;
				arrayOfMouth[i].GetComponent<Image>().sprite = null;
				arrayOfMouth[i].GetComponent<Image>().color = spriteColor;
			}
		}
	}
}
