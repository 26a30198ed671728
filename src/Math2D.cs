/*
 * 2D geometry helpers that work on the x and y of vectors: range tests, perpendiculars, squared
 * distance from a point to a segment, segment intersection and signed angle difference.
 */
using System;
using UnityEngine;

public static class Math2D
{
	/// <summary>
	/// Half-open range: IsBetween(5, 0, 5) is false, while IsBetween(0, 0, 5) is true.
	/// </summary>
	public static bool IsBetween(float num, float min, float max)
	{
		return (num >= min) && (num < max);	
	}
	
	public static bool IsBetween(int num, int min, int max)
	{
		return (num >= min) && (num < max);	
	}
	
	/// <summary>
	/// Rotates 90 degrees counterclockwise, so (1, 0) becomes (0, 1); the Vector3 overload leaves z
	/// unchanged.
	/// </summary>
	public static Vector2 Perpendicular(this Vector2 v)
	{
		float buffer = v.x;
		v.x = -v.y;
		v.y = buffer;
		return v;
	}
	
	public static Vector3 Perpendicular(this Vector3 v)
	{
		float buffer = v.x;
		v.x = -v.y;
		v.y = buffer;
		return v;
	}
	
	public static float QuadranceToLine(this Vector2 point, Vector2 startPoint, Vector2 endPoint)
	{
		float t = ((point.x - startPoint.x) * (endPoint.x - startPoint.x) + (point.y - startPoint.y) * (endPoint.y - startPoint.y));
		float distSquared = ((endPoint.x - startPoint.x)*(endPoint.x - startPoint.x) + (endPoint.y - startPoint.y)*(endPoint.y-startPoint.y));
		// Projection parameter along the segment; a value in 0..1 means the nearest point lies on
		// it. For point (1, 1) and segment (0, 0)-(2, 0), t is 2 and distSquared is 4, giving 0.5
		// and a result of 1. A zero-length segment yields NaN, which fails the test and falls to
		// the endpoint branch.
		var dist = t / distSquared;
		if(dist >= 0 && dist <= 1)
		{
			Vector2 pointToLine = endPoint - startPoint;
			pointToLine = pointToLine.Perpendicular();
			pointToLine.Normalize();
			Vector2 pointToStart = startPoint - point;
			float distance = Math.Abs(Vector2.Dot(pointToLine, pointToStart));
			return distance * distance;
		}
		else
		{
			float disStartSquared = (point - startPoint).sqrMagnitude;
			float disEndSquared = (endPoint - point).sqrMagnitude;
			if(disStartSquared < disEndSquared)
			{
				return disStartSquared;
			}
			else
			{
				return disEndSquared;
			}
		}
	}
	
	public static bool LineCollisionBoolean(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
	{
		var xA = p1.x; var yA = p1.y;
		var xB = p2.x; var yB = p2.y;
		var xC = p3.x; var yC = p3.y;
		var xD = p4.x; var yD = p4.y;
		
		float UaT = (xD - xC)*(yA - yC)-(yD - yC)*(xA - xC);
		float UbT = (xB - xA)*(yA - yC)-(yB - yA)*(xA - xC);
		float UConnected = (yD - yC)*(xB - xA)-(xD - xC)*(yB - yA);
		// Parallel segments make UConnected zero, so Ua and Ub become infinite or NaN and the
		// range test returns false, collinear overlap included.
		float Ua = UaT/UConnected;
		float Ub = UbT/UConnected;
		if(0 <= Ua && Ua <= 1 && 0 <= Ub && Ub <= 1)
		{
			return true;
		}
		return false;
	}
	
	public static float DeltaAngle(ref Vector3 from, ref Vector3 to)
	{
		var fromAngle = Mathf.Atan2(from.y,from.x) * Mathf.Rad2Deg;
		var toAngle = Mathf.Atan2(to.y,to.x) * Mathf.Rad2Deg;
		// Shortest signed difference in degrees: from (1, 0) to (0, 1) gives 90.
		return Mathf.DeltaAngle(fromAngle, toAngle);
	}

	public static Vector2 LineCollisionPoint(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
	{
		var xA = p1.x; var yA = p1.y;
		var xB = p2.x; var yB = p2.y;
		var xC = p3.x; var yC = p3.y;
		var xD = p4.x; var yD = p4.y;
		
		float uaT = (xD - xC)*(yA - yC)-(yD - yC)*(xA - xC);
		float ubT = (xB - xA)*(yA - yC)-(yB - yA)*(xA - xC);
		float uConnected = (yD - yC)*(xB - xA)-(xD - xC)*(yB - yA);
		float ua = uaT/uConnected;
		float ub = ubT/uConnected;
		if(0 <= ua && ua <= 1 && 0 <= ub && ub <= 1)
		{
			float x = xA + ua*(xB - xA);
			float y = yA + ua*(yB - yA);
			return new Vector2(x,y);
		}
		else
		{
			return Vector2.zero;
		}
	}
	public static float DistanceToLine(this Vector2 point, Vector2 startPoint, Vector2 endPoint)
	{
		return (float) Math.Sqrt(point.QuadranceToLine(startPoint, endPoint));
	}
}
