// Stand-in for iTween and iTweenPath (a tween library, outside code that can't be had): only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tween running on its object. MoveTo adds one that carries the object along a path at an even
/// speed over "time" seconds of game time (easetype "linear", the one the game asks for), then
/// removes itself. "islocal" moves localPosition; "orienttopath" turns the object along its way,
/// easing over "looktime" seconds.
/// </summary>
public class iTween : MonoBehaviour
{
	Vector3[] m_Path;
	float m_Time;
	bool m_IsLocal;
	bool m_OrientToPath;
	float m_LookTime;
	float m_Elapsed;
	float m_Length;

	/// <summary>Pairs of name and value into a table; names are matched whatever their case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[(string)args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3[] path = args["path"] as Vector3[];
		if (path == null || path.Length == 0)
		{
			Debug.LogError("iTween Error: MoveTo needs a path of one node or more.");
			return;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.m_Path = path;
		tween.m_Time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1.0f;
		tween.m_IsLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.m_OrientToPath = args.Contains("orienttopath") && (bool)args["orienttopath"];
		tween.m_LookTime = args.Contains("looktime") ? Convert.ToSingle(args["looktime"]) : 0.0f;
		for (int i = 1; i < path.Length; i++)
			tween.m_Length += Vector3.Distance(path[i - 1], path[i]);
		tween.Position = path[0];
	}

	void Update()
	{
		m_Elapsed += Time.deltaTime;
		float t = m_Time > 0.0f ? Mathf.Clamp(m_Elapsed / m_Time, 0.0f, 1.0f) : 1.0f;
		Vector3 from = Position;
		Vector3 point = PointAt(t * m_Length);
		Position = point;
		if (m_OrientToPath && point != from)
		{
			Quaternion look = Quaternion.LookRotation(point - from);
			float ease = m_LookTime > 0.0f ? Mathf.Clamp(Time.deltaTime / m_LookTime, 0.0f, 1.0f) : 1.0f;
			if (m_IsLocal)
				transform.localRotation = Quaternion.Slerp(transform.localRotation, look, ease);
			else
				transform.rotation = Quaternion.Slerp(transform.rotation, look, ease);
		}
		if (t >= 1.0f)
			Destroy(this);
	}

	/// <summary>The point at that distance along the path.</summary>
	Vector3 PointAt(float distance)
	{
		for (int i = 1; i < m_Path.Length; i++)
		{
			float leg = Vector3.Distance(m_Path[i - 1], m_Path[i]);
			if (distance <= leg && leg > 0.0f)
				return Vector3.Lerp(m_Path[i - 1], m_Path[i], distance / leg);
			distance -= leg;
		}
		return m_Path[m_Path.Length - 1];
	}

	Vector3 Position
	{
		get { return m_IsLocal ? transform.localPosition : transform.position; }
		set { if (m_IsLocal) transform.localPosition = value; else transform.position = value; }
	}
}

/// <summary>A named path: its nodes, in order, as the scene places them.</summary>
public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	/// <summary>The nodes of the active path of that name (the case of the name aside), or null.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		foreach (iTweenPath path in FindObjectsOfType<iTweenPath>())
			if (string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
				return path.nodes.ToArray();
		Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}
}
