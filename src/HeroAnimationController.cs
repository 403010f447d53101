/*
 * Animates a hero's sprite, held as a child of the hero object, for four moves: spitting it from
 * Zabikuch to its row, capturing it with Zabikuch's tongue, lunging right to attack, and running
 * off screen. Spit-out and capture disable the row's BoxCollider2D while the sprite is in flight.
 * Capture hides the hero by zeroing its parent's scale, and spit-out restores that scale. Tweens
 * share RunAnimation and the curves from GameManager, while capture also drives ShootTongue, which
 * rotates and scales Zabikuch's tongue.
 */
using UnityEngine;
using System.Collections;

public class HeroAnimationController : MonoBehaviour {

	AnimationCurve curve = new AnimationCurve();
	AnimationCurve bounce = new AnimationCurve();

	void Awake () {
		curve = GameManager.instance.curve;
		bounce = GameManager.instance.bounce;
	}
	void Start () {

	}

	public IEnumerator SpitOutAnimation(GameObject row) {
		BoxCollider2D collider = row.GetComponent<BoxCollider2D>();
		// The row's collider stays off only while the hero is moving and is switched back on at
		// the end.
		collider.enabled = false;
		// Restores the zero scale that CaptureAnimation leaves behind, making the hero visible
		// again.
		transform.parent.localScale = new Vector3(1f, 1f);
		Vector3 zabikuchPos = ZabikuchController.instance.transform.position;
		Vector3 landingPos = row.gameObject.GetComponent<Row>().hero.transform.position;
        transform.position = zabikuchPos;
		yield return StartCoroutine(RunAnimation(zabikuchPos, landingPos, curve, 0.2f));
		transform.position = landingPos;
		collider.enabled = true;
	}
	public IEnumerator CaptureAnimation(GameObject row) {
		BoxCollider2D collider = row.GetComponent<BoxCollider2D>();
		collider.enabled = false;
		Vector3 heroPos = row.gameObject.GetComponent<Row>().hero.transform.position;
		Vector3 zabikuchPos = ZabikuchController.instance.transform.position;
        transform.position = zabikuchPos;
		yield return StartCoroutine(ShootTongue(heroPos, zabikuchPos, 0.2f));
		transform.position = zabikuchPos;
		ZabikuchController.instance.tongue.transform.localScale = new Vector3(0,0);
		// The hero is hidden by scale rather than destroyed, so SpitOutAnimation can bring it
		// back.
		transform.parent.localScale = new Vector3(0f, 0f);
		collider.enabled = true;
	}
	public IEnumerator AttackEnemyAnimation() {
		GameObject hero = transform.parent.gameObject;
		Vector3 idlePos = hero.transform.position;
		Vector3 attackPos = idlePos;
		attackPos.x += 3f;

		yield return StartCoroutine(RunAnimation(idlePos, attackPos, bounce, 1f));
		transform.position = idlePos;
	}
	public IEnumerator RunAwayAnimation() {
		GameObject hero = transform.parent.gameObject;
		Vector3 idlePos = hero.transform.position;
		Vector3 offScreenPos = idlePos;
		offScreenPos.x += 15f;

		yield return StartCoroutine(RunAnimation(idlePos, offScreenPos, curve, 1f));
		// The hero is destroyed only after sliding 15 units right, once it is off screen.
		hero.GetComponent<HeroController>().RanAway();
	}
	private IEnumerator RunAnimation(Vector3 point1, Vector3 point2, AnimationCurve curveType, float animationLength) {
		float elapsedTime = 0;
		while (elapsedTime <= animationLength) {
			transform.position = Vector3.Lerp(point1, point2, curveType.Evaluate(elapsedTime / animationLength));
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}
	private IEnumerator ShootTongue (Vector3 point1, Vector3 point2, float animationLength) {
		GameObject tongue = ZabikuchController.instance.tongue;
		// Only the x scale is animated, from 0 to 1.5, so the tongue grows in length and keeps its
		// width.
		Vector3 retracted = new Vector3(0f, 1f);
		Vector3 extended = new Vector3(1.5f, 1f);
		float angle;

		// The tongue's angle is stepped by the hero's height: y 1.5 gives 12°, y -0.5 gives -10°,
		// and y -1 or lower gives -22°.
		if (point1.y > 2f) { angle = 20f; }
		else if (point1.y > 1f) { angle = 12f; }
		else if (point1.y > 0f) { angle = 0f; }
		else if (point1.y > -1f) { angle = -10f; }
		else { angle = -22; }
		
		tongue.transform.eulerAngles = new Vector3(0f, 0f, angle);

		float elapsedTime = 0f;
		// Each half takes length/2 (0.1 s for 0.2). The first half extends the tongue, and the
		// second half retracts it while pulling the sprite from point1 to point2.
		while (elapsedTime <= animationLength / 2f) {
			tongue.transform.localScale = Vector3.Lerp(retracted, extended, curve.Evaluate(elapsedTime / (animationLength / 2f)));
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		elapsedTime = 0f;
		while (elapsedTime <= animationLength / 2f) {
			tongue.transform.localScale = Vector3.Lerp(extended, retracted, curve.Evaluate(elapsedTime / (animationLength / 2f)));
			transform.position = Vector3.Lerp(point1, point2, curve.Evaluate(elapsedTime / (animationLength / 2f)));
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}
}
