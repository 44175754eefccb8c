// Replacement for the GoKit tween library: a Catmull-Rom spline through a list of nodes, sampled by arc length.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// As in GoKit, the first and last nodes of an open path only steer the curve: it runs from the
/// second node to the one before last, through every node in between (the callers repeat their end
/// points for this). A closed path runs through every node and back to the first. getPointOnPath
/// takes t in 0..1 as the fraction of the path length, after buildPath has measured it.
/// </summary>
public class GoSpline
{
	private const int samplesPerSegment = 20;

	private readonly List<Vector3> nodes;
	private readonly bool closed;

	// Path length from the start up to sample k (sample k lies at curve parameter k / samplesPerSegment).
	private float[] sampleLengths;
	private float pathLength;

	public GoSpline(List<Vector3> nodes, bool closePath = false)
	{
		this.nodes = new List<Vector3>(nodes);
		closed = closePath;
	}

	public GoSpline(Vector3[] nodes, bool bClosed = false)
	{
		this.nodes = new List<Vector3>(nodes);
		closed = bClosed;
	}

	private int SegmentCount
	{
		get { return closed ? nodes.Count : nodes.Count - 3; }
	}

	public void buildPath()
	{
		int sampleCount = System.Math.Max(SegmentCount, 0) * samplesPerSegment + 1;
		sampleLengths = new float[sampleCount];
		pathLength = 0f;
		Vector3 previous = GetPoint(0f);
		for (int k = 1; k < sampleCount; k++)
		{
			Vector3 point = GetPoint((float)k / samplesPerSegment);
			pathLength += (point - previous).magnitude;
			sampleLengths[k] = pathLength;
			previous = point;
		}
	}

	/// <summary>
	/// t is clamped to 0..1 on an open path and wraps around on a closed one.
	/// </summary>
	public Vector3 getPointOnPath(float t)
	{
		if (closed)
		{
			t -= (float)System.Math.Floor(t);
		}
		else
		{
			t = Mathf.Clamp01(t);
		}
		if (pathLength <= 0f)
		{
			return nodes[0];
		}

		float length = t * pathLength;
		// Last sample whose length does not exceed the wanted length.
		int low = 0;
		int high = sampleLengths.Length - 1;
		while (low < high)
		{
			int mid = (low + high + 1) / 2;
			if (sampleLengths[mid] <= length)
			{
				low = mid;
			}
			else
			{
				high = mid - 1;
			}
		}
		if (low == sampleLengths.Length - 1)
		{
			return GetPoint((float)low / samplesPerSegment);
		}

		float span = sampleLengths[low + 1] - sampleLengths[low];
		float fraction = span > 0f ? (length - sampleLengths[low]) / span : 0f;
		return GetPoint((low + fraction) / samplesPerSegment);
	}

	/// <summary>
	/// The point at curve parameter u: segment floor(u) at local time u - floor(u). Segment i runs
	/// from node i + 1 to node i + 2 on an open path, from node i to node i + 1 on a closed one.
	/// </summary>
	private Vector3 GetPoint(float u)
	{
		int segmentCount = SegmentCount;
		if (segmentCount < 1)
		{
			return nodes[0];
		}

		int segment = Mathf.Min((int)u, segmentCount - 1);
		float t = u - segment;

		int start = closed ? segment : segment + 1;
		Vector3 p0 = Node(start - 1);
		Vector3 p1 = Node(start);
		Vector3 p2 = Node(start + 1);
		Vector3 p3 = Node(start + 2);

		float t2 = t * t;
		float t3 = t2 * t;
		return (p1 * 2f
			+ (p2 - p0) * t
			+ (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2
			+ (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f;
	}

	private Vector3 Node(int index)
	{
		if (!closed)
		{
			return nodes[index];
		}
		int count = nodes.Count;
		return nodes[((index % count) + count) % count];
	}
}
