/*
 * Sends web requests without using the result, through one shared component found in the scene or
 * created and kept across scene loads.
 */
using UnityEngine;
using System.Collections;

public class PingURL : MonoBehaviour
{
	static int pendingPing;
	
	static PingURL _instance = null;
	public static PingURL instance
	{
		get
		{
			if (_instance == null)
			{
				PingURL existing = FindObjectOfType<PingURL>();
				if (existing == null)
				{
					_instance = CreateObj();
					DontDestroyOnLoad(_instance.gameObject);
				}
				else
				{
					_instance = existing;
				}
			}
			return _instance;
		}
	}
	static PingURL CreateObj()
	{
		GameObject obj = new GameObject("Ping URL");
		return obj.AddComponent<PingURL>();
	}
	

	public void PingAndDestroy(string url)
	{
		// A static counter tracks requests still waiting for a response.
		pendingPing++;
		StartCoroutine(_PingAndDestroy(url));
	}


    IEnumerator _PingAndDestroy(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        www.Dispose();

        // The count drops only after the response arrives.
        pendingPing--;
    }

    void OnDestroy()
    {
        // Clearing the reference lets the next access find or create a new instance.
        _instance = null;
    }
}
