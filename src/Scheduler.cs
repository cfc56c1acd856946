using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions after a delay in scaled game time. A delay of zero runs on the next frame.
/// </summary>
public class Scheduler : SingletonMonoBehaviour<Scheduler>
{
	private readonly List<SchedulerTask> tasks = new List<SchedulerTask>();

	public SchedulerTask CallMethodWithDelay(object owner, Action action, float delay)
	{
		SchedulerTask task = new SchedulerTask(owner, action, Time.time + delay);
		tasks.Add(task);
		return task;
	}

	public void UnscheduleTask(SchedulerTask task)
	{
		tasks.Remove(task);
	}

	private void Update()
	{
		// Works on a copy, so tasks added by a running action wait for the next frame and an
		// action may unschedule any other task.
		SchedulerTask[] current = tasks.ToArray();
		foreach (SchedulerTask task in current)
		{
			if (!task.IsOwnerAlive)
			{
				tasks.Remove(task);
			}
			else if (task.FireTime <= Time.time && tasks.Remove(task))
			{
				task.Invoke();
			}
		}
	}
}
