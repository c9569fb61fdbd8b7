/*
 * Logs the current time once a second for as long as the coroutine runs.
 */
using UnityEngine;
using System;
using System.Collections;

public class TestComponent : MonoBehaviour 
{
	private IEnumerator Start()
	{
		while (true)
		{
			Debug.LogFormat("Time:{0}", DateTime.Now);
			yield return new WaitForSeconds(1.0f);
		}
	}
}
