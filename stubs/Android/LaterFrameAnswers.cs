// Part of the Android plug-in stand-ins (no plug-in type of its own): the answers a service gives on a later
// frame. Each service's manager behaviour runs them from its Update, from the frame after they were queued.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class LaterFrameAnswers {
	readonly Queue<KeyValuePair<int, Action>> queue = new Queue<KeyValuePair<int, Action>>();

	public void Add(Action answer) {
		queue.Enqueue(new KeyValuePair<int, Action>(Time.frameCount, answer));
	}

	public void RunDue() {
		while (queue.Count > 0 && queue.Peek().Key < Time.frameCount)
			queue.Dequeue().Value();
	}
}
