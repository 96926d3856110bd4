/*
 * Each frame, turns the object about z so the side chosen by direction faces the ball. It
 * subtracts that side's own angle from the angle toward the ball.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
	public enum NormalDirection{UP, RIGHT, DOWN, LEFT}
	public NormalDirection direction;
	
	private void Update()
	{
		Vector2 normal = Vector2.up;
		switch(direction)
		{
		case NormalDirection.UP: normal = Vector2.up; break;
		case NormalDirection.RIGHT: normal = Vector2.right; break;  
		case NormalDirection.DOWN: normal = -Vector2.up; break;
		case NormalDirection.LEFT: normal = -Vector2.right; break;
		}

		float forwardDiff = GetForwardDiffPoint(normal);
		Vector3 dir = Ball.ball.transform.localPosition - transform.localPosition;
		float point = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;

		// For example, with the ball straight above and direction RIGHT, the rotation is 90 − 0 =
		// 90, which turns the right side up.
		transform.localRotation = Quaternion.AngleAxis(point - forwardDiff, Vector3.forward);
	}
	
	private float GetForwardDiffPoint(Vector2 forward)
	{
		if(forward.Equals(Vector2.up))
		{
			return 90;
		}
		else if(forward.Equals(Vector2.right))
		{
			return 0;
		}
		else if(forward.Equals(-Vector2.right))
		{
			return 180;
		}
		else if(forward.Equals(-Vector2.up))
		{
			return -90;
		}
		return 0;
	}

	
}
