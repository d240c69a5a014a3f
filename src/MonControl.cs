using UnityEngine;

/// <summary>
/// Moves a monster or an NPC along its way points. OnPatrol walks the MonWayPoint objects under
/// NPCWayPointGroup in order, MoveTotalCount of them in all, calling the arrive function at each
/// and the end function after the last. OnAlarm sends it first to where the player stood when the
/// alarm rang; a patrol goes on after that. Only x changes: the floor is a line.
/// </summary>
public class MonControl : MonoBehaviour
{
	public GameObject NPCWayPointGroup;

	/// <summary>
	/// Walking speed in world units a second.
	/// </summary>
	[SerializeField]
	private float moveSpeed = 30f;

	MoveChar.NavigatorFunc arriveFunc;
	MoveChar.NavigatorFunc endFunc;
	MonWayPoint[] wayPoints;
	int wayPointIndex;
	int moveCount;
	int moveTotalCount;
	bool isPatrol;
	float patrolStartTime;
	bool isAlarm;
	float alarmTargetX;

	public void Init()
	{
		arriveFunc = null;
		endFunc = null;
		wayPoints = null;
		wayPointIndex = 0;
		moveCount = 0;
		moveTotalCount = 0;
		isPatrol = false;
		isAlarm = false;
	}

	public void InitMoveNpcEvent(MoveChar.NavigatorFunc arriveFunc, MoveChar.NavigatorFunc endFunc)
	{
		this.arriveFunc = arriveFunc;
		this.endFunc = endFunc;
	}

	public void OnPatrol(float delay)
	{
		wayPoints = NPCWayPointGroup.GetComponentsInChildren<MonWayPoint>(true);
		moveTotalCount = NPCWayPointGroup.GetComponent<MonWayPointGroup>().MoveTotalCount;
		wayPointIndex = 0;
		moveCount = 0;
		patrolStartTime = Time.time + delay;
		isPatrol = true;
	}

	public void OnAlarm()
	{
		Utility.Log("OnAlarm : " + this.gameObject.name);
		alarmTargetX = MoveChar.FindPlayer().transform.position.x;
		isAlarm = true;
	}

	void Update()
	{
		if(isAlarm)
		{
			if(MoveToX(alarmTargetX))
			{
				isAlarm = false;
			}
			return;
		}

		if(isPatrol == false || Time.time < patrolStartTime)
		{
			return;
		}

		MonWayPoint wayPoint = wayPoints[wayPointIndex];
		GameObject goTarget = (wayPoint.Tile != null) ? wayPoint.Tile : wayPoint.gameObject;
		if(MoveToX(goTarget.transform.position.x) == false)
		{
			return;
		}

		moveCount++;
		wayPointIndex = (wayPointIndex + 1) % wayPoints.Length;
		bool isEnd = moveCount >= moveTotalCount;
		if(isEnd)
		{
			isPatrol = false;
		}

		if(arriveFunc != null)
		{
			arriveFunc();
		}

		if(isEnd && endFunc != null)
		{
			endFunc();
		}
	}

	/// <summary>
	/// One step toward targetX, facing the way it walks; true once it stands there.
	/// </summary>
	bool MoveToX(float targetX)
	{
		Vector3 pos = this.transform.position;
		if(pos.x != targetX)
		{
			Vector3 scale = this.transform.localScale;
			float direction = (targetX < pos.x) ? -1f : 1f;
			this.transform.localScale = new Vector3(Mathf.Abs(scale.x) * direction, scale.y, scale.z);
		}

		float x = Mathf.MoveTowards(pos.x, targetX, moveSpeed * Time.deltaTime);
		this.transform.position = new Vector3(x, pos.y, pos.z);
		return x == targetX;
	}
}
