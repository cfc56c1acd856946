using System;

/// <summary>
/// One delayed call kept by the Scheduler until its time comes or it is unscheduled.
/// </summary>
public class SchedulerTask
{
	private readonly object owner;
	private readonly Action action;
	private readonly float fireTime;

	public SchedulerTask(object owner, Action action, float fireTime)
	{
		this.owner = owner;
		this.action = action;
		this.fireTime = fireTime;
	}

	public float FireTime
	{
		get { return fireTime; }
	}

	/// <summary>
	/// A task whose Unity owner was destroyed is dropped without running.
	/// </summary>
	public bool IsOwnerAlive
	{
		get
		{
			UnityEngine.Object unityOwner = owner as UnityEngine.Object;
			return !(owner is UnityEngine.Object) || unityOwner != null;
		}
	}

	public void Invoke()
	{
		if (action != null)
		{
			action();
		}
	}
}
