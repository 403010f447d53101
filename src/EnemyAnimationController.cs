/*
 * Moves an enemy's sprite along straight-line tweens whose timing comes from animation curves
 * shared by GameManager. It slides the sprite in from off the right edge when the enemy spawns,
 * and lunges it left toward a hero or, farther, toward Zabikuch. Each public coroutine computes
 * its two endpoints, runs the shared frame-by-frame interpolation, then snaps the sprite to its
 * resting point.
 */
using UnityEngine;
using System.Collections;

public class EnemyAnimationController : MonoBehaviour {

	public AnimationCurve curve = new AnimationCurve();
	public AnimationCurve bounce = new AnimationCurve();

	/// <summary>
	/// The curves are copied from GameManager in Awake, so GameManager.instance must already be set
	/// when this component wakes.
	/// </summary>
	void Awake () {
		curve = GameManager.instance.curve;
		bounce = GameManager.instance.bounce;
	}

	public IEnumerator SpawnAnimation(GameObject row) {
		// Row.enemy must already point at this enemy's root object; its position is the landing
		// point, and this child starts 6 units to its right.
		Vector3 landingPos = row.gameObject.GetComponent<Row>().enemy.transform.position;
		Vector3 offscreenPos = landingPos;
        offscreenPos.x += 6f;
        transform.position = offscreenPos;

        yield return StartCoroutine(RunAnimation(offscreenPos, landingPos, curve, 1f));
		transform.position = landingPos;
	}
	public IEnumerator AttackHeroAnimation() {
		GameObject enemy = transform.parent.gameObject;
		Vector3 idlePos = enemy.transform.position;
		Vector3 attackPos = idlePos;
		attackPos.x -= 3.0f;

		yield return StartCoroutine(RunAnimation(idlePos, attackPos, bounce, 1f));
		transform.position = idlePos;
	}
	public IEnumerator AttackZabikuchAnimation() {
		GameObject enemy = transform.parent.gameObject;
		Vector3 idlePos = enemy.transform.position;
		Vector3 attackPos = idlePos;
		attackPos.x -= 10.0f;

		yield return StartCoroutine(RunAnimation(idlePos, attackPos, bounce, 1f));
		transform.position = idlePos;
	}
	private IEnumerator RunAnimation(Vector3 point1, Vector3 point2, AnimationCurve curveType, float animationLength) {
		float elapsedTime = 0f;
		while (elapsedTime <= animationLength) {
			// Vector3.Lerp clamps the curve's output to 0..1, so the sprite never passes either
			// endpoint; the curve only shapes the motion along the line.
			transform.position = Vector3.Lerp(point1, point2, curveType.Evaluate(elapsedTime / animationLength));
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}
}
