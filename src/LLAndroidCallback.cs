/*
 * Holds a delegate and a delay: DynamicInvoke skips a null delegate, runs it at once when the
 * delay is negative, and otherwise schedules it through the Scheduler singleton.
 */
using System;

public class LLAndroidCallback {
	Delegate proxyCallback;
	float time;

	public Delegate ProxyCallback { get { return proxyCallback; } }

	public void Setup(Delegate callback, float t){
		proxyCallback = callback;
		time = t;
	}

	public void DynamicInvoke(params object[] args){
		if(ProxyCallback != null){
			if(time >= 0){
				SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(LLAndroidJavaCallback.AndroidJavaProxyCallback.dummyObject, ()=>{
					ProxyCallback.DynamicInvoke(args);
				}, time);
			}
			else
				ProxyCallback.DynamicInvoke(args);
		}
	}
}
