/*
 * Lazily created singleton that eases the fog start distance toward a target over a set time.
 * UpdateFrame must be called each frame to advance it, and the fog start read at first access
 * becomes the default.
 */
using UnityEngine;

public class RenderController {

	private static RenderController _inst;
	private float changeTime;
	private float defaultFogStart;
	private float startFog;
	private float destFog;
	private float curTime;
	private float actionTime;

	public static RenderController instance {
		get {
			if (_inst == null) {
				_inst = new RenderController();
			}
			return _inst;
		}
	}

	public RenderController() {
		defaultFogStart = RenderSettings.fogStartDistance;
	}

	public void Reset ()
	{
		RenderSettings.fogStartDistance = defaultFogStart;
		changeTime = 0;
	}

	private bool CanChange (float deltaTime)
	{
		changeTime -= deltaTime;
		if (changeTime <= 0) {
			return true;
		}
		return false;
	}

	private void SetChangeTime (float time)
	{
		changeTime = time;
	}

	public void SetActionFog(float fogDistance, float time = 10f)
	{
		startFog = RenderSettings.fogStartDistance;
		destFog = fogDistance;
		curTime = 0;
		actionTime = time;
	}

	public void SetDefaultFog()
	{
		SetActionFog(defaultFogStart, 10);
	}

	public void UpdateFrame (float deltaTime)
	{
		if (curTime < actionTime) {
			curTime += deltaTime;
			// Linear ease: from 20 to 50 over 10 seconds gives 35 at 5 seconds. The last step may
			// push curTime past actionTime, but Lerp clamps at the target, and a time of 0 does
			// nothing.
			RenderSettings.fogStartDistance = Mathf.Lerp(startFog, destFog, curTime / actionTime);
		}
	}

	public void SetFogDistance (float fog)
	{
		RenderSettings.fogStartDistance = fog;
	}

	public void SetFogColor(Color color)
	{
		RenderSettings.fogColor = color;
	}
}
