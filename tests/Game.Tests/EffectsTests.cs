using System;
using UnityEngine;
using Xunit;

public class EffectsTests
{
	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	[Fact]
	public void GameCameraHoldsItsPlaceAndFollowsTheSwingingLookAtPull()
	{
		Scenes.Reset(); Debug.Quiet = true;
		Scenes.Open("CameraScene");
		var camera = Find<CameraScript>("Camera");
		Vector3 start = camera.transform.position;
		float min = float.MaxValue, max = float.MinValue;
		for (int i = 0; i < 60 * 6; i++)
		{
			Engine.Frame();
			min = Math.Min(min, camera.lookAtPosition.x);
			max = Math.Max(max, camera.lookAtPosition.x);
		}
		Assert.True((camera.transform.position - start).magnitude < 0.01f, "camera moved to " + camera.transform.position);
		Assert.InRange(min, -32f, -25f);
		Assert.InRange(max, 25f, 32f);
		Vector3 toLookAt = (camera.lookAtPosition - camera.transform.position).normalized;
		Assert.True(Vector3.Dot(camera.transform.forward, toLookAt) > 0.999f);
	}
}
