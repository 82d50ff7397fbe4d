/*
 * Publishes a static per-frame DeltaTime taken from Time.realtimeSinceStartup, so it keeps
 * counting even when Time.timeScale is zero.
 */
using UnityEngine;

public class RealTimeManager : AbstractManager<RealTimeManager> {
	
	private static float deltaTime;
	
	private static float lastTime = 0;
	
	public static float DeltaTime
	{
		get { return deltaTime; }
	}
	
	private void Start()
	{
		lastTime = Time.realtimeSinceStartup;
	}
	
	private void Update()
	{
		float realTime = Time.realtimeSinceStartup;
		deltaTime = realTime - lastTime;
		lastTime = realTime;
	}
}
