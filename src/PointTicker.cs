/*
 * Shows the points of each beamed-up pickup as a "+N" tick on the HUD, as ObstaclePointTicker
 * does for obstacles: a tick rises by moveDistance at moveSpeed, fades out over the part past
 * fadeDistance, and is then hidden and kept for a later tick. Each tick is a copy of tickText,
 * made only when no hidden one is left; tickText itself stays hidden and gives the place, the
 * size and the colour of AddTicker(points).
 */
using UnityEngine;
using System.Collections.Generic;

public class PointTicker : MonoBehaviour {

	public tk2dTextMesh tickText;

	public float moveSpeed;
	public float moveDistance;
	public float fadeDistance;

	class Tick {
		public tk2dTextMesh text;
		public Transform transform;
		public float distanceMoved;
	}

	List<Tick> ticks = new List<Tick>();
	Stack<Tick> hiddenTicks = new Stack<Tick>();

	void Awake() {
		tickText.gameObject.active = false;
	}

	void Update() {
		float movement = moveSpeed * Time.deltaTime;

		for (int i = ticks.Count - 1; i >= 0; i--) {
			Tick tick = ticks[i];
			tick.distanceMoved += movement;

			Vector3 position = tick.transform.localPosition;
			position.y += movement;
			tick.transform.localPosition = position;

			if (tick.distanceMoved >= moveDistance) {
				tick.text.gameObject.active = false;
				ticks.RemoveAt(i);
				hiddenTicks.Push(tick);
			}
			else if (tick.distanceMoved > fadeDistance) {
				Color col = tick.text.color;
				col.a = 1f - (tick.distanceMoved - fadeDistance) / (moveDistance - fadeDistance);
				tick.text.color = col;
				tick.text.Commit();
			}
		}
	}

	public void AddTicker(int points) {
		AddTicker(points, tickText.color);
	}

	public void AddTicker(int points, Color color) {
		Tick tick;
		if (hiddenTicks.Count > 0) {
			tick = hiddenTicks.Pop();
		}
		else {
			GameObject copy = Instantiate(tickText.gameObject) as GameObject;
			tick = new Tick();
			tick.text = copy.GetComponent<tk2dTextMesh>();
			tick.transform = copy.transform;
			tick.transform.parent = tickText.transform.parent;
		}

		tick.transform.localPosition = tickText.transform.localPosition;
		tick.transform.localRotation = tickText.transform.localRotation;
		tick.transform.localScale = tickText.transform.localScale;
		tick.distanceMoved = 0f;

		color.a = 1f;
		tick.text.color = color;
		tick.text.text = "+" + points.ToString();
		tick.text.Commit();
		tick.text.gameObject.active = true;
		ticks.Add(tick);
	}
}
