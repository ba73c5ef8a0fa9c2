/*
 * Draws an edge collider's outline as blue Scene-view gizmo lines, using points and position
 * cached once in Start.
 */
using UnityEngine;

public partial class visibleCol : MonoBehaviour
{
	EdgeCollider2D thisCollider;
	Vector2[] points;
	Vector3 _t;
	void Start()
	{
		thisCollider = GetComponent<EdgeCollider2D>();
		points = thisCollider.points;
		// Only the position is added to the points, so rotation and scale are ignored, and later
		// movement isn't tracked.
		_t = thisCollider.transform.position;
	}
	void OnDrawGizmos() 
	{ 
		Gizmos.color=Color.blue;
		// Points stay null until Start runs in Play mode, so nothing is drawn in edit mode.
		if (points == null) return;
		for(var index = 0;index<points.Length-1;index++){
			Gizmos.DrawLine (new Vector3(points[index].x+_t.x,points[index].y+_t.y),new Vector3(points[index+1].x+_t.x,points[index+1].y+_t.y));
		}
	}
}
