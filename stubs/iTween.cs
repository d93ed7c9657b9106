// Stand-in for iTween (the tweening library): Hash and a linear RotateTo about y, which turns the
// target's localEulerAngles.y to the "y" given over "time" seconds of game time, frame by frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	float from, to, time, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		// A newer rotation of the same target replaces the one still running.
		Destroy(target.GetComponent<iTween>());
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.localEulerAngles.y;
		tween.to = Convert.ToSingle(args["y"]);
		tween.time = Convert.ToSingle(args["time"]);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		Vector3 angles = transform.localEulerAngles;
		angles.y = from + (to - from) * Math.Min(elapsed / time, 1);
		transform.localEulerAngles = angles;
		if (elapsed >= time)
			Destroy(this);
	}
}
